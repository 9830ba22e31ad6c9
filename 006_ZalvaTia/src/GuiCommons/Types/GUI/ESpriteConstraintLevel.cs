/*
 * Four levels valued 0 to 3; the later names are aliases that share those values.
 */
namespace GuiCommons.Types.GUI {
    public enum ESpriteConstraintLevel {
        Unconstrained,
        Control,
        Parent,
        GrandParent,

        All = Control,
        HV = Control,
        KEPT = Parent,
    }
}
