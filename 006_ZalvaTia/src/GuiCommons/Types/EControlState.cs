namespace GuiCommons.Types
{
    /// <summary>
    /// A control's look: hovered or not, selected (pressed) or not, enabled or not.
    /// </summary>
    public enum EControlState
    {
        Normal,
        Hovered,
        Selected,
        HoveredSelected,
        Disabled,
        DisabledHovered,
        DisabledSelected,
        DisabledHoveredSelected,

        Default = Normal,
        Enabled = Normal,
        Hoovered = Hovered,
        HoveredUnpressed = Hovered,
        Pressed = Selected,
        DisabledHoovered = DisabledHovered,
    }
}
