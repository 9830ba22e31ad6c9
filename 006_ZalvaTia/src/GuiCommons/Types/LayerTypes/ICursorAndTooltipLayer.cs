using GuiCommons;

namespace GuiCommons.Types.LayerTypes {
    /// <summary>
    /// Describe screen layer, that is supposed to display cursor and when appropriate also tooltips
    /// </summary>
    public interface ICursorAndTooltipLayer : IScreenLayer {
        /// <summary>
        /// One flag both shows and hides the clicker; false hides it.
        /// </summary>
        void ShowClicker(bool on);
    }
}
