/*
 * Forwards two layout calculations to Engine3DMono.Helpers.PositionHelper and returns the results
 * through out parameters. CalculateWidthHeight yields fullWidth and fullHeight from a base size
 * and paddings. Those two ints match the fullWidth and fullHeight inputs of CalculateTopLeft,
 * which turns an anchor point and an anchor type into a top-left X and Y.
 */
using GuiCommons.Types;

namespace Engine3DProxy.Helpers
{
    public class PositionHelper
    {
        /// <summary>
        /// X and Y are assigned by the engine call. C#'s rules for out parameters guarantee both
        /// are set whenever this method returns normally.
        /// </summary>
        public static void CalculateTopLeft(int anchorX, int anchorY, EAnchorType anchorType, int fullWidth, int fullHeight, out int X, out int Y)
        {
            Engine3DMono.Helpers.PositionHelper.CalculateTopLeft(anchorX,
                                                                 anchorY,
                                                                 anchorType,
                                                                 fullWidth,
                                                                 fullHeight,
                                                                 out X,
                                                                 out Y);
        }

        /// <summary>
        /// Paddings are passed through as given, with no sign check here.
        /// </summary>
        public static void CalculateWidthHeight(int baseWidth,
                                                int baseHeight,
                                                int horizontalPadding,
                                                int verticalPadding,
                                                out int fullWidth,
                                                out int fullHeight)
        {
            Engine3DMono.Helpers.PositionHelper.CalculateWidthHeight(baseWidth,
                                                                     baseHeight,
                                                                     horizontalPadding,
                                                                     verticalPadding,
                                                                     out fullWidth,
                                                                     out fullHeight);
        }
    }
}
