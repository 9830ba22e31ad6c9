/*
 * Registers "offset", which reads a frame id and two integers and hands them to
 * FrameHelpers.Offset; the call produces no script value.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Offset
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
                    ElementName = "x",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter
                {
                    ElementName = "y",
                    ElementType = "int",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "offset",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_offset);
        }

        public static VariableValue Hnd_offset(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            // x and y come from positions 1 and 2, matching the registered order frameId, x, y.
            // Both are converted with CastToInt.
            int x = parameters[1].CastToInt();
            int y = parameters[2].CastToInt();

            // What the two values do to the frame, and what happens for an unknown id, is decided
            // inside FrameHelpers.Offset.
            FrameHelpers.Offset(id, x, y);

            return null;
        }
    }
}
