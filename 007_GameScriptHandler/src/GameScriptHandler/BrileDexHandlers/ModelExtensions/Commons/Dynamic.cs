/*
 * Gives scripts a named string store under modules.dyn, kept in
 * GameData.Singleton.Instance.GameData.StringValues. set writes a value under a name, and get
 * reads it back. Because the dictionary lives in the shared game data, a value set in one script
 * call is visible to later calls.
 */
using System.Collections.Generic;
using System.Linq;

using GuiCommons.LinkableAction;

using BrileDex;
using RalveTra;

using GameScriptHandler.Modules;

#pragma warning disable S101 // Types should be named in PascalCase
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable IDE1006 // Name convention, for $ modules disable the warning

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons {
    internal static class Dynamic {
        private const string SOLVER_NAME = "modules.dyn";

        #region register

        /// <summary>
        /// Register all the modules in the BrileDex engine
        /// </summary>
        public static void RegisterModules() {
            // set takes a string name and a value of any type; get, registered below, takes only
            // the name.
            var parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "name", ElementType = "string", ElementDocumentation = ""},
                new DocumentedParameter(){ElementName = "value", ElementType = "any", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "set", ElementDocumentation = "" }, parameters.ToArray(), Hnd_set);
            parameters = new List<DocumentedParameter>() {
                new DocumentedParameter(){ElementName = "name", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver(SOLVER_NAME, new Documented() { ElementName = "get", ElementDocumentation = "" }, parameters.ToArray(), Hnd_get);
        }

        #endregion

        #region methods

        /// <summary>
        /// Handles the call of the method "set"
        /// </summary>
        public static VariableValue Hnd_set(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            // Both the name and the value are taken as strings, so a number stored here comes back
            // from get as text.
            var name = parameters[0].CastToString();
            var value = parameters[1].CastToString();
            var data = GameData.Singleton.Instance.GameData;
            // Overwrites an existing entry and adds a new one otherwise. Repeated set calls with
            // the same name keep only the last value.
            if (data.StringValues.ContainsKey(name)) {
                data.StringValues[name] = value;
            } else {
                data.StringValues.Add(name, value);
            }
            // Returns the value just stored, as a string.
            return new VariableValue(new RalveTra.CCTypes.CCString(new ValueTypeDef("string")) { StringValue = value });

        }

        /// <summary>
        /// Handles the call of the method "get"
        /// </summary>
        public static VariableValue Hnd_get(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
            var name = parameters[0].CastToString();
            var data = GameData.Singleton.Instance.GameData;
            var result = new RalveTra.CCTypes.CCString(new ValueTypeDef("string"));
            // A missing name gives an empty string rather than an error, so an unset name and one
            // set to "" look the same to the script.
            if (data.StringValues.ContainsKey(name)) {
                var aux = data.StringValues[name];
                result.StringValue = aux;
            } else {
                result.StringValue = string.Empty;
            }
            return new VariableValue(result);
        }

        #endregion
    }
}
