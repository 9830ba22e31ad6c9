/*
 * Runs normal button input handling, then restores the shared mouse-handled flag and press control
 * saved beforehand, so other controls see the same input state as before this button ran.
 */
using GuiCommons;

namespace GuiControls.Controls {
    public class GhostButton : Button {
        public override void ProcessInput() {
            bool xInputHandled = Singleton.Instance.UserInputState.MouseInputHandled;
            string xPressControl = Singleton.Instance.UserInputState.MousePressControl;
            base.ProcessInput();
            Singleton.Instance.UserInputState.MouseInputHandled = xInputHandled;
            Singleton.Instance.UserInputState.MousePressControl = xPressControl;
        }
    }
}
