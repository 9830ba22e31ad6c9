/*
 * A float rectangle with a half-open point test: for (0, 0, 1, 1), X 0 is inside and X 1 is
 * outside.
 */
namespace GuiCommons.Types
{
    public struct RectangleF
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Contains(PointF point)
        {
            return point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;
        }
    }
}
