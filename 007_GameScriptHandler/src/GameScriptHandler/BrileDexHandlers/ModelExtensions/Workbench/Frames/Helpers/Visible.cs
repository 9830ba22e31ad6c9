/*
 * Registers "visible", which reads a frame id and a boolean and passes them to
 * FrameHelpers.Visisble; the script gets null back.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Visible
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
                    ElementName = "visible",
                    ElementType = "bool",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "visible",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_visible);
        }

        public static VariableValue Hnd_visible(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            // CastToBool converts the second argument, and whatever it yields is what
            // FrameHelpers.Visisble receives.
            bool visisble = parameters[1].CastToBool();

            // Looking up the frame, and handling an unknown id, happens inside
            // FrameHelpers.Visisble.
            FrameHelpers.Visisble(id, visisble);
            return null;
        }
    }
}
