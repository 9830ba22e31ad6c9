/*
 * Yes/no modal dialog that shows content in a scrollable panel above two half-width buttons, each
 * with its own planned script action. Both buttons send clicks to the same pipeline sink, named by
 * a per-instance GUID, and BtnAction_Click tells them apart only by the action stored on the
 * sending button. As in OkForm, the content area is trimmed to the measured content height. The
 * sink name is also serialized so it can be registered again after loading. Buttons carry only
 * string actions, which run through the active screen's CallScript.
 */
using System;
using System.Linq;
using GameControls.UFactory.Content;
using GameControls.UFactory.LItem;
using GuiCommons;
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls.Controls;
using GuiControls;
using Math = System.Math;

namespace GameControls.Modules2.Msgbox
{
    public class YNForm : ModalDialog
    {
        /// <summary>
        /// One sink name shared by both buttons. It is created in each building constructor and
        /// restored by Deserialize.
        /// </summary>
        protected string _sink_BtnActionClick;

        public override SaveBlock Serialize()
        {
            SaveBlock result = base.Serialize();

            result.Childs.Add(this._sink_BtnActionClick.ToBlock());

            return result;
        }

        public override int Deserialize(SaveBlock block)
        {
            int result = base.Deserialize(block);

            this._sink_BtnActionClick = block.Childs[result].ToStr();

            return result + 1;
        }

        /// <summary>
        /// The building constructors call this before CreateMe, so the shared sink is registered
        /// before either button exists.
        /// </summary>
        public override void RegisterSinks()
        {
            Pipeline.Instance.RegisterSink(this._sink_BtnActionClick, BtnAction_Click);

            base.RegisterSinks();
        }

        public override void UnregisterSinks()
        {
            Pipeline.Instance.UnregisterSink(this._sink_BtnActionClick);

            base.UnregisterSinks();
        }

        public YNForm()
        {

        }

        /// <summary>
        /// Uses a fixed 500 by 380 size with the configured yes and no texts, both buttons enabled
        /// and no tooltips.
        /// </summary>
        public YNForm(
            bool invokedByDeserializer,
            string title, 
            IGuestContent content,
            string linkedActionY,
            string linkedActionN)
            : this()
        {
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
            CreateMe(500, 380, title, content, 
                linkedActionY, true, string.Empty, linkedActionN, true, string.Empty);
        }

        /// <summary>
        /// Full overload with caller-supplied button texts, enabled flags and tooltips. The size
        /// defaults to 800 by 605.
        /// </summary>
        public YNForm(
            bool invokedByDeserializer,
            string title, 
            IGuestContent content,
            string textY,
            string linkedActionY,
            bool yEnabled,
            string yTooltip,
            string textN, 
            string linkedActionN, 
            bool nEnabled,
            string nTooltip,
            int width = 800,
            int height = 605)
            : this()
        {
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
            CreateMe(width, height,
                title, content, 
                textY, linkedActionY, yEnabled, yTooltip, 
                textN, linkedActionN, nEnabled, nTooltip);
        }

        /// <summary>
        /// Every button made here starts enabled; CreateMe then applies the caller's flag.
        /// </summary>
        private Button CreateButton(string title, string linkedAction,
            int left, int top, int width, int height)
        {
            Button result = ActionButton.Make(title, left, top, width, null, _sink_BtnActionClick);
            result.PlannedLinkedAction = linkedAction;
            result.Enabled = true;
            return result;
        }

        private void CreateMe(int dialogWidth, int dialogHeight, string title, IGuestContent content,
            string linkedActionY, bool yEnabled, string yTooltip, string linkedActionN, bool nEnabled, string nTooltip)
        {
            CreateMe(dialogWidth, dialogHeight, title, content, 
                SysConfig.Specialized.SystemDialogs.ButtonYesText, linkedActionY, yEnabled, yTooltip,
                SysConfig.Specialized.SystemDialogs.ButtonNoText, linkedActionN, nEnabled, nTooltip);
        }

