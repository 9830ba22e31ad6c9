/*
 * Toggle button that shows a checkmark icon while checked and a blank icon otherwise, choosing the
 * icon again on every UpdateBeforeInput call. The bool constructor builds icon-and-text content
 * with a single-space label and sets the frame drawing method. The parameterless constructor
 * leaves Content unset.
 */
using System;
using GameControls.UFactory.Content;
using GameControls.UFactory.LItem;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiControls.Content;
using Math = System.Math;

namespace GameControls.Controls
{
    public class CheckboxControl : GuiControls.Controls.ToggleButton
    {
        public CheckboxControl()
        {
        }

        public CheckboxControl(bool invokedByDeserializer)
        : this()
        {
            Content = GameControls.UFactory.Content.FctIconAndText.ForCheckboxButton(" ",
                SysConfig.Gui.Checkbox.IconNoIcon);
            FrameDrawingMethod = EFrameDrawingMethod.SHIELDS_CODE;
        }

        /// <summary>
        /// The cast needs Content to be an IconAndText, such as the one the bool constructor
        /// builds. Base state is updated first, and only then is the icon picked from Checked.
        /// </summary>
        public override void UpdateBeforeInput()
        {
            base.UpdateBeforeInput();
            ((IconAndText) Content).Icon.Icon = Checked
                ? SysConfig.Gui.Checkbox.IconCheckmarkIcon
                : SysConfig.Gui.Checkbox.IconNoIcon;
        }

        public override void Draw()
        {
            base.Draw();
        }

        public override void Init()
        {
            base.Init();
        }
    }
}
