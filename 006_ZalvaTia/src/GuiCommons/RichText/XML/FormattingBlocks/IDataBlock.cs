/*
 * Declares a rich-text formatting block that reports its EBlockType.
 */
namespace GuiCommons.RichText.XML.FormattingBlocks
{
    public interface IDataBlock
    {
        EBlockType BlockType { get; }
    }
}
