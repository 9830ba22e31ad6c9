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
    internal static class Random
    {
        /// <summary>
        /// Registers all the handlers provided by this module.
        /// </summary>
        public static void RegisterModules()
        {
            // Register some solvers
            List<DocumentedParameter> parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter() { ElementName = "chancesOfSuccess", ElementType = "float", ElementDocumentation = "" },
            };
            // The order of this list fixes the argument order, so Hnd_checkSuccess reads
            // "chancesOfSuccess" as parameters[0].
            BrileDexManager.Solver.Instance.RegisterSolver("modules.random", new Documented() { ElementName = "checkSuccess", ElementDocumentation = "" }, parameters.ToArray(), Hnd_checkSuccess);

            parameters = new List<DocumentedParameter>
            {
                new DocumentedParameter() { ElementName = "countParticipants", ElementType = "int", ElementDocumentation = "" },
            };
            // This shares the "modules.random" group with checkSuccess, so only the element name
            // tells the two solvers apart.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.random", new Documented() { ElementName = "pickOne", ElementDocumentation = "" }, parameters.ToArray(), Hnd_pickOne);
        }

        /// <summary>
        /// Checks is a win/success occur
        /// </summary>
        public static VariableValue Hnd_checkSuccess(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Get the chance of success
            AllGameData gameData = GameData.Singleton.Instance.GameData;
            // Only the first argument is read, which matches the single parameter declared at
            // registration. Any scale or range for the chance is left to WinLoose.
            float chancesOfSuccess = parameters[0].CastToFloat();

            // Perform the check
            bool success = gameData.RandomNumberGenerator.WinLoose(chancesOfSuccess);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("bool"));
            returnValue.SetValue(success);
            return returnValue;
        }

        /// <summary>
        /// Performs a pick one
        /// </summary>
        public static VariableValue Hnd_pickOne(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Get the number of participants
            AllGameData gameData = GameData.Singleton.Instance.GameData;
            // The count goes to PickOne unchecked, so a zero or negative count gets whatever
            // PickOne does with it.
            int countParticipants = parameters[0].CastToInt();

            // Perform the pick one
            int results = gameData.RandomNumberGenerator.PickOne(countParticipants);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("int"));
            returnValue.SetValue(results);
            return returnValue;
        }
    }
}
