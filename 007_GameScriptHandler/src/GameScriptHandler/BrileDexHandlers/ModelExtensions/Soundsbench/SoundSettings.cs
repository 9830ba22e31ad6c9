/*
 * Exposes the sound module's global settings to scripts as getter and setter pairs under
 * modules.soundsbench.soundsettings. Each getter takes no parameters and wraps the module's value
 * in a script value of the matching type, float or bool. Each setter reads one argument at index
 * 0, casts it to the type declared at registration, passes it on, and returns null. All members
 * are static, so neither registration nor dispatch needs an instance.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using BrileDexManager;
using System.Threading;
using GameScriptHandler.Modules.Soundsbench;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Soundsbench
{
    class SoundSettings
    {
        /// <summary>
        /// Each setter's documented parameter type has to match the CastTo call in its handler:
        /// float for volume, and bool for mute and fullScreen.
        /// </summary>
        public static void RegisterModules()
        {
            List<DocumentedParameter> doc;

            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.soundsbench.soundsettings", new Documented
            {
                ElementName = "getVolume",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_getVolume);

            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter () {  ElementName= "volume", ElementType = "float", ElementDocumentation = "" },
            };
            // This setVolume entry is distinct from the advSound setVolume because its namespace
            // string differs. The two names resolve to different handlers.
            Solver.Instance.RegisterSolver("modules.soundsbench.soundsettings", new Documented
            {
                ElementName = "setVolume",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_setVolume);



            doc = new List<DocumentedParameter>();
            Solver.Instance.RegisterSolver("modules.soundsbench.soundsettings", new Documented
            {
                ElementName = "getMute",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_getMute);

            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter () {  ElementName= "mute", ElementType = "bool", ElementDocumentation = "" },
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.soundsettings", new Documented
            {
                ElementName = "setMute",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_setMute);



            doc = new List<DocumentedParameter>();
            // The full-screen pair is registered under the same soundsettings namespace as the
            // audio settings.
            Solver.Instance.RegisterSolver("modules.soundsbench.soundsettings", new Documented
            {
                ElementName = "getFullScreen",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_getFullScreen);

            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter () {  ElementName= "fullScreen", ElementType = "bool", ElementDocumentation = "" },
            };
            Solver.Instance.RegisterSolver("modules.soundsbench.soundsettings", new Documented
            {
                ElementName = "setFullScreen",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_setFullScreen);
        }


        public static VariableValue Hnd_getVolume(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The module's float is wrapped with FromFloat, so the script receives a float-typed
            // value.
            return VariableValue.FromFloat(global::GameScriptHandler.Modules.Soundsbench.SoundSettings.GetVolume());
        }
        public static VariableValue Hnd_setVolume(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Casts index 0 to float and passes it on as is. Any limit on the range is left to
            // SetVolume.
            global::GameScriptHandler.Modules.Soundsbench.SoundSettings.SetVolume(parameters[0].CastToFloat());
            return null;
        }


        public static VariableValue Hnd_getMute(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // GetIsMute's bool is returned as a bool-typed script value.
            return VariableValue.FromBool(global::GameScriptHandler.Modules.Soundsbench.SoundSettings.GetIsMute());
        }
        public static VariableValue Hnd_setMute(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The bool cast from index 0 goes directly to SetIsMute.
            global::GameScriptHandler.Modules.Soundsbench.SoundSettings.SetIsMute(parameters[0].CastToBool());
            return null;
        }



        public static VariableValue Hnd_getFullScreen(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // GetIsFullScreen's bool is returned the same way as the mute flag.
            return VariableValue.FromBool(global::GameScriptHandler.Modules.Soundsbench.SoundSettings.GetIsFullScreen());
        }
        public static VariableValue Hnd_setFullScreen(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Index 0 is cast to bool and passed to SetFullScreen, and the handler returns null.
            global::GameScriptHandler.Modules.Soundsbench.SoundSettings.SetFullScreen(parameters[0].CastToBool());
            return null;
        }
    }
}
