/*
 * Builds a ready-to-use button from the config: the common color set, color-drawn face and frame,
 * the common border and tints, no padding, and button-styled title text. A tooltip is added only
 * when tooltip text is given.
 */
using GameControls.UFactory.Content;
using GuiCommons.Types;
using GuiControls.Controls;

namespace GameControls.UFactory.LItem
{
    public static class ActionButton
    {
        /// <summary>
        /// A standard-height button with a title that fires the given click sink.
        /// </summary>
        public static Button Make(string title, int left, int top, int width, string tooltip, string sinkClick)
        {
            var button = new Button
            {
                Name = title,
                Content = FctText.ForButtonText(title),
                Tooltip = string.IsNullOrEmpty(tooltip) ? null : FctText.ForTooltip(tooltip),
                Sink_Click_Trg = sinkClick,
                ColorSetName = SysConfig.Gui.Common.ColorSet,
                FaceDrawingMethod = EFaceDrawingMethod.Color,
                FrameDrawingMethod = EFrameDrawingMethod.Color,
                Border = new Sides(SysConfig.Gui.Common.Border),
                Padding = new Sides(0),
                FaceTintColor = SysConfig.Gui.Common.FaceTint,
                BorderTintColor = SysConfig.Gui.Common.BorderTint
            };
            // Position and size are set before Init is called; the width comes from the caller,
            // while the height is always the standard button height.
            button.Anchor(left, top, EAnchorType.TopLeft);
            button.LockWidth(width);
            button.LockHeight(SysConfig.Gui.Button.StandardButtonHeight);
            button.Init();
            return button;
        }
    }
}
