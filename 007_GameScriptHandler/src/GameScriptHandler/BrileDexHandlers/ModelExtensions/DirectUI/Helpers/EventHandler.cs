/*
 * Registers the eventHandler keyword, which attaches a script callback name to one of six mouse
 * events of a control on a layer of the active screen. The handler looks the control up by id in
 * the named layer. Only if the control is present and implements IMouseEventSource does it store
 * the callback string in the property matching the event name. Every path that does not throw
 * returns null.
 */
using RalveTra;
using GuiCommons.Exceptions;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Helpers {

	/// <summary>
	///  EventHandler-related scripted KeyWords
	/// </summary>
	public static class EventHandler {

		#region MAIN METHODS
			/// <summary>
			///  Call in order to add the KeyWords to the EventHandler
			/// </summary>
			public static void RegisterModules() {
				//----
				System.Collections.Generic.List<RalveTra.DocumentedParameter> docParamInfo;
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "eventName", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "callback", ElementType = "string", ElementDocumentation = "" }
				};
				// Arguments are read positionally in this order: the first is matched as a
				// component id, then layerName, eventName and callback.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "eventHandler", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_eventHandler
				);
				//----
			}
		#endregion MAIN METHODS

		#region KEYWORDS HANLDERS
			/// <summary>
			/// A missing control, or one that is not an IMouseEventSource, is skipped without
			/// error. An unknown eventName throws only when the control was found and supports
			/// mouse events. For example, eventName "Click" with an id absent from the layer simply
			/// returns null.
			/// </summary>
			public static RalveTra.VariableValue Hnd_eventHandler(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string controlId;
				string layerName;
				string eventName;
				string callback;
				GuiCommons.Types.IGameScreen gameScreen;
				//----
				controlId = parameters[0].CastToString();
				layerName = parameters[1].CastToString();
				eventName = parameters[2].CastToString();
				callback = parameters[3].CastToString();
				//----
				gameScreen = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen;
				//----
				if (gameScreen.GetLayerByCode(layerName).HasComponent(controlId)) {
					// The layer is looked up again rather than reused from the HasComponent check;
					// the pattern match binds ms only when the component implements
					// IMouseEventSource.
					if (gameScreen.GetLayerByCode(layerName).GetComponent(controlId) is GuiCommons.Types.IMouseEventSource ms) {
						// Event names are compared as exact, case-sensitive strings; each case
						// assigns the callback string to a single property.
						switch (eventName) {
							case "MouseOver":
								ms.ScriptOnMouseOverControl = callback;
								break;
							case "MouseOut":
								ms.ScriptOnMouseOut = callback;
								break;
							case "MouseOverChild":
								ms.ScriptOnMouseOverChild = callback;
								break;
							case "MouseGetsOver":
								ms.ScriptOnMouseGetsOverControl = callback;
								break;
							case "MouseGetsOut":
								ms.ScriptOnMouseGetsOut = callback;
								break;
							case "MouseGetsOverChild":
								ms.ScriptOnMouseGetsOverChild = callback;
								break;
							default:
								// Reached only for a name other than the six listed, and the
								// exception message includes that name.
								throw new UnexpectedConditionException("Unknown event name: \"" + eventName + "\"");
						}
					}
				}
				//----
				return null;
				//----
			}
		#endregion KEYWORDS HANLDERS
	}
}
