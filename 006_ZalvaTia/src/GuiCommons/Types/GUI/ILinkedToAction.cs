/*
 * Interfaces for a GUI item that is tied to a named action, tooltip and control, and for an object
 * that holds such a component.
 */
using System.ComponentModel.Design;

namespace GuiCommons.Types.GUI {
    public interface ILinkedToAction {
        string LinkedAction { get; set; }
        bool HasAction { get; set; }
        IGuestContent Tooltip { get; set; }
        IGuiControl GuiControl { get; set; }
    }
    public interface ILinkedToLinkedToAction {
        ILinkedToAction LinkedToActionComponent { get; set; }
    }
}
