/*
 * Builds icon-and-text contents for tips, flyers and checkbox buttons. Each one pairs an icon with
 * the matching FctText text and sets AbsoluteSet to the icon's texture rectangle width plus its
 * left and right margins, e.g. 32 + 4 + 4 = 40.
 */
using GuiCommons;
using GuiCommons.Types;
using GuiControls.Content;

namespace GameControls.UFactory.Content
{
    public static class FctIconAndText
    {
        private static IconAndText Make(IconContent icon, TextContent text)
        {
            // An icon that is not registered counts as zero wide, so only its margins are
            // reserved.
            var width = TextureRectangles.Instance.IsRegistered(icon.Icon) ? TextureRectangles.Instance.GetRectangle(icon.Icon).Width : 0;
            return new IconAndText { Icon = icon, Text = text, AbsoluteSet = width + icon.Margins.Left + icon.Margins.Right };
        }

        public static IconAndText ForTip(string text, Color color, string icon)
        {
            return Make(new IconContent { Icon = icon, Margins = new Sides(SysConfig.Gui.Tip.FaceMargin) }, FctText.ForTip(text, color));
        }

        public static IconAndText ForFlyer(string text, string font, Color color, string icon)
        {
            return Make(new IconContent { Icon = icon, Margins = new Sides(SysConfig.Gui.Flyer.FaceMargin) }, FctText.ForFlyer(text, font, color));
        }

        public static IconAndText ForCheckboxButton(string text, string icon)
        {
            return Make(new IconContent { Icon = icon }, FctText.ForButtonText(text));
        }
    }
}
