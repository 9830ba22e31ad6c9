/*
 * Exposes the game data's StringValues dictionary to scripts as named global strings and routes
 * module calls. Get reads a name, giving an empty string when it is absent, and Set stores the
 * value's string form, adding or overwriting. Process hands any method whose name starts with
 * "restorepoint." to RestorePoint.Process and throws for every other method.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using RalveTra.CCTypes;
using GameCommons;
using GameData;
using GameScriptHandler.BrileDexHandlers.ModelExtensions;
using GuiCommons.Exceptions;

namespace GameScriptHandler.BrileDexHandlers.CallProcessors
{
    public class ModulesCallProcessor : ICCupCallProcessor
    {
        #region Global values management support

        /// <summary>
        /// Reading an unknown name adds nothing to the dictionary; the caller gets an empty string
        /// value, so "" and an unset name look the same.
        /// </summary>
        public VariableValue Get(string name, CancellationToken ct, string threadId)
        {
            AllGameData allGameData = GameData.Singleton.Instance.GameData;

            CCString ccs = new CCString(new ValueTypeDef("string"));
            if (allGameData.StringValues.ContainsKey(name))
            {
                ccs.StringValue = allGameData.StringValues[name];
            }
            else
            {
                ccs.StringValue = "";
            }
            return new VariableValue(ccs);
        }

        public VariableValue Set(string name, VariableValue value, CancellationToken ct, string threadId)
        {
            AllGameData allGameData = GameData.Singleton.Instance.GameData;

            // Every value is stored through CastToString, so a number set here comes back from Get
            // as a string value.
            if (allGameData.StringValues.ContainsKey(name))
            {
                allGameData.StringValues[name] = value.CastToString();
            }
            else
            {
                allGameData.StringValues.Add(name, value.CastToString());
            }

            return new VariableValue(new CCString(new ValueTypeDef("string"))
            {
                StringValue = allGameData.StringValues[name]
            });
        }

        #endregion

        public VariableValue Process(string signature, string method, List<VariableValue> parameters, CancellationToken ct,
            string threadId)
        {
            // The prefix check is case-sensitive, so a method named "RestorePoint.x" falls through
            // to the exception.
            if (method.StartsWith("restorepoint."))
            {
                return RestorePoint.Process(method, parameters, ct, threadId);
            }

            throw new UnexpectedConditionException("Specified command is invalid: \"" + method + "\"");
        }
    }
}
