/*
 * Exposes three layer operations to scripts under "modules.ui": clearing the components of one
 * named layer, clearing the components of all layers, and refreshing the cursor and tooltip layer.
 * Each handler forwards to the matching static method of ScreensAndLayers and returns null. Only
 * clearLayer reads an argument.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using BrileDexManager;
using GameScriptHandler.Modules;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI
{
	public static class Layers
	{
		public static void RegisterModules()
		{
			List<DocumentedParameter> pList = new List<DocumentedParameter>() {
				new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
		};
			Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "clearLayer", ElementDocumentation = "" }, pList.ToArray(), Hnd_clearLayer);

			// An empty list registers a function that takes no arguments, and its handler never
			// reads parameters.
			pList = new List<DocumentedParameter>() {
		};
			Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "clearAllLayers", ElementDocumentation = "" }, pList.ToArray(), Hnd_clearAllLayers);

			pList = new List<DocumentedParameter>() {
		};
			Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "refreshCursorAndTooltipLayer", ElementDocumentation = "" }, pList.ToArray(), Hnd_refreshCursorAndTooltipLayer);
		}

		public static VariableValue Hnd_clearLayer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
		{
			// The layer name is the only argument, read from index 0 as a string.
			ScreensAndLayers.ClearLayerComponents(parameters[0].CastToString());
			return null;
		}

		public static VariableValue Hnd_clearAllLayers(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
		{
			ScreensAndLayers.ClearComponentsAllLayers();
			return null;
		}

		public static VariableValue Hnd_refreshCursorAndTooltipLayer(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
		{
			ScreensAndLayers.RefreshCursorAndTooltipLayer();
			return null;
		}
	}
}
