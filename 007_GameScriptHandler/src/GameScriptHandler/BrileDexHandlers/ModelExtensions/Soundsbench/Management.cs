/*
 * Routes script commands in modules.soundsbench.management to the static Management methods of the
 * sound module. RegisterModules registers five commands: two take a single string parameter and
 * the other three take none. getName is the only handler that returns a value, a script string
 * from the module. The other handlers carry out their action and return null.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using BrileDexManager;
using System.Threading;
using GameScriptHandler.Modules.Soundsbench;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Soundsbench
{
    static class Management
    {
        /// <summary>
        /// Has to run before scripts can reach these handlers, since the handlers are only exposed
        /// through the solver entries created here.
        /// </summary>
        public static void RegisterModules()
        {
            List<DocumentedParameter> doc;

            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.soundsbench.management", new Documented
            {
                ElementName = "getName",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_getName);

            // The trailing comma after the only initializer is allowed in C# and does not add a
            // second parameter.
            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter () {  ElementName= "soundsbench", ElementType = "string", ElementDocumentation = "" },
            };
            // The activate and clear handlers read the string registered here from index 0.
            Solver.Instance.RegisterSolver("modules.soundsbench.management", new Documented
            {
                ElementName = "activate",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_activate);

            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.soundsbench.management", new Documented
            {
                ElementName = "clearActive",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_clearActive);

            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter () {  ElementName= "soundsbench", ElementType = "string", ElementDocumentation = "" },
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.management", new Documented
            {
                ElementName = "clear",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_clear);

            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.soundsbench.management", new Documented
            {
                ElementName = "clearAll",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_clearAll);
        }


        public static VariableValue Hnd_getName(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The name is fetched from the module on every call, not cached here, so the result
            // follows whatever the module reports at that moment.
            return VariableValue.FromString(global::GameScriptHandler.Modules.Soundsbench.Management.GetName());
        }
        public static VariableValue Hnd_activate(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Reads the bench name at index 0. An empty argument list throws
            // ArgumentOutOfRangeException from the indexer before Activate runs.
            global::GameScriptHandler.Modules.Soundsbench.Management.Activate(parameters[0].CastToString());
            return null;
        }
        public static VariableValue Hnd_clearActive(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            global::GameScriptHandler.Modules.Soundsbench.Management.ClearActive();
            return null;
        }
        public static VariableValue Hnd_clear(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Like activate, this reads a single string at index 0 and passes it on unchanged.
            global::GameScriptHandler.Modules.Soundsbench.Management.Clear(parameters[0].CastToString());
            return null;
        }
        public static VariableValue Hnd_clearAll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            global::GameScriptHandler.Modules.Soundsbench.Management.ClearAll();
            return null;
        }


    }
}
