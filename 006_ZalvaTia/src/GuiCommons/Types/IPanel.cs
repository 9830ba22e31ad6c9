using System.Collections.Concurrent;

namespace GuiCommons.Types
{
    /// <summary>
    /// A control that hosts other controls (its guests).
    /// </summary>
    public interface IPanel
    {
        ConcurrentDictionary<string, IGuiControl> GuestContentDictionary { get; }
        ConcurrentDictionary<string, IGuiControl> ApparentGuestContentDictionary { get; }
        Rectangle GuestArea { get; }
        void AddGuestControl(IGuiControl control);
        void RemoveGuestControl(IGuiControl control);
        void ClearGuestControls();
        IGuiControl GetGuestByName(string name);
        IGuiControl GetGuestById(string id);
        IGuiControl FindById(string id);
        void Refresh();
    }
}
