using GuiCommons.Types;
using System;

namespace Engine3DMono.Helpers
{
    public class PositionHelper
    {
        /// <summary>
        /// Turns an anchor point into the top-left corner of a fullWidth x fullHeight box. For
        /// example, CenterCenter at (100,50) with size 41x20 gives (80,40), because 41 / 2
        /// truncates to 20. Anchor types with no case throw NotImplementedException.
        /// </summary>
        public static void CalculateTopLeft(int anchorX, int anchorY, EAnchorType anchorType, int fullWidth, int fullHeight, out int X, out int Y)
        {
            X = 0;
            Y = 0;
            switch (anchorType)
            {
                case EAnchorType.TopLeft:
                    X = anchorX;
                    Y = anchorY;
                    break;
                case EAnchorType.TopCenter:
                    // With an odd width, integer division puts the centred box half a pixel
                    // further right than exact centring.
                    X = anchorX - fullWidth / 2;
                    Y = anchorY;
                    break;
                case EAnchorType.TopRight:
                    X = anchorX - fullWidth;
                    Y = anchorY;
                    break;
                case EAnchorType.CenterLeft:
                    X = anchorX;
                    Y = anchorY - fullHeight / 2;
                    break;
                case EAnchorType.CenterCenter:
                    X = anchorX - fullWidth / 2;
                    Y = anchorY - fullHeight / 2;
                    break;
                case EAnchorType.CenterRight:
                    X = anchorX - fullWidth;
                    Y = anchorY - fullHeight / 2;
                    break;
                case EAnchorType.BottomLeft:
                    X = anchorX;
                    Y = anchorY - fullHeight;
                    break;
                case EAnchorType.BottomCenter:
                    X = anchorX - fullWidth / 2;
                    Y = anchorY - fullHeight;
                    break;
                case EAnchorType.BottomRight:
                    X = anchorX - fullWidth;
                    Y = anchorY - fullHeight;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns full height and full width of the widget that has padding on top, bottom, left and right attached to text or image
        /// it is basicly (text or image width + 2 * horizontal padding) and (text or image height + 2 * vertical padding)
        /// </summary>
        /// <param name="baseWidth"></param>
        /// <param name="baseHeight"></param>
        /// <param name="horizontalPadding"></param>
        /// <param name="verticalPadding"></param>
        /// <param name="fullWidth"></param>
        /// <param name="fullHeight"></param>
        public static void CalculateWidthHeight(int baseWidth,int baseHeight, int horizontalPadding, int verticalPadding, out int fullWidth,out int fullHeight)
        {
            // For example, a 30x12 text with padding 4 and 2 gives a 38x16 widget.
            fullWidth = baseWidth + 2*horizontalPadding;
            fullHeight = baseHeight + 2 * verticalPadding;
        }

    }
}
