/*
 * Exposes the running game's translation lookup and app-setting lookup to scripts under
 * "modules.ligator". Each handler reads one string argument, forwards it to
 * GuiCommons.Singleton.Instance.Game, and wraps the answer in a typed VariableValue. This means
 * the Game instance must be available before a script calls any of them, and RegisterModules must
 * have run so that the names resolve.
 */
using RalveTra;
using GameData;
using System.Collections.Generic;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// tailoring functionalities for language translation 
    /// </summary>
    public static class LigatorHelper
    {
        /// <summary>
        /// registers the modules and all their strings 
        /// </summary>
        public static void RegisterModules()
        {
            // translate and canTranslate are each registered with the same single string
            // parameter, named toTranslate.
            var lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "toTranslate", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.ligator", new Documented
            {
                ElementName = "translate",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_translate);

            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "toTranslate", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.ligator", new Documented
            {
                ElementName = "canTranslate",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_canTranslate);

            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "settingName", ElementType = "string", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.ligator", new Documented
            {
                ElementName = "getAppSetting",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_getAppSetting);
        }

        /// <summary>
        /// translates a particular string
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_translate(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string text = parameters[0].CastToString();

            // Translation is done entirely by the Game object. This handler only turns the script
            // argument into a string and the result back into a script value.
            var translation = GuiCommons.Singleton.Instance.Game.Translate(text);

            VariableValue msg = new VariableValue(new ValueTypeDef("string"));
            msg.SetValue(translation);
            return msg;
        }

        /// <summary>
        /// checks if there is a valid translation for a particular string
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_canTranslate(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string text = parameters[0].CastToString();

            var translation = GuiCommons.Singleton.Instance.Game.CanTranslate(text);

            // The result is declared as "bool", so scripts can check whether a translation exists
            // before asking for it with translate.
            VariableValue msg = new VariableValue(new ValueTypeDef("bool"));
            msg.SetValue(translation);
            return msg;
        }

        /// <summary>
        /// gets a particular setting from the execution environment
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_getAppSetting(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string setting = parameters[0].CastToString();

            // The setting name is passed through unchanged, and whatever the Game object returns
            // is wrapped as a "string" value.
            var returnSetting = GuiCommons.Singleton.Instance.Game.GetAppSetting(setting);

            VariableValue msg = new VariableValue(new ValueTypeDef("string"));
            msg.SetValue(returnSetting);
            return msg;
        }
    }
}
