namespace GuiCommons.RichText.XML.FormattingBlocks
{
    /// <summary>
    /// The kinds of rich-text blocks, as the markup names them (read case-insensitively); the TB names are the drawing engine's.
    /// </summary>
    public enum EBlockType
    {
        Text,
        Image,
        SlideShow,
        SpacerH,
        SpacerV,
        Caret,
        SpriteSheetAni,
        LineStart,
        Band,
        BreakLine,

        TBSmallTextBox = Text,
        TBSmalImage = Image,
        TBSlideShow = SlideShow,
        TBSpacerH = SpacerH,
        TBSpacerV = SpacerV,
        TBCaret = Caret,
        TBSpriteSheetAni = SpriteSheetAni,
        TBLineStart = LineStart,
    }
}
