/*
 * Registers two "modules.ui" commands for a timing control on a layer of the active screen.
 * "metronome" creates the control and returns its Id, and "metronomeInterval" changes the
 * Milliseconds of an existing control found by that Id. The create call has to come first, because
 * the interval handler does nothing when the layer lacks the Id.
 */
using RalveTra;
using System.Collections.Generic;
using System.Threading;
using BrileDexManager;
using GuiCommons.Types;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiControls.Controls;
using GuiControls;
using GameControls.Controls.CommonGui;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls
{
	public static class Metronome
	{
		public static void RegisterModules()
		{

			// The order matches the indices Hnd_metronomeInterval reads: controlId 0, interval 1,
			// layerName 2.
			List<DocumentedParameter> doc03 = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "controlId",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "interval",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};
			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "metronomeInterval", ElementDocumentation = ""},
				doc03.ToArray() , Hnd_metronomeInterval);

			List<DocumentedParameter> doc = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "milliseconds",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "linkedAction",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "metronome", ElementDocumentation = ""}, doc.ToArray() , Hnd_metronome);

		}
			/// <summary>
			/// Returns null instead of a value. An Id that is not on the layer is ignored silently,
			/// while a component of another type makes the cast throw.
			/// </summary>
			public static VariableValue Hnd_metronomeInterval(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{
				var Xidentifier = parameters[0].CastToString();
				var interval = parameters[1].CastToInt();
				var XlayerName = parameters[2].CastToString();

				var l = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName);
				if(l.HasComponent(Xidentifier))
				{
					((GameControls.Controls.CommonGui.Metronome)l.GetComponent(Xidentifier)).Milliseconds =interval;
				}
				return null;
			}

			/// <summary>
			/// Reads milliseconds at 0, linkedAction at 1 and layerName at 2. LinkedAction and
			/// Milliseconds are set before the control joins the layer and is refreshed.
			/// </summary>
			public static VariableValue Hnd_metronome(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{
				var intervalMilliseconds = parameters[0].CastToInt();
				var XlinkedAction = parameters[1].CastToString();
				var XlayerName = parameters[2].CastToString();

				GameControls.Controls.CommonGui.Metronome m = new GameControls.Controls.CommonGui.Metronome();
				m.LinkedAction = XlinkedAction;
				m.Milliseconds = intervalMilliseconds;
				ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName).AddComponent(m.Id, m);

				m.Refresh();
				// This Id string is the value metronomeInterval expects as controlId, together
				// with the same layerName.
				VariableValue val = new VariableValue(new ValueTypeDef("string"));
				val.SetValue(m.Id);
				return val;

			}
	}
}
