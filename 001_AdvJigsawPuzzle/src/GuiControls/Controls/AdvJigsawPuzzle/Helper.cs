using System;
using GuiCommons.Types;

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
            bool inside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                var a = polygon[i];
                var b = polygon[j];
                if ((a.Y > y) != (b.Y > y) && x < a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
