/*
 * Registers "tooltip", which passes a frame id and a tooltip id to FrameHelpers.Tooltip and
 * returns nothing to the script.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Tooltip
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
                    ElementName = "tooltipId",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "tooltip",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_tooltip);
        }

        public static VariableValue Hnd_tooltip(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            // The second argument is a tooltip id held in a variable named tooltip. It is passed
            // through as a plain string.
            string tooltip = parameters[1].CastToString();

            // Resolving the frame and tooltip ids happens inside FrameHelpers.Tooltip.
            FrameHelpers.Tooltip(frameId, tooltip);

            return null;
        }
    }
}
