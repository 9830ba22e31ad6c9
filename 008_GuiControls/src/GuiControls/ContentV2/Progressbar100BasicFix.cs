/*
 * Changes only the bar's size and position: Measure reports the fixed size plus the margins, and
 * BarRectangle aligns a FixWidth by FixHeight box inside the margins, so the base Draw fills that
 * box and the value fill covers Value percent of FixWidth. The two sizes are serialized after the
 * base's eight children.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Content;

namespace GuiControls.ContentV2
{
    /// <summary>
    /// Progressbar100Basic's bar at FixWidth x FixHeight, aligned in the client area less the margins.
    /// </summary>
    public class Progressbar100BasicFix : Progressbar100Basic
    {
        public int FixWidth { get; set; }

        public int FixHeight { get; set; }

        public override Size Measure(Size maxSize)
        {
            // Ignores the space offered; FixWidth 150 with margins of 5 on each side reports 160.
            return new Size(FixWidth + Margins.Left + Margins.Right, FixHeight + Margins.Top + Margins.Bottom);
        }

        protected override Rectangle BarRectangle(Rectangle rectangle)
        {
            return ContentLayout.Align(ContentLayout.Inner(rectangle, Margins), FixWidth, FixHeight, HAlign, VAlign);
        }

        public override SaveBlock Serialize()
        {
            var block = base.Serialize();
            block.Childs.Add(FixWidth.ToBlock());
            block.Childs.Add(FixHeight.ToBlock());
            return block;
        }

        public override int Deserialize(SaveBlock saveBlock)
        {
            int read = base.Deserialize(saveBlock);
            // The base reads eight children, so the sizes sit at indices 8 and 9 and 10 is
            // returned.
            FixWidth = saveBlock.Childs[read].ToInt();
            FixHeight = saveBlock.Childs[read + 1].ToInt();
            return read + 2;
        }
    }
}
