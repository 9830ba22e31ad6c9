/*
 * Holds a run of text ready to draw: the string, font name and scale, colour and vertical shift,
 * plus the layout, hover and tooltip fields shared with the other drawables.
 */
namespace GuiCommons.RichText.Drawables
{
    using GuiCommons.Types;

    public class DrawableText : IRTDrawable
    {
        /// <summary>
        /// Defaults to an empty string rather than null, so it can be read before it is assigned.
        /// </summary>
        public string TextValue { get; set; } = "";
        public string BandHAlign { get; set; }
        public string FontName { get; set; }
        public float FontScale { get; set; }
        public float TextVShift { get; set; }
        public Color ForeColor { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public EDrawableType DrawableType => EDrawableType.Text;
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
