/*
 * Converts the GUI value types Sides, Rectangle, ContainerViewport, Size, Color and PointF to
 * SaveBlock trees and back. Each writer stores the fields as child blocks in a fixed order, and
 * the matching reader takes them by the same indexes. That order is therefore the stored format,
 * and both sides must change together. Fields go through the primitive conversions, and
 * ContainerViewport nests a Rectangle block. Only the ContainerViewport pair handles null, through
 * the Null flag; the other readers index Childs directly.
 */
using System.Collections.Generic;

namespace GuiCommons.Serialization.Extensions
{
    public static class GameCommons
    {
        #region Sides
        /// <summary>
        /// Indexes match ToBlock(Sides): 0 Bottom, 1 Left, 2 Right, 3 Top. Swapping two of them
        /// would exchange margins without any error.
        /// </summary>
        public static GuiCommons.Types.Sides ToSides(this SaveBlock block)
        {
            var result = new GuiCommons.Types.Sides()
            {
                Bottom=block.Childs[0].ToInt(),
                Left=block.Childs[1].ToInt(),
                Right=block.Childs[2].ToInt(),
                Top=block.Childs[3].ToInt()
            };
            return result;
        }

        public static SaveBlock ToBlock(this GuiCommons.Types.Sides value)
        {
            var block = new SaveBlock();
            block.Childs =new List<SaveBlock>();
            block.Childs.Add(value.Bottom.ToBlock());
            block.Childs.Add(value.Left.ToBlock());
            block.Childs.Add(value.Right.ToBlock());
            block.Childs.Add(value.Top.ToBlock());
            return block;
        }
        #endregion

        #region Rectangle
        /// <summary>
        /// Example: X=10, Y=20, Width=30, Height=40 is stored as the children "10", "20", "30",
        /// "40" and read back by position.
        /// </summary>
        public static GuiCommons.Types.Rectangle ToRectangle(this SaveBlock block)
        {
            var result = new GuiCommons.Types.Rectangle()
            {
                X = block.Childs[0].ToInt(),
                Y = block.Childs[1].ToInt(),
                Width = block.Childs[2].ToInt(),
                Height = block.Childs[3].ToInt()
            };
            return result;
        }

        public static SaveBlock ToBlock(this GuiCommons.Types.Rectangle value)
        {
            var block = new SaveBlock();
            block.Childs = new List<SaveBlock>();
            block.Childs.Add(value.X.ToBlock());
            block.Childs.Add(value.Y.ToBlock());
            block.Childs.Add(value.Width.ToBlock());
            block.Childs.Add(value.Height.ToBlock());
            return block;
        }
        #endregion

        #region ContainerViewport
        public static GuiCommons.Types.ContainerViewport ToContainerViewport(this SaveBlock block)
        {
            // Checked before indexing, since a Null block written by the ToBlock below has no
            // children.
            if (block.Null)
                return null;
            var result = new GuiCommons.Types.ContainerViewport()
            {
                Viewport = block.Childs[0].ToRectangle(),
                XSlide = block.Childs[1].ToInt(),
                YSlide = block.Childs[2].ToInt()
            };
            return result;
        }

        /// <summary>
        /// A null viewport becomes a Null block, which ToContainerViewport turns back into null.
        /// </summary>
        public static SaveBlock ToBlock(this GuiCommons.Types.ContainerViewport value)
        {
            if (value == null)
            {
                return new SaveBlock() { Null = true };
            }
            var block = new SaveBlock();
            block.Childs = new List<SaveBlock>();
            block.Childs.Add(value.Viewport.ToBlock());
            block.Childs.Add(value.XSlide.ToBlock());
            block.Childs.Add(value.YSlide.ToBlock());
            return block;
        }
        #endregion

        #region Size
        /// <summary>
        /// Size stores Height before Width, the reverse of Rectangle's order; the reader and writer
        /// must agree.
        /// </summary>
        public static GuiCommons.Types.Size ToSize(this SaveBlock block)
        {
            var result = new GuiCommons.Types.Size()
            {
                Height= block.Childs[0].ToInt(),
                Width= block.Childs[1].ToInt()
            };
            return result;
        }

        public static SaveBlock ToBlock(this GuiCommons.Types.Size value)
        {
            var block = new SaveBlock();
            block.Childs = new List<SaveBlock>();
            block.Childs.Add(value.Height.ToBlock());
            block.Childs.Add(value.Width.ToBlock());
            return block;
        }
        #endregion

        #region Color
        /// <summary>
        /// The single uint child is cast to KnownColor and handed to the Color constructor, so a
        /// round trip needs that constructor to yield the same Value that ToBlock wrote.
        /// </summary>
        public static GuiCommons.Types.Color ToColor(this SaveBlock block)
        {
            var result = new GuiCommons.Types.Color((GuiCommons.Types. KnownColor) block.Childs[0].ToUInt());
            return result;
        }

        public static SaveBlock ToBlock(this GuiCommons.Types.Color value)
        {
            var block = new SaveBlock();
            block.Childs = new List<SaveBlock>();
            block.Childs.Add(((uint)value.Value).ToBlock());
            return block;
        }
        #endregion

        #region PointF
        /// <summary>
        /// Coordinates go through ToFloat and ToBlock(float), which format and parse with the
        /// current culture.
        /// </summary>
        public static GuiCommons.Types.PointF ToPointF(this SaveBlock block)
        {
            var result = new GuiCommons.Types.PointF()
            {
                X = block.Childs[0].ToFloat(),
                Y = block.Childs[1].ToFloat()
            };
            return result;
        }

        public static SaveBlock ToBlock(this GuiCommons.Types.PointF value)
        {
            var block = new SaveBlock();
            block.Childs = new List<SaveBlock>();
            block.Childs.Add(value.X.ToBlock());
            block.Childs.Add(value.Y.ToBlock());
            return block;
        }
        #endregion

    }
}