        private void CreateMe(int dialogWidth, int dialogHeight, string title, IGuestContent content,
            string buttonYText, string linkedActionY, bool yEnabled, string yTooltip,
            string buttonNText, string linkedActionN, bool nEnabled, string nTooltip)
        {
            int buttonHeight = SysConfig.Gui.Button.StandardButtonHeight;
            int margin = SysConfig.Gui.Common.ControlSpacing;

            int dialogInnerWidth = dialogWidth - (2 * margin);
            // Integer division splits the inner width minus one gap between the two buttons. With
            // dialog width 500 and margin 10, the inner width is 480 and each button is (480 - 10)
            // / 2 = 235.
            int halfButtonWidth = (dialogInnerWidth - margin) / 2;
            int contentHeight = dialogHeight - (3 * margin) - buttonHeight;
            int scrollablePanelHeight;

            ScrollablePanel scrollablePanel = new ScrollablePanel()
            {
                AnchorX = margin,
                AnchorY = margin
            };
            scrollablePanel.LockWidth(dialogInnerWidth);
            scrollablePanel.LockHeight(contentHeight);
            scrollablePanel.Init();

            SimpleControl simpleControl = new SimpleControl()
            {
                AnchorX = margin,
                AnchorY = margin
            };
            simpleControl.LockWidth(dialogInnerWidth - (3 * margin) - scrollablePanel.ScrollbarSize);
            simpleControl.UnlockHeight(SysConfig.Gui.Common.MIN_HEIGHT, Int32.MaxValue);
            simpleControl.Content = content;
            simpleControl.Init();
            simpleControl.Refresh();
            scrollablePanel.AddGuestControl(simpleControl);
            simpleControl.Refresh();

            // Trims the content area to the measured content plus two margins, capped at the
            // starting maximum, the same way as in OkForm.
            contentHeight = Math.Min(contentHeight, simpleControl.Height + (2 * margin));

            Button btnY = CreateButton(buttonYText, linkedActionY,
                margin, contentHeight + (2 * margin), halfButtonWidth, buttonHeight);
            // In the example, the yes button spans x 10 to 245 and the no button starts at 235 +
            // 20 = 255 and ends at 490, leaving one margin on each side.
            Button btnN = CreateButton(buttonNText, linkedActionN,
                halfButtonWidth + (2 * margin), contentHeight + (2 * margin),  halfButtonWidth, buttonHeight);
            btnY.LockHeight(buttonHeight);
            btnN.LockHeight(buttonHeight);

            scrollablePanelHeight = contentHeight + (3 * margin) + buttonHeight;

            scrollablePanel.LockHeight(contentHeight);
            scrollablePanel.Refresh();

            Dialog dialog = new Dialog(dialogWidth, scrollablePanelHeight, title);
            dialog.Init();
            dialog.AddGuestControl(scrollablePanel);
            scrollablePanel.Refresh();

            // Replaces the default true set by CreateButton. A tooltip is attached only when the
            // text is not null or empty.
            btnY.Enabled = yEnabled;
            if (!string.IsNullOrEmpty(yTooltip))
            {
                btnY.Tooltip = FctText.ForTooltip(yTooltip);
            }
            dialog.AddGuestControl(btnY);

            btnN.Enabled = nEnabled;
            if (!string.IsNullOrEmpty(nTooltip))
            {
                btnN.Tooltip = FctText.ForTooltip(nTooltip);
            }
            dialog.AddGuestControl(btnN);

            Dialog = dialog;
            this.Anchor(0, 0, EAnchorType.RELATIVE);
            this.LockHeight(1080);
            this.LockWidth(1920);
            this.Init();
            this.UpdateBeforeInput();
            AddControl(Dialog);
            Name = title + " Window";
        }

        /// <summary>
        /// Shared by both buttons. It closes the top window of the form's layer, then runs the
        /// clicked button's script through the active screen.
        /// </summary>
        private void BtnAction_Click(object sender, EventArgs e)
        {
            Button sendingButton = (Button) sender;
            string plannedLinkedAction = sendingButton.PlannedLinkedAction;
            IGameScreen currentScreen = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
            IDialogsLayer layer = (IDialogsLayer) currentScreen.GetLayerByCode(LayerName);
            layer.RemoveTopWindow();
            currentScreen.CallScript(plannedLinkedAction);
        }
    }
}
