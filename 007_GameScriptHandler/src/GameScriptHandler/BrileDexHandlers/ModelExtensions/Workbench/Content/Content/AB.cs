using RalveTra;
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Content
{
    /// <summary>
    /// Contents made of two contents (A and B): left-right, top-bottom and one over the other.
    /// </summary>
    static class AB
    {
        /// <summary>
        /// Registers the A/B layout constructors, together with fn, abSetA and abSetB, under
        /// modules.workbench.content.
        /// </summary>
        public static void RegisterModules()
        {
            // Each size form takes one value. Its declared type must match the cast in its
            // handler: "int" goes with CastToInt, and "float" goes with CastToFloat.
            Register("lr", "int", "leftWidth", Hnd_lr);
            Register("lrReverse", "int", "rightWidth", Hnd_lrReverse);
            Register("lrPercent", "float", "leftPercent", Hnd_lrPercent);
            Register("tb", "int", "topHeight", Hnd_tb);
            Register("tbReverse", "int", "bottomHeight", Hnd_tbReverse);
            Register("tbPercent", "float", "topPercent", Hnd_tbPercent);
            // fn takes no arguments, so an empty array is registered rather than null.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "fn", ElementDocumentation = "" },
                new DocumentedParameter[0], Hnd_fn);
            // This list is shared by abSetA and abSetB. ToArray gives each registration its own
            // array.
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="abId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="contentId", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "abSetA", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_abSetA);
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "abSetB", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_abSetB);
        }

        /// <summary>
        /// Registers a one-argument solver. The name becomes the script method name, and parameter
        /// becomes its only argument.
        /// </summary>
        private static void Register(string name, string type, string parameter, System.Func<string, List<VariableValue>, System.Threading.CancellationToken, string, VariableValue> handler)
        {
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName = parameter, ElementType = type, ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = name, ElementDocumentation = "" },
                methodParameters.ToArray(), handler);
        }

        /// <summary>
        /// The id of the created content is returned as a string, so a script can pass it on to
        /// abSetA, abSetB, constraint or destroy.
        /// </summary>
        public static VariableValue Hnd_lr(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateLR(parameters[0].CastToInt()));
        }

        public static VariableValue Hnd_lrReverse(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateLRReverse(parameters[0].CastToInt()));
        }

        public static VariableValue Hnd_lrPercent(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateLRPercent(parameters[0].CastToFloat()));
        }

        public static VariableValue Hnd_tb(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateTB(parameters[0].CastToInt()));
        }

        public static VariableValue Hnd_tbReverse(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateTBReverse(parameters[0].CastToInt()));
        }

        public static VariableValue Hnd_tbPercent(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateTBPercent(parameters[0].CastToFloat()));
        }

        /// <summary>
        /// This form has no size argument, so parameters is not read.
        /// </summary>
        public static VariableValue Hnd_fn(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Content.AB.CreateFN());
        }

        /// <summary>
        /// abId names the A/B content and contentId the content placed in slot A. No value is
        /// returned to the script.
        /// </summary>
        public static VariableValue Hnd_abSetA(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetA(parameters[0].CastToString(), parameters[1].CastToString());
            return null;
        }

        /// <summary>
        /// Same as abSetA, but fills slot B.
        /// </summary>
        public static VariableValue Hnd_abSetB(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(parameters[0].CastToString(), parameters[1].CastToString());
            return null;
        }
    }
}
