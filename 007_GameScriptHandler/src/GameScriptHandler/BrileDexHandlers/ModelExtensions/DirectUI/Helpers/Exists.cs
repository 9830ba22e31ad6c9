/*
 * Registers the exists keyword, which reports whether a control id is present on a named layer of
 * the active screen. It returns the result of HasComponent as a bool script value. It is meant to
 * check the Id strings returned by the control-building keywords before a script uses them.
 */
using RalveTra;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Helpers {

	/// <summary>
	///  Exists-related scripted KeyWords
	/// </summary>
	public static class Exists {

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
				// exists takes the control id first and the layer name second.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "exists", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_exists
				);
				//----
			}
		#endregion MAIN METHODS

		#region KEYWORDS HANLDERS
			public static RalveTra.VariableValue Hnd_exists(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string controlId;
				string layerName;
				bool found;
				RalveTra.VariableValue result;
				//----
				controlId = parameters[0].CastToString();
				layerName = parameters[1].CastToString();
				//----
				found = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).HasComponent(controlId);
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("bool"));
				// The result is typed "bool", unlike the "string" results of the control-building
				// handlers.
				result.SetValue(found);
				return result;
				//----
			}
		#endregion KEYWORDS HANLDERS
	}
}
