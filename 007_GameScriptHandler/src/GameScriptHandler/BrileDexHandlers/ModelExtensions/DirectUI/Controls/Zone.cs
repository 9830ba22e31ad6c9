/*
 * Registers the zone and zoneDebug keywords in the "modules.ui" group. Both take linkedAction, X,
 * Y, width, height and layerName, which the handlers read at fixed indices 0 to 5. Each handler
 * creates an enabled Button with that linked action, anchors and sizes it, and gives it default
 * borders and zero paddings. It then adds the Button to the named layer of the active screen,
 * refreshes it and returns its Id as a string. The two handlers differ only in FrameDrawingMethod:
 * DrawFrame for zone, DrawBoth for zoneDebug.
 */
using RalveTra;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls {

	/// <summary>
	///  Zone-related scripted KeyWords
	/// </summary>
	public static class Zone {

		#region MAIN METHODS
			/// <summary>
			///  Call in order to add the KeyWords to the EventHandler
			/// </summary>
			public static void RegisterModules() {
				// Each RegisterSolver call receives an array copy made by ToArray, so assigning a
				// new list to this variable afterwards leaves the earlier registration unchanged.
				System.Collections.Generic.List<RalveTra.DocumentedParameter> docParamInfo;
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				// zone and zoneDebug have identical parameter lists; a script switches between
				// them by keyword name alone.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "zone", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_zone
				);
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "zoneDebug", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_zoneDebug
				);
			}
		#endregion MAIN METHODS

		#region KEYWORDS HANLDERS
			
			/// <summary>
			/// Handler for zone: no Content or Polygon is set, so the Button is defined only by
			/// anchor, size and linked action. At least six arguments are required, since fewer
			/// makes an index read throw; any beyond index 5 are not read.
			/// </summary>
			public static RalveTra.VariableValue Hnd_zone(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string linkedAction;
				int x;
				int y;
				int iWidthOrPerc;
				int iHeightOrPerc;
				GuiControls.Controls.Button ctrl;
				string strLayerName;
				RalveTra.VariableValue result;
				//----
				linkedAction = parameters[0].CastToString();
				x = parameters[1].CastToInt();
				y = parameters[2].CastToInt();
				iWidthOrPerc = parameters[3].CastToInt();
				iHeightOrPerc = parameters[4].CastToInt();
				strLayerName = parameters[5].CastToString();
				//----
				ctrl = new GuiControls.Controls.Button();
				ctrl.Anchor(x, y);
				BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ctrl, iWidthOrPerc, iHeightOrPerc);
				ctrl.LinkedAction = linkedAction;
				// Enabled is set explicitly to true on every Button these handlers create.
				ctrl.Enabled = true;
				ctrl.Name = "experimental!";
				ctrl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.AlphaChannelMinimum;
				ctrl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DrawFrame;
				// Default borders here, whereas the Region handlers call SetZeroBorders.
				BrileDexHandlers.Helpers.Control.SetDefaultBorders(ctrl);
				BrileDexHandlers.Helpers.Control.SetZeroPaddings(ctrl);
				//----
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(strLayerName).AddComponent(ctrl.Id, ctrl);
				ctrl.Refresh();
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				result.SetValue(ctrl.Id);
				return result;
				//----
			}
			/// <summary>
			/// Handler for zoneDebug: same steps and argument indices as Hnd_zone; only the frame
			/// drawing method differs.
			/// </summary>
			public static RalveTra.VariableValue Hnd_zoneDebug(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string linkedAction;
				int x;
				int y;
				int iWidthOrPerc;
				int iHeightOrPerc;
				GuiControls.Controls.Button ctrl;
				string strLayerName;
				RalveTra.VariableValue result;
				//----
				linkedAction = parameters[0].CastToString();
				x = parameters[1].CastToInt();
				y = parameters[2].CastToInt();
				iWidthOrPerc = parameters[3].CastToInt();
				iHeightOrPerc = parameters[4].CastToInt();
				strLayerName = parameters[5].CastToString();
				//----
				ctrl = new GuiControls.Controls.Button();
				ctrl.Anchor(x, y);
				BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ctrl, iWidthOrPerc, iHeightOrPerc);
				ctrl.LinkedAction = linkedAction;
				ctrl.Enabled = true;
				ctrl.Name = "experimental!";
				ctrl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.AlphaChannelMinimum;
				// DrawBoth is the only setting that distinguishes this handler from Hnd_zone.
				ctrl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DrawBoth;
				BrileDexHandlers.Helpers.Control.SetDefaultBorders(ctrl);
				BrileDexHandlers.Helpers.Control.SetZeroPaddings(ctrl);
				//----
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(strLayerName).AddComponent(ctrl.Id, ctrl);
				ctrl.Refresh();
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				// The Id returned here is what exists, remove and eventHandler take as controlId
				// with the same layerName.
				result.SetValue(ctrl.Id);
				return result;
				//----
			}
		#endregion KEYWORDS HANLDERS
	}
}
