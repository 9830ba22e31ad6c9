using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Controls {
    /// <summary>
    /// Imprecise version of Highlightable. Does not use additional padding, but frame around it derived from texture (the highlightable is butilt on top of the old one, IIRC) 
    /// </summary>
    /// <remarks>
    /// see Dimming.WhenHoovered. Also, hasonymous controls are overly flexible, mainly you can get the controbl if only the content and virtual ancestor is known 
    /// </remarks>
    public class HighlightableImprecise : SimpleControl {
        public double AnchorXExact { get; set; }
        public double AnchorYExact { get; set; }
        public float TransparencyWhenHoovered { get; set; } // design - DefaultTransparency

        /// <summary>
        /// Appends three blocks in the order X, Y, transparency. Deserialize reads them in that
        /// order and returns xRead + 3, so both must change together.
        /// </summary>
        public override SaveBlock Serialize() {
            SaveBlock xResult = base.Serialize();

            xResult.Childs.Add(this.AnchorXExact.ToBlock());
            xResult.Childs.Add(this.AnchorYExact.ToBlock());
            xResult.Childs.Add(this.TransparencyWhenHoovered.ToBlock());

            return xResult;
        }

        public override int Deserialize(SaveBlock block) {
            int xRead = base.Deserialize(block);

            this.AnchorXExact = block.Childs[xRead].ToDouble();
            this.AnchorYExact = block.Childs[xRead + 1].ToDouble();
            this.TransparencyWhenHoovered = block.Childs[xRead + 2].ToFloat();

            return xRead + 2 + 1;
        }

        /// <summary>
        /// The state is reset before each base update, as in HighlightableDiscrete.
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

        protected override void SetHoveredState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Hoovered);
            }
            else {
                UpdateButtonState(EControlState.DisabledHoovered);
            }
        }

        /// <summary>
        /// Pressing shows the same state as hovering.
        /// </summary>
        protected override void SetMouseDownState() {
            if (_enabled) {
                UpdateButtonState(EControlState.Hoovered);
            }
            else {
                UpdateButtonState(EControlState.DisabledHoovered);
            }
        }

        /// <summary>
        /// Selected and Hoovered both use TransparencyWhenHoovered; other states keep Transparency.
        /// </summary>
        protected override float GetTransparency() {
            float xResult = Transparency;

            if (_buttonState == EControlState.Selected || _buttonState == EControlState.Hoovered) {
                xResult = TransparencyWhenHoovered;
            }

            return xResult;
        }
    }
}
