/*
 * A control seen only through its read-only top, left and height.
 */
namespace GuiCommons.Types
{
    public interface IBasicControl
    {
        int Top { get; }
        int Left { get; }
        int Height { get; }
    }
}
