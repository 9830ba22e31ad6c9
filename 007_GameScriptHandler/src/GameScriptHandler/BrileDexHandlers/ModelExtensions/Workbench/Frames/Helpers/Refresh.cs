/*
 * Registers "refresh", which takes one frame id and passes it straight to FrameHelpers.Refresh;
 * the script receives null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Refresh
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
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "refresh",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_refresh);
        }

        public static VariableValue Hnd_refresh(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            // The id is converted inline and is the only argument read.
            FrameHelpers.Refresh(parameters[0].CastToString());
            return null;
        }
    }
}
