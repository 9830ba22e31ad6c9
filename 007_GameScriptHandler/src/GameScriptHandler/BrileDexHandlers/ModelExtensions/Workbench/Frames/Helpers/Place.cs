/*
 * Registers "place", which passes a frame id and a layer name to FrameHelpers.Place and returns
 * nothing to the script.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using FrameHelpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Place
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
                    ElementName = "layerNaame",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "place",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_place);
        }

        public static VariableValue Hnd_place(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            // The second argument, registered as "layerNaame", is read as a string and passed on
            // unchanged.
            string layerNaame = parameters[1].CastToString();

            // Finding the frame and the layer, and any failure to find either, is handled inside
            // FrameHelpers.Place.
            FrameHelpers.Place(frameId, layerNaame);
            return null;
        }
    }
}
