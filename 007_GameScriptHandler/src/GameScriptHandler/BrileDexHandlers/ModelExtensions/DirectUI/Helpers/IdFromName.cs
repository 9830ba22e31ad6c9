/*
 * Registers the idFromName keyword, which looks a control up by name on a layer of the active
 * screen. It returns that control's Id as a string, or an empty string when no control matches.
 */
using RalveTra;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Helpers {

	/// <summary>
	///  IdFromName-related scripted KeyWords
	/// </summary>
	public static class IdFromName {

		#region MAIN METHODS
			/// <summary>
			///  Call in order to add the KeyWords to the EventHandler
			/// </summary>
			public static void RegisterModules() {
				//----
				System.Collections.Generic.List<RalveTra.DocumentedParameter> docParamInfo;
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "controlId", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				// Although the first parameter is listed as controlId, the handler passes it to
				// GetComponentByName as a control name.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "idFromName", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_idFromName
				);
				//----
			}
		#endregion MAIN METHODS

		#region KEYWORDS HANLDERS
			/// <summary>
			/// Every control built by the Region and Zone keywords is given the name
			/// "experimental!", so that name alone does not tell those controls apart.
			/// </summary>
			public static RalveTra.VariableValue Hnd_idFromName(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string controlNames;
				string layerName;
				string idControlId;
				GuiCommons.Types.IGuiControl ctrl;
				RalveTra.VariableValue result;
				//----
				controlNames = parameters[0].CastToString();
				layerName = parameters[1].CastToString();
				//----
				ctrl = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).GetComponentByName(controlNames);
				//----
				if (ctrl == null) {
					// No match yields an empty string rather than null, so the script always gets
					// a "string" value; it can test for "" before using the result as an id.
					idControlId = "";
				} else {
					idControlId = ctrl.Id;
				}
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				result.SetValue(idControlId);
				return result;
				//----
			}
		#endregion KEYWORDS HANLDERS
	}
}
