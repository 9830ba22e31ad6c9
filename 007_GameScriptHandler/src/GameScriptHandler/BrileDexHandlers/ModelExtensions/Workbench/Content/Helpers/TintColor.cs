using RalveTra;
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Helpers
{
    static class TintColor
    {
        public static void RegisterModules()
        {
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="contentId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tintColor", ElementType = "string", ElementDocumentation = "" }
                };
            // Registers "tint" under "modules.workbench.content". The parameter order here must
            // match the indexes Hnd_tint reads.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "tint", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_tint);
        }

        /// <summary>
        /// Reads contentId at index 0 and tintColor at index 1 as strings. It returns null, so the
        /// script call yields no value.
        /// </summary>
        public static VariableValue Hnd_tint(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(parameters[0].CastToString(), parameters[1].CastToString());
            return null;
        }
    }
}
