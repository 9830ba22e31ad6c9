using RalveTra;
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Helpers
{
    static class Destroy
    {
        public static void RegisterModules()
        {
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="contentId", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "destroy", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_destroy);
        }

        /// <summary>
        /// contentId is passed through unchanged. No value is returned, so a script cannot tell
        /// from the result whether anything was destroyed.
        /// </summary>
        public static VariableValue Hnd_destroy(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Workbench.Content.Helpers.Destroy(parameters[0].CastToString());
            return null;
        }
    }
}
