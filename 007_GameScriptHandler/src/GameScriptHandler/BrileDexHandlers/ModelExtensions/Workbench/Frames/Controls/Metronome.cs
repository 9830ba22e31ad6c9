/*
 * Makes a metronome available to scripts as two solver entries in the "modules.workbench.frames"
 * group. One entry creates a metronome from a linked action name and an interval in milliseconds
 * and returns its string result. The other changes the interval of an existing metronome,
 * identified by that string. Each handler reads its arguments by position and forwards them to
 * GameScriptHandler.Modules.Workbench.Frames.Metronome, so the order registered here must match
 * the handler indices.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class Metronome
    {
        public static void RegisterModules()
        {
            List<RalveTra.DocumentedParameter> pars = null;
            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "linkedAction", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "milliseconds", ElementDocumentation = "", ElementType="int"},
            };
            // linkedAction is declared at index 0 and milliseconds at index 1, the order
            // Hnd_metronome reads them.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"metronome", ElementDocumentation = "" },
            pars.ToArray(),
            Hnd_metronome);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "metronomeId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "milliseconds", ElementDocumentation = "", ElementType="int"},
            };
            // changeInterval expects the metronome id first and the new interval second.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"changeInterval", ElementDocumentation = "" },
            pars.ToArray(),
            Hnd_changeInterval);
        }


        /// <summary>
        /// The method, ct and threadId arguments are not read. The module is named in full because
        /// a bare Metronome here would mean this handler class.
        /// </summary>
        public static RalveTra.VariableValue Hnd_metronome(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var linkedAction = parameters[0].CastToString();
            int milliseconds = parameters[1].CastToInt();

            // The string from CreateMetronome is returned to the script, where it can later be
            // passed as metronomeId to changeInterval.
            string ret = GameScriptHandler.Modules.Workbench.Frames.Metronome.CreateMetronome(linkedAction, milliseconds);
            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturn.SetValue(ret);
            return toReturn;
        }

        /// <summary>
        /// Forwards the id and the new interval unchanged and returns null, so the script gets no
        /// value back.
        /// </summary>
        public static RalveTra.VariableValue Hnd_changeInterval(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var metronomeId = parameters[0].CastToString();
            int milliseconds = parameters[1].CastToInt();

            GameScriptHandler.Modules.Workbench.Frames.Metronome.ChangeInterval(metronomeId, milliseconds);

            return null;
        }
    }
}
