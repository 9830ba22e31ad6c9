/*
 * Registers the script method forwardSignalCustom under modules.csforwarder, the same solver name
 * that CSForwarder uses for forwardSignal. There are seven signatures: a string signalId followed
 * by zero to six flags of type any. All seven point at this class's Hnd_forwardSignalCustom. It
 * converts the id and every flag to a string, puts them into a list of SimpleValue in argument
 * order, and passes the list to GameScriptHandler.Modules.CSForwarder.ForwardSignalCustom. The
 * handler returns null, so the call gives the script no value.
 */
using System.Collections.Generic;
using System.Linq;

using GuiCommons.LinkableAction;

using BrileDex;
using RalveTra;

using GameScriptHandler.Modules;

#pragma warning disable S101 // Types should be named in PascalCase

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons {
    /// <summary>
    /// Holds no state besides the solver name. Each call builds its own list, so concurrent script
    /// calls share nothing here.
    /// </summary>
    internal static class CSForwarderCustom {
        /// <summary>
        /// Same string as in CSForwarder, so both forwarding methods end up under one module name.
        /// </summary>
        private const string SOLVER_NAME = "modules.csforwarder";

        #region register

        /// <summary>
        /// Register all the modules in the BrileDex engine
        /// </summary>
        public static void RegisterModules() {
            // One-argument form with only the string signalId. Each following block adds one more
            // flag.
            var parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""}
            };
            // The handler passed here is this class's Hnd_forwardSignalCustom, not the same-named
            // method in CSForwarder.
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag", ElementType = "any", ElementDocumentation = ""}
            };
            // Two-argument form: signalId plus one flag.
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag2", ElementType = "any", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag2", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag3", ElementType = "any", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag2", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag3", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag4", ElementType = "any", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag2", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag3", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag4", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag5", ElementType = "any", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "signalId", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag2", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag3", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag4", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag5", ElementType = "any", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "flag6", ElementType = "any", ElementDocumentation = ""}
            };
            // Seven-argument form, the longest registered. A longer call would need another block;
            // the handler itself already loops over any argument count.
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "forwardSignalCustom", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forwardSignalCustom);
        }

        #endregion

        #region methods

        /// <summary>
        /// Handles the call of the method "forwardSignalCustom"
        /// </summary>
        public static VariableValue Hnd_forwardSignalCustom(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            // The id stays text through CastToString. For example, forwardSignalCustom("alarm", 3)
            // produces a two-item list: "alarm", then the string form of 3.
            var signalId = parameters[0].CastToString();
            // The list keeps argument order: index 0 is the id, and later indexes are the flags in
            // the order the script wrote them.
            var forwarderEvents = new List<SimpleValue>();
            var value = new SimpleValue(signalId);
            forwarderEvents.Add(value);
            // Starts after the id and runs to parameters.Count, so the same code covers every
            // registered arity.
            for (int x = 1; x < parameters.Count; x++) {
                // Flags declared as any are all converted to strings here, whatever their script
                // type.
                value = new SimpleValue(parameters[x].CastToString());
                forwarderEvents.Add(value);
            }
            // Delivers the list to the module class without inspecting the id or the flags.
            GameScriptHandler.Modules.CSForwarder.ForwardSignalCustom(forwarderEvents);
            // Null return: the script call yields no value.
            return null;
        }

        #endregion
    }
}
