/*
 * Registers "linkedAction", which forwards a frame id and a linked-action string unchanged to
 * FrameHelpers.SetLinkedAction and returns nothing to the script.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class LinkedAction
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
                    ElementName = "linkedAction",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "linkedAction",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_linkedAction);
        }

        public static VariableValue Hnd_linkedAction(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            // Arguments are read by position in the order they were registered: frameId first,
            // then linkedAction.
            string id = parameters[0].CastToString();
            string linkedAction = parameters[1].CastToString();

            // Lookup of the frame and handling of an unknown id both happen inside
            // SetLinkedAction.
            FrameHelpers.SetLinkedAction(id, linkedAction);
            return null;
        }
    }
}
