/*
 * A panel that hands its guests its own Container instead of itself and updates each guest right
 * after updating itself. GetIsMouseOver exposes the protected mouse hit test publicly.
 */
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Types;
using System.Collections.Concurrent;

namespace GuiControls.Controls {
    public class FakePanel : Panel {
        public override void UpdateBeforeInput() {
            base.UpdateBeforeInput();

            foreach (IGuiControl xGuest in this.GuestContentDictionary.Values) {
                xGuest.UpdateBeforeInput();
            }
        }

        protected override void SetGuestContainer(IGuiControl guest) {
            guest.Container = Container;
        }

        public bool GetIsMouseOver(MouseState mouseState) {
            return base.IsMouseOver(mouseState);
        }
    }
}
