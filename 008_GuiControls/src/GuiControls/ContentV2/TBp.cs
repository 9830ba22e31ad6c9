/*
 * Stacks two child elements vertically, giving the top one a share of the height set by PercentSet
 * and the bottom one the rest. Measure computes that share, measures each child and stores the top
 * child's measured size in _aSize. Draw splits the rectangle with that stored height, so Measure
 * must run before Draw.
 */
using System;
using GuiCommons.Types;

namespace GuiControls.ContentV2
{
    public class TBp : DoubleBasePercent
    {
        #region Public methods

        public override void Draw(Rectangle rectangle, float baseTranparency)
        {
            PrepareDraw();

            // Taken from the last Measure rather than from rectangle, so B receives whatever
            // height remains.
            int setHeight = (int)(_aSize.Height);

            if (A != null)
            {
                A.ContainerViewport = ContainerViewport;
                A.ParentContainerViewport = ParentContainerViewport;

                A.Draw(new Rectangle(rectangle.X, rectangle.Y,
                    rectangle.Width, setHeight), baseTranparency);
            }


            if (B != null)
            {
                B.ContainerViewport = ContainerViewport;
                B.ParentContainerViewport = ParentContainerViewport;

                B.Draw(new Rectangle(rectangle.X, rectangle.Y + setHeight,
                    rectangle.Width, rectangle.Height - setHeight), baseTranparency);
            }
        }

        public override Size Measure(Size maxSize)
        {
            // With PercentSet 0.25 and height 200, A gets 50 and B gets 150; the cast truncates
            // fractions.
            int setHeight = (int)(PercentSet * maxSize.Height);

            // Without A, the slot still reserves setHeight.
            Size aSize = A != null ? A.Measure(new Size(maxSize.Width, setHeight)) : new Size(0, setHeight);

            Size availableSize = new Size(maxSize.Width, maxSize.Height - setHeight);

            Size bSize = B != null ? B.Measure(availableSize) : new Size(0, 0);

            Size resultSize = new Size(Math.Max(aSize.Width, bSize.Width), bSize.Height + aSize.Height);

            _aSize = aSize;

            return resultSize;
        }

        #endregion
    }
}
