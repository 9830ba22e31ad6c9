/*
 * Rebuilds an SKPath point by point through a caller's transform, replacing each cubic with
 * straight lines so the output holds only moves, lines and closes.
 */
using System;
using SkiaSharp;

namespace StdBezier2.Helpers
{
    public static class PathExtensions
    {
        /// <summary>
        /// Copies the path with its curves flattened into line segments that stray at most
        /// <paramref name="flatness"/> from the curve, each point passed through <paramref name="transform"/>.
        /// </summary>
        public static SKPath CloneWithTransform(this SKPath pathIn, float flatness, Func<SKPoint, SKPoint> transform)
        {
            var pathOut = new SKPath();
            // Four slots fit the most points the raw iterator writes for one verb, a cubic's
            // start, two controls and end.
            var points = new SKPoint[4];
            using (var iterator = pathIn.CreateRawIterator())
            {
                SKPathVerb verb;
                while ((verb = iterator.Next(points)) != SKPathVerb.Done)
                {
                    switch (verb)
                    {
                        case SKPathVerb.Move:
                            pathOut.MoveTo(transform(points[0]));
                            break;
                        case SKPathVerb.Line:
                            // The iterator repeats the segment's start in slot 0, so the line's
                            // end sits in slot 1.
                            pathOut.LineTo(transform(points[1]));
                            break;
                        case SKPathVerb.Cubic:
                            AddFlattenedCubic(pathOut, points, flatness, transform);
                            break;
                        case SKPathVerb.Close:
                            pathOut.Close();
                            break;
                    }
                }
            }
            return pathOut;
        }

        private static void AddFlattenedCubic(SKPath pathOut, SKPoint[] p, float flatness, Func<SKPoint, SKPoint> transform)
        {
            // Wang's formula: the segments a uniform subdivision needs to stay within the flatness
            float dd = Math.Max((p[0] - p[1] - p[1] + p[2]).Length, (p[1] - p[2] - p[2] + p[3]).Length);
            // The floor of 0.01 keeps a zero flatness from dividing by zero; with dd = 100 and
            // flatness 0.5, sqrt(150) ≈ 12.2 rounds up to 13 segments.
            int segments = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(0.75 * dd / Math.Max(flatness, 0.01f))));
            // Starting at 1 skips t = 0, the point the path already ends on; t = 1 lands on the
            // end point.
            for (int i = 1; i <= segments; i++)
            {
                float t = (float)i / segments;
                float u = 1 - t;
                float x = u * u * u * p[0].X + 3 * u * u * t * p[1].X + 3 * u * t * t * p[2].X + t * t * t * p[3].X;
                float y = u * u * u * p[0].Y + 3 * u * u * t * p[1].Y + 3 * u * t * t * p[2].Y + t * t * t * p[3].Y;
                pathOut.LineTo(transform(new SKPoint(x, y)));
            }
        }
    }
}
