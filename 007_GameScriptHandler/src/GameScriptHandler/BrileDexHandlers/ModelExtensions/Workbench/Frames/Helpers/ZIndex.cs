/*
 * Registers "zIndex", which reads a frame id and an integer and passes them to
 * FrameHelpers.SetZIndex; no value goes back to the script.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class ZIndex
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
                    ElementName = "zIndex",
                    ElementType = "int",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "zIndex",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_zIndex);
        }

        public static VariableValue Hnd_zIndex(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            // Position 1 holds the zIndex, converted with CastToInt.
            int zIndex = parameters[1].CastToInt();
            // Applying the value, and handling an unknown frame id, happens inside
            // FrameHelpers.SetZIndex.
            FrameHelpers.SetZIndex(id, zIndex);
            return null;
        }
    }
}
