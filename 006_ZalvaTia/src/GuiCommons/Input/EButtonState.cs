/*
 * Holds a mouse button's state for one frame, as MouseState stores it.
 */
namespace GuiCommons.Input
{
    public enum EButtonState
    {
        Released,
        Pressed,
    }
}
