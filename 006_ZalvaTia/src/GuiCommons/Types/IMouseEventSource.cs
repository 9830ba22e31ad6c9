namespace GuiCommons.Types
{
    /// <summary>
    /// A control that calls script functions on mouse events.
    /// </summary>
    public interface IMouseEventSource
    {
        string ScriptOnMouseOverControl { get; set; }
        string ScriptOnMouseOut { get; set; }
        string ScriptOnMouseOverChild { get; set; }
        string ScriptOnMouseGetsOverControl { get; set; }
        string ScriptOnMouseGetsOut { get; set; }
        string ScriptOnMouseGetsOverChild { get; set; }
    }
}
