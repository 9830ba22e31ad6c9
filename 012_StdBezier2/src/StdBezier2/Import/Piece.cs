/*
 * Holds one imported puzzle piece: its snapping, contour and Bezier point arrays, export position,
 * index and drawable area. The members marked JsonIgnore hold runtime-only figure, path and bitmap
 * data that is never serialized.
 */
using Newtonsoft.Json;
using SkiaSharp;
using System.Drawing;

namespace StdBezier2.Import
{
    public class Piece
    {
        /// <summary>
        /// The empty-array defaults let code read Length on these arrays when the JSON leaves them
        /// out.
        /// </summary>
        public SKPoint[] SnappingRectangle { get; set; } = System.Array.Empty<SKPoint>();
        public SKPoint[] ContourPoints { get; set; } = System.Array.Empty<SKPoint>();
        public SKPoint[] BezierPoints { get; set; } = System.Array.Empty<SKPoint>();
        #region Memory data
        [JsonIgnore]
        public System.Collections.Generic.List<SKPoint>? MovableFigure { get; set; }
        [JsonIgnore]
        public SKPath? MovableFigureAsPath { get; set; }
        [JsonIgnore]
        public SKBitmap? Picture { get; set; }
        #endregion
        public int ExportPositionX { get; set; }
        public int ExportPositionY { get; set; }
        public int IndexNo { get; set; }
        public Rectangle DrawableArea { get; set; }
    }
}
