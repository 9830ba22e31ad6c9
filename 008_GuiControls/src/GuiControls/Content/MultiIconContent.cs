/*
 * Repeats the base icon as a horizontal row of IconsCount copies, reusing IconContent's sizing,
 * margins and alignment for the row as a whole. Its serialized form is the base's six values
 * followed by IconsCount.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// IconContent's icon drawn IconsCount times side by side, the row aligned in the client area.
    /// </summary>
    public class MultiIconContent : IconContent
    {
        public int IconsCount { get; set; } = 1;

        public override Size Measure(Size maxSize)
        {
            var size = IconSize();
            return new Size(size.Width * IconsCount + Margins.Left + Margins.Right, size.Height + Margins.Top + Margins.Bottom);
        }

        public override void Draw(Rectangle rectangle, float transparency)
        {
            var size = IconSize();
            if (size.Width == 0)
            {
                return;
            }
            // The whole row is aligned as one block, then each copy is offset by its index: three
            // 16-pixel icons make a 48-pixel row with copies at 0, 16 and 32.
            var row = ContentLayout.Align(ContentLayout.Inner(rectangle, Margins), size.Width * IconsCount, size.Height, HAlign, VAlign);
            for (int i = 0; i < IconsCount; i++)
            {
                var target = new Rectangle(row.X + i * size.Width, row.Y, size.Width, size.Height);
                Engine3DProxy.Helpers.Drawing.Face.DrawBuiltInGuiTexture(Icon, transparency, target, ParentContainerViewport, TintColor);
            }
        }

        public override SaveBlock Serialize()
        {
            var block = base.Serialize();
            block.Childs.Add(IconsCount.ToBlock());
            return block;
        }

        public override int Deserialize(SaveBlock saveBlock)
        {
            int read = base.Deserialize(saveBlock);
            // Reads just after the base's values, at index 6, and reports one more child consumed.
            IconsCount = saveBlock.Childs[read].ToInt();
            return read + 1;
        }
    }
}
