/*
 * A frame control on a named layer that is notified on closing and handles integer messages.
 */
namespace GuiCommons.Types
{
    public interface IModalDialog : IFrameControl
    {
        string LayerName { get; set; }
        void NotifyClosing();
        bool ProcessMessage(int message);
    }
}
