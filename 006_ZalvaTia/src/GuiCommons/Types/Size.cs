/*
 * A mutable integer width and height pair, as taken and returned by content Measure calls.
 */
namespace GuiCommons.Types
{
    public struct Size
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
