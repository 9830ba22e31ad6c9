using GuiCommons.Types;

namespace GuiControls.Controls {
    /// <summary>
    /// As the name says - a padding (transparent as default) snns a frame (transparent) that can be drawn around the actual rendering. The the actual rendering  will be around the padding,
    /// but the client rectangle - no
    /// </summary>
    /// <remarks>
    /// see Dimming.WhenHoovered. Also, hasonymous controls are overly flexible, mainly you can get the controbl if only the content and virtual ancestor is known 
    /// </remarks>
    public class HighlightableDiscrete : SimpleControl {

        /// <summary>
        /// The state is reset to Default or Disabled before each base update, so a hover or press
        /// state set earlier does not carry over.
        /// </summary>
        public override void UpdateBeforeInput() {
            this.SetDefaultState();

            base.UpdateBeforeInput();
        }

        protected override void SetDefaultState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Default);
            }
            else {
                UpdateButtonState(EControlState.Disabled);
            }
        }

        /// <summary>
        /// An enabled control shows no highlight on hover or press; only a disabled one changes, to
        /// DisabledHoovered.
        /// </summary>
        protected override void SetHoveredState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Default);
            }
            else {
                UpdateButtonState(EControlState.DisabledHoovered);
            }
        }

        protected override void SetMouseDownState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Default);
            }
            else {
                UpdateButtonState(EControlState.DisabledHoovered);
            }
        }
    }
}
