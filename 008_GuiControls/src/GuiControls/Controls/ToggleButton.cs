/*
 * A button that keeps a Checked flag, flips it on each click, and maps the pair of Enabled and
 * Checked onto one of the control states (Normal/Selected, Hovered/HoveredSelected, or their
 * Disabled forms) through UpdateButtonState. When UseColorAsState is set, each state method also
 * names a built-in face colour in FaceBuiltInColor. The two flags are stored after the base
 * control's save data, so Serialize and Deserialize must keep the same order.
 */
using GuiCommons.Serialization;
using GuiCommons.Types;
using GuiCommons.Serialization.Extensions;

namespace GuiControls.Controls
{
    /// <summary>
    /// Changes the buttons color on a click, used to enable and switch behaviors.
    /// </summary>
    public class ToggleButton : Highlightable
    {
        /// <summary>
        /// Indicates whether the button has been toggled.
        /// </summary>
        public bool Checked { get; set; }
        /// <summary>
        /// Whether the color should be swapped in place of the graphical asset or whether the graphical asset should be used.
        /// </summary>
        public bool UseColorAsState { get; set; }

        #region Serialization Members
        /// <summary>
        /// Checked is appended before UseColorAsState, and Deserialize reads them at those same two
        /// positions after the base children.
        /// </summary>
        public override SaveBlock Serialize()
        {
            var saveBlock = base.Serialize();

            saveBlock.Childs.Add(Checked.ToBlock());
            saveBlock.Childs.Add(UseColorAsState.ToBlock());

            return saveBlock;
        }

        public override int Deserialize(SaveBlock block)
        {
            // The base returns the index of its first unread child, so this class reads from there
            // and returns i + 2 for any subclass to continue.
            var i = base.Deserialize(block);

            Checked = block.Childs[i].ToBool();
            UseColorAsState = block.Childs[i + 1].ToBool();

            return i + 2;
        }
        #endregion

        /// <summary>
        /// Four outcomes: enabled and checked gives Selected, enabled and unchecked gives Normal,
        /// and disabled gives DisabledSelected or Disabled; in colour mode every disabled case
        /// shares the disabled face colour.
        /// </summary>
        protected override void SetDefaultState()
        {
            if (_enabled)
            {
                if (Checked)
                {
                    UpdateButtonState(EControlState.Selected);
                    if (UseColorAsState)
                    {
                        FaceBuiltInColor = "ColorFaceSelected";
                    }
                }
                else
                {
                    UpdateButtonState(EControlState.Normal);
                    if (UseColorAsState)
                    {
                        FaceBuiltInColor = "ColorFaceNormal";
                    }
                }
            }
            else
            {
                if (Checked)
                {
                    UpdateButtonState(EControlState.DisabledSelected);
                }
                else
                {
                    UpdateButtonState(EControlState.Disabled);
                }
                if (UseColorAsState)
                {
                    FaceBuiltInColor = "ColorFaceDisabled";
                }
            }
        }
        protected override void SetHoveredState()
        {
            if (Enabled)
            {
                if (Checked)
                {
                    UpdateButtonState(EControlState.HoveredSelected);
                }
                else
                {
                    UpdateButtonState(EControlState.Hovered);
                }
                if (UseColorAsState)
                {
                    FaceBuiltInColor = "ColorFaceHovered";
                }
            }
            else
            {
                if (Checked)
                {
                    UpdateButtonState(EControlState.DisabledHoveredSelected);
                }
                else
                {
                    UpdateButtonState(EControlState.DisabledHovered);
                }
                if (UseColorAsState)
                {
                    FaceBuiltInColor = "ColorFaceDisabled";
                }
            }
        }
        /// <summary>
        /// While the button is pressed it previews the state a click will produce, so a checked
        /// button shows Hovered and an unchecked one shows HoveredSelected, the reverse of
        /// SetHoveredState.
        /// </summary>
        protected override void SetMouseDownState()
        {
            if (Enabled)
            {
                if (Checked)
                {
                    UpdateButtonState(EControlState.Hovered);
                }
                else
                {
                    UpdateButtonState(EControlState.HoveredSelected);
                }
                if (UseColorAsState)
                {
                    FaceBuiltInColor = "ColorFaceSelected";
                }
            }
            else
            {
                if (Checked)
                {
                    UpdateButtonState(EControlState.DisabledHoveredSelected);
                }
                else
                {
                    UpdateButtonState(EControlState.DisabledHovered);
                }
                if (UseColorAsState)
                {
                    FaceBuiltInColor = "ColorFaceDisabled";
                }
            }
        }
        /// <summary>
        /// Flipping Checked here and then redrawing as hovered makes the new state show at once,
        /// since the pointer is still over the button; returning true lets every click go through.
        /// </summary>
        protected override bool ShouldFireClick()
        {
            Checked = !Checked;
            SetHoveredState();
            return true;
        }
    }
}
