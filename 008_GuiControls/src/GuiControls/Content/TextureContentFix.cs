/*
 * Replaces the fitted box with a fixed one: Measure reports FixWidth by FixHeight plus the margins
 * whatever space is offered, and Draw aligns a box of that size inside the margins, so the texture
 * is drawn at that size even when it overflows the client area. The two sizes are serialized after
 * the base's children.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// A texture of a content manager, drawn at FixWidth x FixHeight, aligned in the client area.
    /// </summary>
    public class TextureContentFix : TextureContent
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public TextureContentFix()
        {
        }

        public TextureContentFix(string contentManager) : base(contentManager)
        {
        }

        public int FixWidth { get; set; }

        public int FixHeight { get; set; }

        public override Size Measure(Size maxSize)
        {
            // With FixWidth 64 and margins of 4 on each side the reported width is 72, whatever
            // maxSize says.
            return new Size(FixWidth + Margins.Left + Margins.Right, FixHeight + Margins.Top + Margins.Bottom);
        }

        public override void Draw(Rectangle rectangle, float transparency)
        {
            DrawTexture(ContentLayout.Align(ContentLayout.Inner(rectangle, Margins), FixWidth, FixHeight, HAlign, VAlign), transparency);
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
            // The base reads nine children, so the sizes sit at indices 9 and 10 and 11 is
            // returned for a further subclass.
            int read = base.Deserialize(saveBlock);
            FixWidth = saveBlock.Childs[read].ToInt();
            FixHeight = saveBlock.Childs[read + 1].ToInt();
            return read + 2;
        }
    }
}
