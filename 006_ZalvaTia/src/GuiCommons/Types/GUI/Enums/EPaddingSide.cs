/*
 * Names the four padding sides, valued from Left 0 to Bottom 3.
 */
namespace GuiCommons.Types.GUI.Enums {
    public enum EPaddingSide {
        Left,
        Top,
        Right,
        Bottom,
    }
}
