namespace GuiCommons.Types
{
    /// <summary>
    /// Which point of a control its anchor (AnchorX, AnchorY) stands for. The files spell the nine points several ways:
    /// the first nine members are the points, the others the same points under their other names.
    /// </summary>
    public enum EAnchorType
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        CenterCenter,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight,

        LeftTop = TopLeft,
        LEFT_TOP = TopLeft,
        TOP_LEFT = TopLeft,
        topLeft = TopLeft,
        AT_TOP_LEFT = TopLeft,
        Top = TopLeft,
        Absolute = TopLeft,
        AUTO = TopLeft,
        RELATIVE = TopLeft,
        LeftOrTopAligned = TopLeft,
        TopMid = TopCenter,
        CenterTop = TopCenter,
        RightTop = TopRight,
        topRight = TopRight,
        LeftCenter = CenterLeft,
        Center = CenterCenter,
        Middle = CenterCenter,
        AT_CENTER = CenterCenter,
        CenterStretch = TopLeft,
        RightCenter = CenterRight,
        LeftBottom = BottomLeft,
        RightBottom = BottomRight,
    }
}
