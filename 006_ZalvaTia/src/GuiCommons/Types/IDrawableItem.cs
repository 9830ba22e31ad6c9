/*
 * An item that exposes one parameterless Init step and nothing else.
 */
namespace GuiCommons.Types
{
    public interface IDrawableItem
    {
        void Init();
    }
}
