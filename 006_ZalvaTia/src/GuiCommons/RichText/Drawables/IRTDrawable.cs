using GuiCommons.Types;

namespace GuiCommons.RichText.Drawables
{
    /// <summary>
    /// A piece of a laid-out rich-text line: where it is drawn and what a click or hover on it does.
    /// </summary>
    public interface IRTDrawable
    {
        EDrawableType DrawableType { get; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        string BandHAlign { get; set; }
        Rectangle DrawingRectangle { get; set; }
        bool IsActiveComponent { get; set; }
        string LinkedAction { get; set; }
        string TooltipText { get; set; }
        string TooltipFont { get; set; }
        Color TooltipTextColor { get; set; }
        bool Hovered { get; set; }
    }
}
