using RalveTra;
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Helpers
{
    static class Constrains
    {
        public static void RegisterModules()
        {
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="contentId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="constraintLevel", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "constraint", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_constraint);
        }

        /// <summary>
        /// Both strings pass through unchecked, and constraintLevel is interpreted by
        /// SetConstraint, not here. No value is returned to the script.
        /// </summary>
        public static VariableValue Hnd_constraint(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Workbench.Content.Helpers.SetConstraint(parameters[0].CastToString(), parameters[1].CastToString());
            return null;
        }
    }
}
