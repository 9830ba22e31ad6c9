namespace GuiCommons.Types.GUI
{
    /// <summary>
    /// The script a control runs when clicked, with the control and its tooltip.
    /// </summary>
    public class LinkedToAction : ILinkedToAction
    {
        public LinkedToAction(string linkedAction)
        {
            LinkedAction = linkedAction;
            HasAction = !string.IsNullOrEmpty(linkedAction);
        }

        public string LinkedAction { get; set; }
        public bool HasAction { get; set; }
        public IGuestContent Tooltip { get; set; }
        public IGuiControl GuiControl { get; set; }
    }
}
