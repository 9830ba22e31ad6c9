/*
 * Yes/no dialog variant with a texture flyer 300 pixels wide on the left and a scrollable content
 * panel to its right, above the two buttons. The layout follows YNForm: the content is measured,
 * contentHeight is trimmed, the Dialog is sized to fit, and the buttons are added. The flyer is
 * created last, using the trimmed height, and added to the same Dialog object. Clicks go through a
 * GUID-named pipeline sink as in YNForm. The button texts are always the configured yes and no
 * texts.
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
	public class YNFormTextured : ModalDialog
	{
		/// <summary>
		/// Horizontal space reserved for the flyer. It also shifts and narrows the content panel,
		/// and it is passed to FctTexture.ForFlyer.
		/// </summary>
		private const int TEXTURE_WIDTH = 300;

		private const int TEXTURE_HEIGHT = 300;

        /// <summary>
        /// Sink name shared by both buttons, created per instance from a Guid and restored by
        /// Deserialize.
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

        public YNFormTextured()
        {

        }

        /// <summary>
        /// Uses a fixed 500 by 380 size, both buttons enabled and no tooltips.
        /// </summary>
        public YNFormTextured(
            bool invokedByDeserializer,
            string title, 
            IGuestContent content,
            string linkedActionY,
            string linkedActionN,
			string textureCM,
			string textureRes)
            : this()
        {
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
            CreateMe(500, 380, title, content, linkedActionY, true, string.Empty, linkedActionN, true, string.Empty, textureCM, textureRes);
        }

		public YNFormTextured(
			bool invokedByDeserializer,
			string title,
			IGuestContent content,
			string linkedActionY,
			bool yEnabled,
			string yTooltip,
			string linkedActionN,
			bool nEnabled,
			string nTooltip,
			string textureCM,
			string textureRes)
			: this()
		{
            this._sink_BtnActionClick = Guid.NewGuid().ToString();
            RegisterSinks();
			// Adding two margins to 800 makes the inner width exactly 800 once the outer margins
			// are subtracted. With margin 10, the dialog is 820 wide.
			CreateMe(800 + (2 * SysConfig.Gui.Common.ControlSpacing), 380, title, content, linkedActionY, yEnabled, yTooltip, linkedActionN, nEnabled, nTooltip, textureCM, textureRes);
		}

        private Button CreateButton(string title, string linkedAction,
            int left, int top, int width, int height)
        {
            Button result = ActionButton.Make(title, left, top, width, null, _sink_BtnActionClick);
            result.PlannedLinkedAction = linkedAction;
            result.Enabled = true;
            return result;
        }

        private void CreateMe(int dialogWidth, int dialogHeight, string title, IGuestContent content,
            string linkedActionY, bool yEnabled, string yTooltip, string linkedActionN, bool nEnabled, string nTooltip,
			string textureCM, string textureRes)
        {
            int buttonHeight = SysConfig.Gui.Button.StandardButtonHeight;

            int margin = SysConfig.Gui.Common.ControlSpacing;

            int dialogInnerWidth = dialogWidth - (2 * margin);

			// With an inner width of 800 and margin 10, each button is (800 - 10) / 2 = 395 wide.
			int buttonWidth = (dialogInnerWidth - margin) / 2;

			// The following position is relative to the dialog window
			int contentTop = margin;

			// The following is the height computed initially, prior to measuring it, and 
			// then trimmed accordingly to the content's real height 
			int contentHeight = dialogHeight - (3 * margin) - buttonHeight;

			// The content panel starts one margin past the flyer width, at x 310 with margin 10,
			// while the flyer itself is anchored at x equal to margin.
			ScrollablePanel scrollablePanel = new ScrollablePanel()
            {
                AnchorX = TEXTURE_WIDTH + margin,
                AnchorY = contentTop
            };
			// Width is the inner width minus the flyer width plus one margin, so with inner width
			// 800 and margin 10 it is 510.
			scrollablePanel.LockWidth(dialogInnerWidth - TEXTURE_WIDTH + margin);
            scrollablePanel.LockHeight(contentHeight);
            scrollablePanel.Init();

            SimpleControl simpleControl = new SimpleControl()
            {
                AnchorX = 2* margin,
                AnchorY = contentTop
            };
			// The measured content is narrowed by the flyer width as well as by the scrollbar and
			// three margins.
			simpleControl.LockWidth(dialogInnerWidth - (3 * margin) - scrollablePanel.ScrollbarSize - TEXTURE_WIDTH);
            simpleControl.UnlockHeight(SysConfig.Gui.Common.MIN_HEIGHT, Int32.MaxValue);
            simpleControl.Content = content;
            simpleControl.Init();
            simpleControl.Refresh();
            scrollablePanel.AddGuestControl(simpleControl);
            simpleControl.Refresh();

			// The original contentHeight is, at this point, a maximum. This statement changes it to the content's height, so the Dialog is always
			// tailored to its content.
            contentHeight = Math.Min(contentHeight, simpleControl.Height + (2 * margin));
			// Final dialog height from the trimmed content height. For example, content trimmed to
			// 220 with margin 10 and button height 40 gives 220 + 30 + 40 = 290.
			int dialogTotalHeight = contentHeight + 3 * margin + buttonHeight;

			// The panel is locked again at the trimmed height before the Dialog is built, so it
			// fits the shorter dialog.
			scrollablePanel.LockHeight(contentHeight);
			scrollablePanel.Refresh();
			simpleControl.Refresh();

            Dialog dialog = new Dialog(dialogWidth, dialogTotalHeight, title);
            dialog.Init();
            dialog.AddGuestControl(scrollablePanel);
            scrollablePanel.Refresh();

			// Buttons are added after the Dialog is built, at y contentHeight plus two margins.
			// Their enabled flags and tooltips are applied as in YNForm.
			Button yButton = CreateButton(SysConfig.Specialized.SystemDialogs.ButtonYesText, linkedActionY, margin, contentHeight + (2 * margin), buttonWidth, buttonHeight);
			yButton.Enabled = yEnabled;
			if (!string.IsNullOrEmpty(yTooltip))
			{
				yButton.Tooltip = FctText.ForTooltip(yTooltip);
			}
			dialog.AddGuestControl(yButton);

			Button nButton = CreateButton(SysConfig.Specialized.SystemDialogs.ButtonNoText, linkedActionN, buttonWidth + (2 * margin), contentHeight + (2 * margin), buttonWidth, buttonHeight);
			nButton.Enabled = nEnabled;
			if (!string.IsNullOrEmpty(nTooltip))
			{
				nButton.Tooltip = FctText.ForTooltip(nTooltip);
			}
			dialog.AddGuestControl(nButton);

            Dialog = dialog;
            this.Anchor(0, 0, EAnchorType.RELATIVE);
            this.LockHeight(1080);
            this.LockWidth(1920);
            this.Init();
            this.UpdateBeforeInput();
            AddControl(Dialog);
            Name = title + " Window";

			// Built after the form is set up so it can use the trimmed contentHeight. The local
			// dialog is the same object assigned to Dialog, so the flyer still ends up in the
			// dialog that is shown.
			SimpleControl textureFlyer = new SimpleControl()
			{
				AnchorX = margin,
				AnchorY = contentTop
			};
			textureFlyer.LockWidth(TEXTURE_WIDTH);
			textureFlyer.LockHeight(contentHeight);
			// Texture content comes from textureCM and textureRes and is sized to TEXTURE_WIDTH.
			// SIMPLE_TEXTURE sets the face drawing method for the flyer.
			textureFlyer.Content = FctTexture.ForFlyer(textureCM, textureRes, TEXTURE_WIDTH);
			textureFlyer.FaceDrawingMethod = EFaceDrawingMethod.SIMPLE_TEXTURE;
			textureFlyer.Init();
			textureFlyer.Refresh();
			dialog.AddGuestControl(textureFlyer);
		}

		/// <summary>
		/// Shared by both buttons. It closes the top window of the form's layer, then runs the
		/// clicked button's planned script through the active screen.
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
