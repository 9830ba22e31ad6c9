/*
 * Contract for a framed control: an anchor point and anchor type place it, width and height size
 * it and IHostControl lets those be locked or bounded, and border, padding, face drawing method,
 * tints and transparency set its look. It carries guest content, a tooltip and a linked action,
 * given either as a string or as an object.
 */
using GuiCommons.LinkableAction;

namespace GuiCommons.Types
{
    /// <summary>
    /// A control with an anchor, a size, a frame, a face and content.
    /// </summary>
    public interface IFrameControl : IGuiControl, IHostControl
    {
        void Anchor(int x, int y);
        void Anchor(int x, int y, EAnchorType anchorType);
        int AnchorX { get; set; }
        int AnchorY { get; set; }
        EAnchorType AnchorType { get; set; }
        int Width { get; }
        int Height { get; }
        int Left { get; }
        Rectangle ClientRectangle { get; }
        IGuestContent Content { get; set; }
        IGuestContent Tooltip { get; set; }
        Sides Border { get; set; }
        Sides Padding { get; set; }
        EFaceDrawingMethod FaceDrawingMethod { get; set; }
        float Transparency { get; set; }
        bool Enabled { get; set; }
        Color FaceTintColor { get; set; }
        Color BorderTintColor { get; set; }
        string LinkedAction { get; set; }
        LinkedAction LinkedActionAlt { get; set; }
        string Sink_TooltipAvailable_Trg { get; set; }
        void Refresh();
    }
}
