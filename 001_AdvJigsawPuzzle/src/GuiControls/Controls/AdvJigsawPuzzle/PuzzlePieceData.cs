/*
 * Holds one jigsaw piece's grid position, the source rectangles it reads from its texture and
 * shadow sprites, its on-screen drawing and snap-test rectangles, and its outline polygon. Draw
 * and DrawShadow pass these to General.DrawSprite at DrawingRectangle plus a caller-supplied
 * shift, and the Debug_ methods trace the outline or rectangles with DrawLine. Assigning
 * ContourPoints caches a containing rectangle, which Contains hands with the points to
 * Helper.ContainsPoint.
 */
#region using directives

using Engine3DProxy.Helpers.Drawing;
using GuiCommons.Types;

#endregion

namespace GuiControls.Controls.AdvJigsawPuzzle
{
    public class PuzzlePieceData
    {
        #region Private Data Members
        /// <summary>
        /// Starts empty so Contains and Debug_DrawContour have an array to read before any outline
        /// is assigned; the cached rectangle then keeps its default value.
        /// </summary>
        PointF[] _contourPoints = new PointF[0];
        /// <summary>
        /// Only refreshed by the ContourPoints setter, so writing the field directly leaves this
        /// rectangle out of step with the points.
        /// </summary>
        RectangleF _contourRectangle;
        #endregion
        
        #region Public Properties
        public int Row { get; set; }
        public int Col { get; set; }
        public int Index { get; set; }

        public Rectangle TextureRectangle { get; set; }
        public Rectangle ShadowRectangle { get; set; }
        public Rectangle DrawingRectangle { get; set; }
        public Rectangle SnapTestRectangle { get; set; }

        public int ShadowDeltaX { get; set; }
        public int ShadowDeltaY { get; set; }

        /// <summary>
        /// Points are relative to DrawingRectangle's top-left; Debug_DrawContour adds that corner
        /// before drawing.
        /// </summary>
        public PointF[] ContourPoints
        {
            get => _contourPoints;
            set
            {
                _contourPoints = value;

                // Recomputed on every assignment, so editing elements of the array in place does
                // not update the cached rectangle.
                _contourRectangle = Helper.GetContainingRectangle(_contourPoints);
            }
        }
        #endregion

        #region Public Methods
        public void Draw(Rectangle clientRectangle, string cm, string texture, Color tint, float transparency,
            ContainerViewport containerViewport, int shiftX, int shiftY)
        {
            // Width and height stay the same and only the position moves; for example
            // DrawingRectangle (10,20,50,50) with shift (5,-3) gives (15,17,50,50).
            var drawingRect = new Rectangle(DrawingRectangle.X + shiftX, DrawingRectangle.Y + shiftY,
                    DrawingRectangle.Width, DrawingRectangle.Height);
            General.DrawSprite(cm, texture, tint, transparency, drawingRect, TextureRectangle,
                containerViewport);
        }

        public void DrawShadow(Rectangle clientRectangle, string cm, string shadows, Color tint, float transparency, 
            ContainerViewport containerViewport, int shiftX, int shiftY)
        {
            // The shadow adds its own delta on top of the same shift; with the example above and a
            // delta of (4,4) it lands at (19,21,50,50).
            var shadowRect = new Rectangle(DrawingRectangle.X + shiftX + ShadowDeltaX,
                DrawingRectangle.Y + shiftY + ShadowDeltaY, DrawingRectangle.Width, DrawingRectangle.Height);

            General.DrawSprite(cm, shadows, tint, transparency, shadowRect, ShadowRectangle, containerViewport);
        }

