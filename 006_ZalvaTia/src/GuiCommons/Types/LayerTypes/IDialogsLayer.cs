using GuiCommons;

namespace GuiCommons.Types.LayerTypes {
    /// <summary>
    /// Describe interface for the screen layer for displaying full-fledged dialogs (Ok/Cancel)
    /// </summary>
    public interface IDialogsLayer:IScreenLayer {
        string Sink_SimplyJustCloseWindow { get; set; }
        /// <summary>
        /// Dialogs are stacked: the window added last is the top one that RemoveTopWindow removes.
        /// </summary>
        void AddTopWindow(IModalDialog window);
        void RemoveTopWindow();
        void RemoveAllWindows();
    }
}
