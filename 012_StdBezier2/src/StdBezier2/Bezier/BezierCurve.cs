using SkiaSharp;

namespace StdBezier2.Bezier
{
    /// <summary>
    /// One edge of a piece with its tab: two cubic segments, points 0-3 and 3-6, point 3 the tab's tip.
    /// A horizontal edge runs from (0,0) to (length,0) with the tab up, a vertical one from (0,0) to (0,length)
    /// with the tab to the right. Both are symmetric, so an edge walked backwards has the same points.
    /// </summary>
    public class BezierCurve
    {
        // the horizontal edge of length 1: along the edge into a narrow neck, then up around the tab's round head
        private static readonly float[] ALONG = { 0f, 0.60f, 0f, 0.50f, 1f, 0.40f, 1f };
        private static readonly float[] ACROSS = { 0f, 0.12f, -0.30f, -0.30f, -0.30f, 0.12f, 0f };

        public SKPoint[] Points { get; } = new SKPoint[7];

        public static BezierCurve CreateHorizontal(int length)
        {
            var curve = new BezierCurve();
            for (int i = 0; i < curve.Points.Length; i++)
            {
                curve.Points[i] = new SKPoint(ALONG[i] * length, ACROSS[i] * length);
            }
            return curve;
        }

        public static BezierCurve CreateVertical(int length)
        {
            var curve = new BezierCurve();
            for (int i = 0; i < curve.Points.Length; i++)
            {
                curve.Points[i] = new SKPoint(-ACROSS[i] * length, ALONG[i] * length);
            }
            return curve;
        }

        public void FlipVertical()
        {
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = new SKPoint(Points[i].X, -Points[i].Y);
            }
        }

        public void FlipHorizontal()
        {
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = new SKPoint(-Points[i].X, Points[i].Y);
            }
        }

        public void Translate(int x, int y)
        {
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = new SKPoint(Points[i].X + x, Points[i].Y + y);
            }
        }
    }
}
