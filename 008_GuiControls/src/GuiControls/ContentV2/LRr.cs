/*
 * Reverses the LR layout: B keeps a fixed AbsoluteSet-wide column at the right edge and A fills
 * what remains to its left. Measure sizes B first within AbsoluteSet, then A in the remaining
 * width, and returns the summed widths with the taller height.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.ContentV2
{
    public class LRr : DoubleBaseAbs
    {
        public override void Draw(Rectangle rectangle, float baseTranparency)
        {
            PrepareDraw();

            if (A != null)
            {
                A.ContainerViewport = ContainerViewport;
                A.ParentContainerViewport = ParentContainerViewport;
                A.Draw(new Rectangle(rectangle.X, rectangle.Y, rectangle.Width - AbsoluteSet, rectangle.Height), baseTranparency);
            }

            if (B != null)
            {
                B.ContainerViewport = ContainerViewport;
                B.ParentContainerViewport = ParentContainerViewport;
                // B starts AbsoluteSet before the right edge; e.g. X 10, width 300 and AbsoluteSet
                // 80 put A at 10 to 230 and B at 230 to 310.
                B.Draw(new Rectangle(rectangle.X + rectangle.Width - AbsoluteSet, rectangle.Y, AbsoluteSet,
                    rectangle.Height), baseTranparency);
            }
        }

        public override Size Measure(Size maxSize)
        {
            Size actual = B != null ? B.Measure(new Size(AbsoluteSet, maxSize.Height))
                : new Size(AbsoluteSet, 0);
            var bMax = new Size(maxSize.Width - AbsoluteSet, maxSize.Height);

            Size bActual = A != null ? A.Measure(bMax) : new Size(0, 0);
            Size maxActual = new Size(bActual.Width + actual.Width, System.Math.Max(actual.Height, bActual.Height));

            // Here actual holds B's result, so _aSize records B's measured size.
            _aSize = actual;
            return maxActual;
        }
    }
}
