/*
 * Whole-pixel rectangle: right and bottom derive from position plus size, point tests include the
 * left and top edges but exclude the right and bottom ones, and Offset moves it in place.
 */
namespace GuiCommons.Types
{
    /// <summary>
    /// A rectangle in whole pixels: left-top corner, width and height.
    /// </summary>
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public static Rectangle Empty => new Rectangle();

        public int Left => X;
        public int Top => Y;
        public int Right => X + Width;
        public int Bottom => Y + Height;

        /// <summary>
        /// Only the all-zero rectangle counts as empty; a zero-size rectangle at (5, 5) does not.
        /// </summary>
        public bool IsEmpty => X == 0 && Y == 0 && Width == 0 && Height == 0;

        /// <summary>
        /// Integer division rounds down, so (0, 0, 5, 3) gives (2, 1).
        /// </summary>
        public Point Center => new Point(X + Width / 2, Y + Height / 2);

        public bool Contains(Point point)
        {
            return point.X >= X && point.X < Right && point.Y >= Y && point.Y < Bottom;
        }

        public bool Contains(int x, int y)
        {
            return x >= X && x < Right && y >= Y && y < Bottom;
        }

        /// <summary>
        /// True when the other rectangle lies wholly inside this one.
        /// </summary>
        public bool Contains(Rectangle other)
        {
            return X <= other.X && other.Right <= Right && Y <= other.Y && other.Bottom <= Bottom;
        }

        public bool Intersects(Rectangle other)
        {
            // Strict comparisons mean rectangles that only share an edge do not intersect: (0, 0,
            // 10, 10) and (10, 0, 5, 5) give false.
            return other.X < Right && X < other.Right && other.Y < Bottom && Y < other.Bottom;
        }

        public void Offset(int dx, int dy)
        {
            X += dx;
            Y += dy;
        }
    }
}
