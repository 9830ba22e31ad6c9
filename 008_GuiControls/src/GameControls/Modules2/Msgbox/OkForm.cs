/*
 * Modal message box that shows content in a scrollable panel above one full-width button. Clicking
 * the button closes the top window of the dialogs layer, then runs the button's planned script and
 * evaluates its LinkedAction. Each instance makes a GUID sink name, registers BtnAction_Click
 * under it with the pipeline, and gives the same name to the button, so clicks reach this form's
 * handler through the pipeline. The sink name is serialized so a loaded form can register the same
 * sink again. CreateMe trims the content area to the measured content height, so short messages
 * get a shorter dialog.
 */
using System;
using System.Linq;
using GameControls.UFactory.Content;
using GameControls.UFactory.LItem;
using GuiCommons;
using GuiCommons.LinkableAction;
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
    public class OkForm : ModalDialog
    {
        /// <summary>
        /// Pipeline sink name, made unique per instance from a new Guid in each building
        /// constructor and restored by Deserialize.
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
        /// Must run before the button can be clicked. The building constructors call it before
        /// CreateMe.
        /// </summary>
        public override void RegisterSinks()
        {
            Pipeline.Instance.RegisterSink(this._sink_BtnActionClick, BtnAction_Click);

            base.RegisterSinks();
        }

        /// <summary>
        /// Drops this form's registration so the pipeline no longer routes the sink name to
        /// BtnAction_Click.
        /// </summary>
        public override void UnregisterSinks()
        {
            Pipeline.Instance.UnregisterSink(this._sink_BtnActionClick);

            base.UnregisterSinks();
        }

        public OkForm()
        {

        }

        /// <summary>
        /// Uses a fixed 700 by 600 size and the configured OK button text.
        /// </summary>
        public OkForm(
            bool invokedByDeserializer,
            string title, 
            IGuestContent content,
            string linkedAction,
            LinkedAction linkedActionAlt)
            : this()
        {
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
            CreateMe(700, 600, title, content, linkedAction, linkedActionAlt);
        }

        public OkForm(
            bool invokedByDeserializer,
            string title,
            IGuestContent content,
            string linkedAction,
            LinkedAction linkedActionAlt,
            int width,
            int height)
            : this()
        {
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
            // Casting through 1d * width gives the same int back, so the size passes through
            // unchanged.
            CreateMe((int)(1d * width), (int)(1d * height), title, content, linkedAction, linkedActionAlt);
        }

        /// <summary>
        /// Same as the sized overload but with caller-supplied button text.
        /// </summary>
        public OkForm(
            bool invokedByDeserializer,
            string title,
            IGuestContent content,
            string buttonText,
            string linkedAction,
            LinkedAction linkedActionAlt,
            int width,
            int height)
            : this()
        {
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
            CreateMe((int)(1d * width), (int)(1d * height), title, content, buttonText, linkedAction, linkedActionAlt);
        }

        /// <summary>
        /// The actions are stored on the button itself, and the click handler reads them back from
        /// the sender.
        /// </summary>
        private Button CreateButton(string title, string linkedAction, LinkedAction linkedActionAlt,
            int left, int top, int width, int height)
        {
            Button result = ActionButton.Make(title, left, top, width, null, _sink_BtnActionClick);
            result.PlannedLinkedAction = linkedAction;
            result.PlannedLinkedActionAlt = linkedActionAlt;
            result.Enabled = true;
            return result;
        }

        private void CreateMe(int dialogWidth, int dialogHeight, string title, IGuestContent content,
            string linkedAction, LinkedAction linkedActionAlt)
        {
            CreateMe(dialogWidth, dialogHeight, title, content, SysConfig.Specialized.SystemDialogs.ButtonOkText, linkedAction, linkedActionAlt);
        }

        /// <summary>
        /// Order matters. The scrollable panel is locked at the largest content height and the
        /// content is measured inside it. The height is then trimmed and the button placed below
        /// it. Last, the panel is locked again at the trimmed height and the Dialog is built at the
        /// final size.
        /// </summary>
        private void CreateMe(int dialogWidth, int dialogHeight, string title, IGuestContent content,
            string buttonText, string linkedAction, LinkedAction linkedActionAlt)
        {
            int buttonHeight = SysConfig.Gui.Button.StandardButtonHeight;
            int margin = SysConfig.Gui.Common.ControlSpacing;

            int dialogInnerWidth = dialogWidth - (2 * margin);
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
                AnchorY = margin,
                Content = content
            };
            // Leaves room for the panel's scrollbar and three margins beside the content.
            simpleControl.LockWidth(dialogInnerWidth - (3 * margin) - scrollablePanel.ScrollbarSize);
            // An unlocked height lets the control take its content's height, which the Refresh
            // calls measure.
            simpleControl.UnlockHeight(SysConfig.Gui.Common.MIN_HEIGHT, Int32.MaxValue);
            simpleControl.Init();
            simpleControl.Refresh();
            scrollablePanel.AddGuestControl(simpleControl);
            simpleControl.Refresh();

            // Worked example with margin 10, button height 40 and dialog height 600: the content
            // height starts at 600 - 30 - 40 = 530. Content measuring 200 trims it to min(530,
            // 220) = 220, the button goes at y 240, and the dialog becomes 220 + 30 + 40 = 290
            // tall. Content taller than 510 keeps 530.
            contentHeight = Math.Min(contentHeight, simpleControl.Height + (2 * margin));

            Button btnOk = CreateButton(buttonText, linkedAction, linkedActionAlt,
                margin, contentHeight + (2 * margin), dialogInnerWidth, buttonHeight);
            btnOk.LockHeight(buttonHeight);

            scrollablePanelHeight = contentHeight + (3 * margin) + buttonHeight;

            scrollablePanel.LockHeight(contentHeight);
            scrollablePanel.Refresh();

            Dialog dialog = new Dialog(dialogWidth, scrollablePanelHeight, title);
            dialog.Init();
            dialog.AddGuestControl(scrollablePanel);
            scrollablePanel.Refresh();
            dialog.AddGuestControl(btnOk);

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
        /// The top window of the form's dialogs layer is removed first, then the script runs
        /// through the active screen. The LinkedAction is evaluated last. Both actions come from
        /// the clicked button.
        /// </summary>
        private void BtnAction_Click(object sender, EventArgs e)
        {
            Button sendingButton = (Button) sender;
            string plannedLinkedAction = sendingButton.PlannedLinkedAction;
            LinkedAction plannedLinkedActionAlt = sendingButton.PlannedLinkedActionAlt;
            IGameScreen currentScreen = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
            IDialogsLayer layer = (IDialogsLayer) currentScreen.GetLayerByCode(LayerName);
            layer.RemoveTopWindow();
            currentScreen.CallScript(plannedLinkedAction);
            GuiCommons.LinkableAction.LinkedAction.Evaluate(plannedLinkedActionAlt);
        }
    }
}
