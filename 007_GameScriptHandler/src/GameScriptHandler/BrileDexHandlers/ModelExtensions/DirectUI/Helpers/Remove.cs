/*
 * Registers the remove keyword, which takes a control id and a layer name. It passes both to
 * Modules.DirectUI.Helpers.Remove and returns null to the script.
 */
using RalveTra;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Helpers {

	/// <summary>
	///  Remove-related scripted KeyWords
	/// </summary>
	public static class Remove {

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
				// The id is normally one returned by a control-building keyword that placed the
				// control on the same layer.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "remove", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_remove
				);
				//----
			}
		#endregion MAIN METHODS

		#region KEYWORDS HANLDERS
			public static RalveTra.VariableValue Hnd_remove(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string controlId;
				string layerName;
				//----
				controlId = parameters[0].CastToString();
				// Both arguments are passed on unchanged to the removal helper, in id-then-layer
				// order.
				layerName = parameters[1].CastToString();
				//----
				Modules.DirectUI.Helpers.Remove(controlId, layerName);
				//----
				return null;
				//----
			}
		#endregion KEYWORDS HANLDERS
	}
}
