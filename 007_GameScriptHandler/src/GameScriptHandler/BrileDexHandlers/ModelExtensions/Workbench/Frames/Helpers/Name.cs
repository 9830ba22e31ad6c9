/*
 * Registers "setName", which sets the Name of a frame on the active workbench, looked up by id;
 * the script always receives null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using GameData;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
    public static class Name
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
                    ElementName = "name",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "setName",
                ElementDocumentation = ""
            }, parameters.ToArray(), Hnd_setName);
        }

        public static VariableValue Hnd_setName(string method, List<VariableValue> parameters,
            CancellationToken ct, string threadId)
        {
            string id = parameters[0].CastToString();
            string name = parameters[1].CastToString();

            var allData = Singleton.Instance.GameData;
            var frame = allData.WorkbenchManager.ActiveBench.FrameBench.Get(id);
            // When Get returns null for the id, the call ends quietly without changing anything.
            if (frame == null)
                return null;

            // The name is assigned exactly as given, with no refresh triggered here.
            frame.Name = name;
            return null;
        }
    }
}