        public void Debug_DrawContour(Color tint, float transparency, ContainerViewport containerViewport, int shiftX, int shiftY)
        {
            var col = Color.Red;
            var thickness = 3.0f;
            const float z = 0.0f;

            // Only a tint whose packed value equals this exact constant switches to green lines
            // three times as thick.
            if (tint.Value == 0xFFFFE1AC)
            {
                col = Color.Green;
                thickness = 9.0f;
            }

            var clipRect = new Rectangle(1, 1, 1, 1);

            // Walks the points as a closed loop; an empty array draws nothing and a single point
            // draws a line from itself to itself.
            for (int i = 0; i < ContourPoints.Length; i++)
            {
                var point1 = ContourPoints[i];
                PointF point2;
                // The last point joins back to the first: with four points, index 3 pairs with
                // index 0.
                if (i == ContourPoints.Length - 1)
                {
                    point2 = ContourPoints[0];
                }
                else
                {
                    point2 = ContourPoints[i + 1];
                }

                // The piece's drawing corner plus the shift is added to both ends of every
                // segment.
                var shiftedPoint1X = DrawingRectangle.Left + shiftX;
                var shiftedPoint1Y = DrawingRectangle.Top + shiftY;

                // The casts to int truncate toward zero, so a point at 2.9 is drawn at 2.
                Engine3DProxy.Helpers.Drawing.General.DrawLine((int)point1.X + shiftedPoint1X,
                    (int)point1.Y + shiftedPoint1Y,
                    (int)point2.X + shiftedPoint1X,
                    (int)point2.Y + shiftedPoint1Y,
                    col, thickness, z, clipRect, containerViewport);
            }
        }

        public void Debug_DrawDrawingRect(Color tint, float transparency, ContainerViewport containerViewport, int shiftX, int shiftY)
        {
            const float thickness = 3.0f;
            const float z = 0.0f;
            var clipRect = new Rectangle(1, 1, 1, 1);
            var col = Color.Brown;

            // Edges run left, bottom, right, then top, tracing the rectangle in untranslated
            // coordinates.
            Engine3DProxy.Helpers.Drawing.General.DrawLine(DrawingRectangle.Left, DrawingRectangle.Top,
                DrawingRectangle.Left, DrawingRectangle.Bottom,
                col, thickness, z, clipRect, containerViewport);

            Engine3DProxy.Helpers.Drawing.General.DrawLine(DrawingRectangle.Left, DrawingRectangle.Bottom,
                DrawingRectangle.Right, DrawingRectangle.Bottom,
                col, thickness, z, clipRect, containerViewport);

            Engine3DProxy.Helpers.Drawing.General.DrawLine(DrawingRectangle.Right, DrawingRectangle.Bottom,
                DrawingRectangle.Right, DrawingRectangle.Top,
                col, thickness, z, clipRect, containerViewport);

            Engine3DProxy.Helpers.Drawing.General.DrawLine(DrawingRectangle.Right, DrawingRectangle.Top,
                DrawingRectangle.Left, DrawingRectangle.Top,
                col, thickness, z, clipRect, containerViewport);
        }

        public void Debug_DrawSnapTestRect(Color tint, float transparency, ContainerViewport containerViewport, int shiftX, int shiftY)
        {
            const float thickness = 3.0f;
            const float z = 0.0f;
            var clipRect = new Rectangle(1, 1, 1, 1);
            var col = Color.Magenta;

            // Same four-edge order as Debug_DrawDrawingRect, applied to SnapTestRectangle.
            Engine3DProxy.Helpers.Drawing.General.DrawLine(SnapTestRectangle.Left, SnapTestRectangle.Top,
                SnapTestRectangle.Left, SnapTestRectangle.Bottom,
                col, thickness, z, clipRect, containerViewport);

            Engine3DProxy.Helpers.Drawing.General.DrawLine(SnapTestRectangle.Left, SnapTestRectangle.Bottom,
                SnapTestRectangle.Right, SnapTestRectangle.Bottom,
                col, thickness, z, clipRect, containerViewport);

            Engine3DProxy.Helpers.Drawing.General.DrawLine(SnapTestRectangle.Right, SnapTestRectangle.Bottom,
                SnapTestRectangle.Right, SnapTestRectangle.Top,
                col, thickness, z, clipRect, containerViewport);

            Engine3DProxy.Helpers.Drawing.General.DrawLine(SnapTestRectangle.Right, SnapTestRectangle.Top,
                SnapTestRectangle.Left, SnapTestRectangle.Top,
                col, thickness, z, clipRect, containerViewport);
        }

        public bool Contains(float x, float y)
        {
            // Passes the containing rectangle cached in the ContourPoints setter together with the
            // points themselves.
            var result = Helper.ContainsPoint(_contourRectangle, _contourPoints, x, y);
            return result;
        }
        #endregion
    }
}
