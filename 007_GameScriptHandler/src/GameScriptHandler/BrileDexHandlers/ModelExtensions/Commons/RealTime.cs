using System;
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using GameData;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// Contains method used for modules management.
    /// </summary>
    internal static class RealTime
    {
        /// <summary>
        /// Registers all the handlers provided by this module.
        /// </summary>
        public static void RegisterModules()
        {
            // Register some solvers
            List<DocumentedParameter> parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter() { ElementName = "date", ElementType = "datetime", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "format", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.realtime", new Documented() { ElementName = "toString", ElementDocumentation = "" }, parameters.ToArray(), Hnd_toString);
        }

        /// <summary>
        /// Converts a datetime to a string
        /// </summary>
        public static VariableValue Hnd_toString(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Get the parameters
            DateTime date = parameters[0].CastToDatetime();
            // The format string sits at parameters[1] because "date" is registered before
            // "format". An example value is "dd/MM/yyyy".
            string format = parameters[1].CastToString();
            // Formatting uses the SysConfig culture, not the thread culture, so month and day
            // names follow the game's localization. A format string DateTime cannot use throws
            // FormatException.
            string result = date.ToString(format, SysConfig.Localization.CultureInfo);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(result);
            return returnValue;
        }
    }
}
