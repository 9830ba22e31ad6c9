using System;
using GuiCommons.Types;

namespace GuiControls.ContentV2
{
    /// <summary>
    /// A is a top band exactly AbsoluteSet high; B fills the remaining height below it.
    /// </summary>
    public class TB : DoubleBaseAbs
    {
        #region Public methods

        /// <summary>
        /// Draw both elements in the element.
        /// </summary>
        /// <param name="rectangle">Rectangle which represents element on the screen.</param>
        /// <param name="baseTranparency">Transparency of the base element.</param>
        public override void Draw(Rectangle rectangle, float baseTranparency)
        {
            PrepareDraw();

            if (A != null)
            {
                A.ContainerViewport = ContainerViewport;
                A.ParentContainerViewport = ParentContainerViewport;

                A.Draw(new Rectangle(rectangle.X, rectangle.Y,
                    rectangle.Width, AbsoluteSet), baseTranparency);
            }


            if (B != null)
            {
                B.ContainerViewport = ContainerViewport;
                B.ParentContainerViewport = ParentContainerViewport;

                B.Draw(new Rectangle(rectangle.X, rectangle.Y + AbsoluteSet,
                    rectangle.Width, rectangle.Height - AbsoluteSet), baseTranparency);
            }
        }

        /// <summary>
        /// Measure elements size according to given constraints.
        /// </summary>
        /// <param name="maxSize">Maximal size of the element.</param>
        /// <returns>Needed size.</returns>
        public override Size Measure(Size maxSize)
        {
            // A null A still reserves AbsoluteSet of height, so the band stays. Example: max
            // 200x300 with AbsoluteSet 40 measures A at 200x40 and B at 200x260.
            Size aSize = A != null ? A.Measure(new Size(maxSize.Width, AbsoluteSet)) : new Size(0, AbsoluteSet);
            Size availableSize = new Size(maxSize.Width, maxSize.Height - AbsoluteSet);

            Size bSize = B != null ? B.Measure(availableSize) : new Size(0, 0);

            // Width is the wider part; heights stack.
            Size resultSize = new Size(Math.Max(aSize.Width, bSize.Width), bSize.Height + aSize.Height);

            _aSize = aSize;

            return resultSize;
        }

        #endregion
    }
}
