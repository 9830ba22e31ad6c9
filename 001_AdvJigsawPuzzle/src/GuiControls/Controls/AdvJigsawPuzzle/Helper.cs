using System;
using GuiCommons.Types;
using GuiControls.ControlsEx;

namespace GuiControls.Controls.AdvJigsawPuzzle
{
    /// <summary>
    /// Geometry of a piece's contour, a closed polygon.
    /// </summary>
    public static class Helper
    {
        public static RectangleF GetContainingRectangle(PointF[] points)
        {
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (var point in points)
            {
                left = Math.Min(left, point.X);
                top = Math.Min(top, point.Y);
                right = Math.Max(right, point.X);
                bottom = Math.Max(bottom, point.Y);
            }
            return new RectangleF(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Whether the point is inside the polygon (even-odd rule); the polygon's containing rectangle rules out far points quickly.
        /// </summary>
        public static bool ContainsPoint(RectangleF containingRectangle, PointF[] polygon, float x, float y)
        {
            if (!containingRectangle.Contains(new PointF(x, y)))
            {
                return false;
            }
            return ScreenRegion.IsPointInPolygon(polygon, new PointF(x, y));
        }
    }
}
