namespace GuiCommons.Types.LayerTypes {
    /// <summary>
    /// Describe interface for the screen layer for displaying simple dialogs (Ok)
    /// </summary>
    public interface IOupsDialogLayer : IDialogsLayer {
        /// <summary>
        /// Builds an Oups view sized width by height and tied to linkedAction.
        /// </summary>
        void CreateOupsView(string linkedAction, int width, int height);
        void CloseOupsWindow();
    }
}
