/*
 * Registers "eventHandler", which stores a script callback name on a frame of the active workbench
 * for one of six mouse events. The frame is looked up by id and is used only if it implements
 * IMouseEventSource. Each event name maps to its own property, so callbacks for different events
 * coexist on one frame.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using GuiCommons.Exceptions;
using GuiCommons.Types;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class EventHandler
    {
        public static void RegisterModules()
        {
            var parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter
                {
                    ElementName = "frameId",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "eventName",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "callback",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "eventHandler",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_eventHandler);
        }

        public static VariableValue Hnd_eventHandler(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            string eventName = parameters[1].CastToString();
            string callback = parameters[2].CastToString();

            var allData = GameData.Singleton.Instance.GameData;
            // The as-cast yields null in two cases: when no frame has this id, and when the frame
            // is not a mouse event source. Either way the call returns null without error.
            var frame = allData.WorkbenchManager.ActiveBench.FrameBench.Get(id) as IMouseEventSource;

            if (frame != null)
            {
                // Event names are matched exactly and case-sensitively. A second call with the
                // same event name overwrites the callback stored by the first.
                switch (eventName)
                {
                    case "MouseOver":
                        frame.ScriptOnMouseOverControl = callback;
                        break;
                    case "MouseOut":
                        frame.ScriptOnMouseOut = callback;
                        break;
                    case "MouseOverChild":
                        frame.ScriptOnMouseOverChild = callback;
                        break;
                    case "MouseGetsOver":
                        frame.ScriptOnMouseGetsOverControl = callback;
                        break;
                    case "MouseGetsOut":
                        frame.ScriptOnMouseGetsOut = callback;
                        break;
                    case "MouseGetsOverChild":
                        frame.ScriptOnMouseGetsOverChild = callback;
                        break;
                    // Any other name, such as "mouseover" or "Click", throws. This happens only
                    // when a matching mouse event source was found; otherwise the name is never
                    // checked.
                    default:
                        throw new UnexpectedConditionException($"Unknown event name: \"{eventName}\"");
                }
            }

            return null;
        }
    }
}
