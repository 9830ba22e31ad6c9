/*
 * Groups the data blocks that ToParagraphs assigns to one paragraph, with its measured size and
 * laid-out lines; both lists start empty.
 */
using System.Collections.Generic;
using GuiCommons.RichText.XML.FormattingBlocks;

namespace GuiCommons.RichText
{
    public class Paragraph
    {
        public List<IDataBlock> DataBlocks { get; set; } = new List<IDataBlock>();
        public int Height { get; set; }
        public int Width { get; set; }
        public List<DrawableLine> Lines { get; set; } = new List<DrawableLine>();
        public bool DrawAble { get; set; } = true;
    }//class
}//namespace
