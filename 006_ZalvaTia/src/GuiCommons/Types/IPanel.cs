using System.Collections.Concurrent;

namespace GuiCommons.Types
{
    /// <summary>
    /// A control that hosts other controls (its guests).
    /// </summary>
    public interface IPanel
    {
        ConcurrentDictionary<string, IGuiControl> ApparentGuestContentDictionary { get; }
        void AddGuestControl(IGuiControl control);
        void RemoveGuestControl(IGuiControl control);
        IGuiControl GetGuestById(string id);
        IGuiControl FindById(string id);
        void Refresh();
    }
}
