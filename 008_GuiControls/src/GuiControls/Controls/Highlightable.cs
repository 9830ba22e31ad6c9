using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Controls {
    /// <summary>
    /// As the name says - a padding (transparent as default) snns a frame (transparent) that can be drawn around the actual rendering. The the actual rendering  will be around the padding,
    /// but the client rectangle - no
    /// </summary>
    /// <remarks>
    /// see Dimming.WhenHoovered. Also, hasonymous controls are overly flexible, mainly you can get the controbl if only the content and virtual ancestor is known 
    /// </remarks>
    public class Highlightable : HighlightableDiscrete {
        /// <summary>
        /// Used instead of Transparency while the state is Hoovered or Selected.
        /// </summary>
        public float TransparencyWhenHoovered { get; set; } // design - DefaultTransparency

        /// <summary>
        /// Appends one block after the base blocks. Deserialize reads it at the same index and
        /// returns one past it.
        /// </summary>
        public override SaveBlock Serialize() {
            SaveBlock xResult = base.Serialize();

            xResult.Childs.Add(this.TransparencyWhenHoovered.ToBlock());

            return xResult;
        }

        public override int Deserialize(SaveBlock block) {
            int xRead = base.Deserialize(block);

            this.TransparencyWhenHoovered = block.Childs[xRead].ToFloat();

            return xRead + 1;
        }

        protected override void SetHoveredState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Hoovered);
            }
            else {
                UpdateButtonState(EControlState.DisabledHoovered);
            }
        }

        /// <summary>
        /// An enabled control shows the hover state when pressed, so no separate Pressed state
        /// appears for this class.
        /// </summary>
        protected override void SetMouseDownState() {
            if (_enabled)
            {
                UpdateButtonState(EControlState.Hoovered);
            }
            else
            {
                UpdateButtonState(EControlState.DisabledHoovered);
            }
        }

        protected override float GetTransparency()
        {
            float xResult = Transparency;

            // Selected also takes the hover transparency; every other state keeps Transparency.
            if (_buttonState == EControlState.Selected || _buttonState == EControlState.Hoovered)
            {
                xResult = TransparencyWhenHoovered;
            }

            return xResult;
        }
    }
}
