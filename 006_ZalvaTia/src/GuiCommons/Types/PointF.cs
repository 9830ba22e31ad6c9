/*
 * A mutable point with float coordinates, as taken by RectangleF.Contains.
 */
namespace GuiCommons.Types
{
    public struct PointF
    {
        public float X { get; set; }
        public float Y { get; set; }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
