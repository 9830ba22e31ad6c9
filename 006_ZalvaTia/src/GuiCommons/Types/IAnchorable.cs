/*
 * An item that can be shifted by an x and y offset.
 */
namespace GuiCommons.Types
{
    public interface IAnchorable
    {
        void Offset(int x, int y);
    }
}
