/*
 * Maps mouse interaction to visual states: when enabled, the default, hover and mouse-down states
 * show Default, Hoovered and Pressed. When disabled, all three show Disabled, so a disabled button
 * never gets a disabled-hover look.
 */
using GuiCommons.Types;

namespace GuiControls.Controls {
    public class Button : Highlightable {
        protected override void SetDefaultState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Default);
            }
            else {
                UpdateButtonState(EControlState.Disabled); ////design - alte sprite-uri
            }
        }

        protected override void SetHoveredState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Hoovered);
            }
            else {
                UpdateButtonState(EControlState.Disabled); ////design - alte sprite-uri
            }
        }

        /// <summary>
        /// Unlike Highlightable, which shows Hoovered on mouse-down, an enabled button gets its own
        /// Pressed state here.
        /// </summary>
        protected override void SetMouseDownState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Pressed);
            }
            else {
                UpdateButtonState(EControlState.Disabled); ////design - alte sprite-uri
            }
        }
    }
}
