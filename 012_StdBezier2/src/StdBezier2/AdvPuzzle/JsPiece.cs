/*
 * Holds one puzzle piece for JSON: its index, export offset, drawable rectangle and point arrays.
 * Newtonsoft.Json skips BezierPoints, and the arrays start empty rather than null.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;

namespace StdBezier2.AdvPuzzle
{
    public class JsPiece
    {
        public int IndexNo { get; set; }
        public int ExportOffsetX { get; set; }
        public int ExportOffsetY { get; set; }
        public Rectangle DrawableArea { get; set; }

        [JsonIgnore]
        public PointF[] BezierPoints { get; set; } = Array.Empty<PointF>();

        public PointF[] ContourPoints { get; set; } = Array.Empty<PointF>();

        public PointF[] DrawingRectangle { get; set; } = Array.Empty<PointF>();
        public PointF[] SnappingRectangle { get; set; } = Array.Empty<PointF>();
    }
}
