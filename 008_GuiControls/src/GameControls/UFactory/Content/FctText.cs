/*
 * Each factory method builds a fresh TextContent from the given text, taking font, color and
 * margins from the SysConfig.Gui sections. Button, tip and flyer texts are centered both ways,
 * while tooltip and window label texts leave the alignment unset.
 */
using GuiCommons.Types;
using GuiControls.Content;

namespace GameControls.UFactory.Content
{
    /// <summary>
    /// Text contents in the looks the settings give each use.
    /// </summary>
    public static class FctText
    {
        public static TextContent ForTooltip(string text)
        {
            return new TextContent
            {
                Text = text,
                Font = SysConfig.Gui.Tooltip.Font,
                TextColor = SysConfig.Gui.Tooltip.TextColor,
                Margins = new Sides(SysConfig.Gui.Tooltip.Margins)
            };
        }

        /// <summary>
        /// Margins come from the common section, not the button section, so button text gets the
        /// same spacing as window labels.
        /// </summary>
        public static TextContent ForButtonText(string text)
        {
            return new TextContent
            {
                Text = text,
                Font = SysConfig.Gui.Button.Font,
                TextColor = SysConfig.Gui.Button.TextColor,
                HAlign = EHorizontalAlignment.Center,
                VAlign = EVerticalAlignment.Middle,
                Margins = new Sides(SysConfig.Gui.Common.Margins)
            };
        }

        /// <summary>
        /// The caller's color replaces any configured one, and the margins use the tip face margin,
        /// the same value FctIconAndText gives a tip icon.
        /// </summary>
        public static TextContent ForTip(string text, Color color)
        {
            return new TextContent
            {
                Text = text,
                Font = SysConfig.Gui.Tip.Font,
                TextColor = color,
                HAlign = EHorizontalAlignment.Center,
                VAlign = EVerticalAlignment.Middle,
                Margins = new Sides(SysConfig.Gui.Tip.FaceMargin)
            };
        }

        /// <summary>
        /// Both font and color come from the caller; only the margins come from the flyer settings,
        /// matching the margin of the flyer icon.
        /// </summary>
        public static TextContent ForFlyer(string text, string font, Color color)
        {
            return new TextContent
            {
                Text = text,
                Font = font,
                TextColor = color,
                HAlign = EHorizontalAlignment.Center,
                VAlign = EVerticalAlignment.Middle,
                Margins = new Sides(SysConfig.Gui.Flyer.FaceMargin)
            };
        }

        public static TextContent ForWindowLabel(string text)
        {
            return new TextContent
            {
                Text = text,
                Font = SysConfig.Gui.Label.Font,
                TextColor = SysConfig.Gui.Label.TextColor,
                Margins = new Sides(SysConfig.Gui.Common.Margins)
            };
        }
    }
}
