namespace GuiCommons.RichText.XML.FormattingBlocks
{
    /// <summary>
    /// Text format switch to new line with new font.
    /// </summary>
    public class LineStartDataBlock : DataBlockBase
    {
        /// <summary>
        /// Font name.
        /// </summary>
        public string FontName { get; set; }

        /// <inheritdoc />
        public override EBlockType BlockType
        {
            // The XML reader emits one of these for each LineStart node and two around each band.
            get { return EBlockType.LineStart; }
        }

        /// <summary>
        /// Line scale.
        /// </summary>
        public float Scale { get; set; } = 1.0f;

    }
}
