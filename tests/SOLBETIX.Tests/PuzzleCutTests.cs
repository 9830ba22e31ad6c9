/*
 * Cuts a plain 300 by 200 bitmap into a 2 by 3 jigsaw with PuzzleMaker. It then loads the returned
 * root into a JsPuzzleCut and checks three things: the piece count, the size of the shadow bitmap,
 * and that every contour stays inside its piece's drawable area. Global and Edge move contour
 * points into picture coordinates and cut out the side between two grid corners. This lets the
 * test compare the two sides that horizontal neighbours share, point by point.
 */
using System.Linq;
using SkiaSharp;
using StdBezier2.AdvPuzzle;
using StdBezier2.Bezier;
using StdBezier2.Helpers;
using Xunit;

namespace SOLBETIX.Tests
{
    public class PuzzleCutTests
    {
        private const int ROWS = 2;
        private const int COLUMNS = 3;
        private const int PIECE = 100;

        /// <summary>
        /// Subtracts the piece's first snapping-rectangle point and adds its grid cell's offset.
        /// For IndexNo 4 that gives row 1, column 1, so a contour point equal to
        /// SnappingRectangle[0] maps to (100, 100).
        /// </summary>
        private static SKPoint Global(JsPiece piece, System.Drawing.PointF p)
        {
            int row = piece.IndexNo / COLUMNS, column = piece.IndexNo % COLUMNS;
            return new SKPoint(p.X - piece.SnappingRectangle[0].X + column * PIECE, p.Y - piece.SnappingRectangle[0].Y + row * PIECE);
        }

        // the part of a piece's contour from one corner to the next, in the picture's coordinates
        private static SKPoint[] Edge(JsPiece piece, SKPoint from, SKPoint to)
        {
            var points = piece.ContourPoints.Select(p => Global(piece, p)).ToList();
            // Corners are matched within half a pixel, because the contour is made of floats and
            // exact equality would miss them.
            int start = points.FindIndex(p => SKPoint.Distance(p, from) < 0.5f);
            // The search for the end corner starts at the start corner, so the side is taken in
            // the contour's own direction. If the end corner is not found after the start, the
            // assertion below fails.
            int stop = points.FindIndex(start, p => SKPoint.Distance(p, to) < 0.5f);
            Assert.True(start >= 0 && stop > start);
            // Both corners are kept, so the side has stop - start + 1 points.
            return points.GetRange(start, stop - start + 1).ToArray();
        }

        [Fact]
        public void CutPictureIntoMatchingPieces()
        {
            using var picture = new SKBitmap(COLUMNS * PIECE, ROWS * PIECE);
            using (var canvas = new SKCanvas(picture))
            {
                canvas.Clear(SKColors.CornflowerBlue);
            }

            var root = PuzzleMaker.CreateJigsawPuzzle(picture, ROWS, COLUMNS, 0.25f, picture.Width, picture.Height,
                out SKBitmap pieces, out SKBitmap shadows, out _, 1f, 0.5f);
            // Reads the maker's output back with the same grid and picture size, so the assertions
            // check the loaded pieces rather than the maker's own objects.
            JsPuzzleCut cut = Generic.LoadFromData(root, ROWS, COLUMNS, 0.25f, picture.Width, picture.Height, "test", "");

            Assert.Equal(ROWS * COLUMNS, cut.Pieces.Length);
            // The shadow bitmap is half the size of the pieces bitmap, truncated to whole pixels.
            Assert.Equal((int)(pieces.Width * 0.5f), shadows.Width);
            Assert.Equal((int)(pieces.Height * 0.5f), shadows.Height);

            foreach (var piece in cut.Pieces)
            {
                var area = piece.DrawableArea;
                Assert.All(piece.ContourPoints, p =>
                {
                    // Contour points are shifted by the export offset before being checked,
                    // inclusively, against the drawable area.
                    Assert.InRange(p.X + piece.ExportOffsetX, area.Left, area.Right);
                    Assert.InRange(p.Y + piece.ExportOffsetY, area.Top, area.Bottom);
                });
                Assert.True(area.Right <= pieces.Width && area.Bottom <= pieces.Height);
            }

            // Walks each inner vertical cut line at x = (column + 1) * 100. For row 0, column 0,
            // pieces 0 and 1 share the side from (100, 0) to (100, 100).
            for (int row = 0; row < ROWS; row++)
            {
                for (int column = 0; column < COLUMNS - 1; column++)
                {
                    var top = new SKPoint((column + 1) * PIECE, row * PIECE);
                    var bottom = new SKPoint((column + 1) * PIECE, (row + 1) * PIECE);
                    var right = Edge(cut.Pieces[row * COLUMNS + column], top, bottom);
                    // The right-hand neighbour runs this side from bottom to top, so it is
                    // reversed to line up index by index with the left piece's side.
                    var left = Edge(cut.Pieces[row * COLUMNS + column + 1], bottom, top).Reverse().ToArray();
                    // A side of only its two corners would match trivially, so a longer run of
                    // points is required.
                    Assert.True(right.Length > 4);
                    Assert.Equal(right.Length, left.Length);
                    for (int i = 0; i < right.Length; i++)
                    {
                        Assert.True(SKPoint.Distance(right[i], left[i]) < 0.5f);
                    }
                }
            }
        }
    }
}
