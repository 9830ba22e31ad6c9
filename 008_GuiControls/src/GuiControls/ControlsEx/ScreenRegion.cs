/*
 * Makes a button whose clickable area is a polygon instead of its rectangle. Assigning Polygon
 * stores the points and caches their bounding box. IsMouseOver first rejects points outside that
 * box and then runs an even-odd ray test, comparing the raw mouse coordinates with the points. The
 * polygon is saved after the base button data.
 */
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Controls;

namespace GuiControls.ControlsEx
{
    public class ScreenRegion : Button
    {
        private PointF[] _polygon = new PointF[0];
        private RectangleF _polygonRectangle;
        /// <summary>
        /// The bounding box is recomputed only when a new array is assigned; changing elements of
        /// the returned array in place leaves the box stale.
        /// </summary>
        public PointF[] Polygon
        {
            get
            {
                return _polygon;
            }
            set
            {
                _polygon = value;
                float xMin = int.MaxValue;
                float xMax = 0f;
                float yMin = int.MaxValue;
                float yMax = 0f;
                foreach(var p in _polygon)
                {
                    if(p.X < xMin)
                    {
                        xMin = p.X;
                    }
                    if(p.Y < yMin)
                    {
                        yMin = p.Y;
                    }
                    if(p.X > xMax)
                    {
                        xMax = p.X;
                    }
                    if(p.Y > yMax)
                    {
                        yMax = p.Y;
                    }
                }
                _polygonRectangle = new RectangleF(xMin, yMin, xMax-xMin, yMax-yMin);
            }
        }
        public override SaveBlock Serialize()
        {
            var block = base.Serialize();
            block.Childs.Add(_polygon.ToBlock());
            return block;
        }
        public override int Deserialize(SaveBlock block)
        {
            int pos = base.Deserialize(block);
            // Assigning through Polygon rebuilds the bounding box on load.
            Polygon = block.Childs[pos].ToPointFArray();
            return pos + 1;
        }

        /// <summary>
        /// For each edge that straddles the horizontal line through testPoint, computes where the
        /// edge crosses that line and toggles the result when the crossing lies left of the point.
        /// For the square (0,0),(10,0),(10,10),(0,10) and the point (5,5), only the left edge's
        /// crossing at x = 0 lies left of 5, so the result is true. An empty array returns false.
        /// </summary>
        public static bool IsPointInPolygon(PointF[] polygon, PointF testPoint)
        {
            bool result = false;
            int j = polygon.Length - 1;
            for (int i = 0; i < polygon.Length; i++)
            {
                // The half-open test means the edge's two Y values differ, so the division below
                // never divides by zero.
                if (polygon[i].Y < testPoint.Y && polygon[j].Y >= testPoint.Y || polygon[j].Y < testPoint.Y && polygon[i].Y >= testPoint.Y)
                {
                    if (polygon[i].X + (testPoint.Y - polygon[i].Y) / (polygon[j].Y - polygon[i].Y) * (polygon[j].X - polygon[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }

        protected override bool IsMouseOver(MouseState mouseState)
        {
            var p = new PointF(mouseState.X, mouseState.Y);
            if(!_polygonRectangle.Contains(p))
            {
                return false;
            }
            return IsPointInPolygon(_polygon, p);
        }
    }
}
