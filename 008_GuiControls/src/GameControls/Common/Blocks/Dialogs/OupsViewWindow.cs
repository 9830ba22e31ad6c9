/*
 * Builds a modal dialog whose background is a black frame with transparency set to 1.0, hosting an
 * OupsControl wired to the given click and tooltip sinks and linked action. The control uses the
 * active screen's cursor-and-tooltip layer. Width and height size the background, and the dialog's
 * own click sink is set to the same sink as the control.
 */
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using GuiCommons.Types.GUI.Enums;
using GuiControls.Controls;
using GuiControls.SpriteStructures;

namespace GameControls.Common.Blocks.Dialogs {
	public static class OupsViewWindow {
		public static ModalDialog Create(IGameScreen screen, string sink_Click, string sink_TooltipAvailable, string linkedAction, int width, int height) {
			FakeDialog b = new FakeDialog(width, height) {
				FaceBuiltInColor = SysConfig.Gui.Common.ColorBlack,
				Transparency = 1.0f
			};
			var result = new GuiControls.Controls.ModalDialog(b) {
				Name = "Event View - modal background"
			};

			GameControls.Controls.CommonGui.OupsControl oupsControl = new GameControls.Controls.CommonGui.OupsControl(
				sink_Click,
				sink_TooltipAvailable,
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetCursorAndTooltipLayer());
			oupsControl.LinkedAction = linkedAction;
			oupsControl.Init();
			b.Border = new Sides(0);
			b.Refresh();
			b.AddGuestControl(oupsControl);
			b.Refresh();

			result.Sink_Click_Trg = sink_Click;

			return result;
		}
	}
}
