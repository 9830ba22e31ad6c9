/*
 * Makes the workbench frame timer operations callable by scripts under the
 * "modules.workbench.frames" namespace. RegisterModules registers four entries, and each pairs a
 * name and an ordered parameter list with one handler. Each handler reads the script arguments by
 * position in that declared order and passes them to the matching static method of the
 * module-level Chronos class. Only the creation entry returns a value, the new frame id as a
 * string. The clear, cancel and add handlers return null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class Chronos
    {
        /// <summary>
        /// One local list variable is reassigned before each registration. ToArray is called at
        /// each registration, so every entry gets its own array built from the list as it stood
        /// then.
        /// </summary>
        public static void RegisterModules()
        {
            // The list is empty, so the chronos entry is declared with no arguments.
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()
            {
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "chronos",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_chronos);
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "chronosClear",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_chronosClear);
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "jobId", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "chronosCancel",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_chronosCancel);
            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter { ElementName = "frameId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "jobId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "delay", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new Documented
            {
                ElementName = "chronosAdd",
                ElementDocumentation = "",
            }, parameters.ToArray(), Hnd_chronosAdd);
        }
        /// <summary>
        /// Asks the module to create a timer frame and wraps the returned id in a string-typed
        /// VariableValue. The parameters list, token and threadId are not read.
        /// </summary>
        public static VariableValue Hnd_chronos(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = Modules.Workbench.Frames.Chronos.CreateChronos();

            VariableValue retour = new VariableValue(new ValueTypeDef("string"));
            retour.SetValue(frameId);
            return retour;
        }

        /// <summary>
        /// Reads the frame id from position 0, the single declared parameter, and has the module
        /// clear that frame's jobs. It returns null because there is no result to report.
        /// </summary>
        public static VariableValue Hnd_chronosClear(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();

            Modules.Workbench.Frames.Chronos.ClearJobs(frameId);
            return null;
        }

        public static VariableValue Hnd_chronosCancel(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Positions 0 and 1 follow the declared order frameId, jobId. Reordering the
            // registration without changing these indexes would swap the two ids.
            string frameId = parameters[0].CastToString();
            string jobId = parameters[1].CastToString();
            Modules.Workbench.Frames.Chronos.CancelJob(frameId, jobId);
            return null;
        }

        /// <summary>
        /// Arguments are read at the positions declared at registration: frameId 0, jobId 1, delay
        /// 2, linkedAction 3.
        /// </summary>
        public static VariableValue Hnd_chronosAdd(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string frameId = parameters[0].CastToString();
            string jobId = parameters[1].CastToString();
            // delay is passed to AddJob exactly as cast. This handler does no range check, so zero
            // or negative values reach the module unchanged.
            int delay = parameters[2].CastToInt();
            string linkedAction = parameters[3].CastToString();
            Modules.Workbench.Frames.Chronos.AddJob(frameId, jobId, delay, linkedAction);
            return null;
        }





    }
}
