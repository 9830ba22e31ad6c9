/*
 * Vertical spacer in the drawable stream: VDistance holds the gap, alongside the layout, hover and
 * tooltip fields the other drawables here also expose.
 */
namespace GuiCommons.RichText.Drawables
{
    using GuiCommons.Types;

    public class DrawableSpacerV : IRTDrawable
    {
        public string BandHAlign { get; set; }

        public int VDistance { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// DrawableLineStart reports this same SpacerV value, so DrawableType alone does not tell
        /// the two apart.
        /// </summary>
        public EDrawableType DrawableType => EDrawableType.SpacerV;
        public Rectangle DrawingRectangle { get; set; }
        public bool IsActiveComponent { get; set; }

        public string LinkedAction { get; set; } = "";

        public string TooltipText { get; set; } = "";

        public string TooltipFont { get; set; } = "";

        public Color TooltipTextColor { get; set; }

        public string HoverColor { get; set; } = "";
        public bool Hovered { get; set; }
    }
}
