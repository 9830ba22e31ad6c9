/*
 * Horizontal alignment; every alias equals Left, Center or Right, and the zero default is Left.
 */
namespace GuiCommons.Types
{
    public enum EHorizontalAlignment
    {
        Left,
        Center,
        Right,

        Default = Left,
        LEFT = Left,
        left = Left,
        Middle = Center,
        CENTER = Center,
        center = Center,
        HA_CENTER = Center,
        RIGHT = Right,
        right = Right,
    }
}
