/*
 * Splits the width by a fraction. Measure gives A PercentSet of the available width and B the
 * remainder, then stores A's measured size in _aSize. Draw places the boundary at _aSize.Width, so
 * Measure must run before Draw or the split follows whatever _aSize last held.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.ContentV2
{
    public class LRp : DoubleBasePercent
    {
        public override void Draw(Rectangle rectangle, float baseTranparency)
        {
            PrepareDraw();
            // The boundary comes from A's measured width, not from PercentSet directly, so a
            // narrower A also moves B's left edge.
            int aWidth = _aSize.Width;

            if (A != null)
            {
                A.ContainerViewport = ContainerViewport;
                A.ParentContainerViewport = ParentContainerViewport;
                A.Draw(new Rectangle(rectangle.X, rectangle.Y, aWidth, rectangle.Height), baseTranparency);
            }

            if (B != null)
            {
                B.ContainerViewport = ContainerViewport;
                B.ParentContainerViewport = ParentContainerViewport;
                B.Draw(new Rectangle(rectangle.X + aWidth, rectangle.Y, rectangle.Width - aWidth,
                    rectangle.Height), baseTranparency);
            }
        }

        public override Size Measure(Size maxSize)
        {
            // The cast truncates toward zero: PercentSet 0.25 of a 410-wide maximum gives A 102
            // and leaves B 308.
            int aWidth = (int)(PercentSet * maxSize.Width);
            Size actual = A != null ? A.Measure(new Size(aWidth, maxSize.Height))
                : new Size(aWidth, 0);
            var bMax = new Size(maxSize.Width - aWidth, maxSize.Height);

            Size bActual = B != null ? B.Measure(bMax) : new Size(0, 0);
            Size maxActual = new Size(bActual.Width + actual.Width, System.Math.Max(actual.Height, bActual.Height));

            _aSize = actual;
            return maxActual;
        }

    }
}
