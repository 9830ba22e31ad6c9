/*
 * Stacks two children over the same area. Draw calls PrepareDraw, passes this object's viewports
 * to each present child, and gives both A and B the full rectangle. Measure reports the larger
 * width and the larger height of the two.
 */
using GuiCommons.Types;

namespace GuiControls.ContentV2
{
    public class FN : DoubleBase
    {
        public override void Draw(Rectangle rectangle, float baseTranparency)
        {
            PrepareDraw();
            if(A != null)
            {
                A.ContainerViewport = ContainerViewport;
                A.ParentContainerViewport = ParentContainerViewport;
                A.Draw(new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), baseTranparency);
            }
            if(B != null)
            {
                B.ContainerViewport = ContainerViewport;
                B.ParentContainerViewport = ParentContainerViewport;
                B.Draw(new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), baseTranparency);
            }
       
        }

        public override Size Measure(Size maxSize)
        {
            // A missing child counts as 0x0; e.g. A measuring 100x20 and B 60x40 gives a result of
            // 100x40.
            Size actual = A != null ? A.Measure(new Size(maxSize.Width, maxSize.Height)) : new Size(0, 0);

            Size bActual = B != null ? B.Measure(new Size(maxSize.Width, maxSize.Height)) : new Size(0, 0);
            Size maxActual = new Size(System.Math.Max(actual.Width, bActual.Width), System.Math.Max(actual.Height, bActual.Height));

            // Only A's measured size is kept in _aSize, even though B may be the larger one.
            _aSize = actual;
            return maxActual;
        }
    }
}
