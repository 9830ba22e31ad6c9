/*
 * Gives scripts rounding, floor and ceiling operations on doubles under "modules.math".
 * RegisterModules binds each name to its handler, and each handler reads its arguments by
 * position, calls the matching System.Math method, and wraps the result as a "double" value. The
 * class is itself named Math, so inside it the .NET methods are written as System.Math; a plain
 * Math.Round would refer to this class instead.
 */
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// math operations
    /// </summary>
    static class Math
    {
        /// <summary>
        /// registers the modules and all their strings 
        /// </summary>
        public static void RegisterModules()
        {
            // round takes the number first and the number of decimal places second, matching
            // parameters[0] and parameters[1] in Hnd_round.
            var lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "number", ElementType = "double", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "decimalPlaces", ElementType = "int", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.math", new Documented
            {
                ElementName = "round",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_round);

          
           
            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "number", ElementType = "double", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.math", new Documented
            {
                ElementName = "floor",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_floor);

          

            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "number", ElementType = "double", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.math", new Documented
            {
                ElementName = "ceiling",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_ceiling);
        }

  
        /// <summary>
        /// rounds exacty to the decimals
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_round(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            double value = parameters[0].CastToDouble();
            int decimals = parameters[1].CastToInt();
            // System.Math.Round(double, int) uses round-half-to-even by default, so 2.5 with 0
            // decimals gives 2 and 3.5 gives 4. A decimals argument outside 0 to 15 makes it throw
            // ArgumentOutOfRangeException.
            double returnNumber = System.Math.Round(value, decimals);
            VariableValue rowNr = new VariableValue(new ValueTypeDef("double"));
            rowNr.SetValue(returnNumber);
            return rowNr;
        }

        /// <summary>
        /// lowers number to the previous whole value
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_floor(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            double value = parameters[0].CastToDouble();
            // Floor moves toward negative infinity, so 1.7 becomes 1 and -1.5 becomes -2. The
            // result stays a double rather than an int.
            double returnNumber = System.Math.Floor(value);
            VariableValue rowNr = new VariableValue(new ValueTypeDef("double"));
            rowNr.SetValue(returnNumber);
            return rowNr;
        }

        /// <summary>
        /// raises number to next whole value
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_ceiling(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            double value = parameters[0].CastToDouble();
            // Ceiling moves toward positive infinity, so 1.2 becomes 2 and -1.5 becomes -1. The
            // result is also wrapped as "double".
            double returnNumber = System.Math.Ceiling(value);
            VariableValue rowNr = new VariableValue(new ValueTypeDef("double"));
            rowNr.SetValue(returnNumber);
            return rowNr;
        }
    }
}
