/*
 * Connects script calls to the host application's system functions. RegisterModules gives
 * BrileDexManager.Solver.Instance one entry per script function in the "modules.sys" group. Each
 * entry pairs a name and a typed parameter list with the Hnd_ method that serves it. Each handler
 * reads its arguments by position and converts them with CastToString, CastToBool or CastToInt. It
 * then forwards them to the static Modules.Sys.AppOrContainer or Modules.Sys.OldTranslatables
 * methods; query handlers wrap the result in a VariableValue, action handlers return null, and no
 * handler reads the method name, cancellation token or thread id it receives.
 */
using System.Collections.Generic;
using GuiCommons.Types;
using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using GameScriptHandler.Modules;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Sys
{
    /// <summary>
    /// Container Module
    /// </summary>
    static class AppOrContainer
    {
        /// <summary>
        /// Register modules
        /// </summary>
        public static void RegisterModules()
        {
            // Is Controlled by app
            var mParams = new List<DocumentedParameter>();
            // An empty parameter list declares a call that takes no arguments, and ToArray hands
            // over a new array, so assigning a fresh list to mParams below leaves this
            // registration's parameters as they are.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "isControlledByApp",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_isControlledByApp);

            // Notify App
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // This single string reaches Hnd_notifyApp as parameters[0] and is passed on
                    // unchanged as the notification code.
                    ElementName = "NotificationCode",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            // Every entry in this file uses the same "modules.sys" group, so the ElementName is
            // what tells this call apart from its neighbours.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "notifyApp",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_notifyApp);

            // Set Translatable
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter() {
                    // Declaration order is positional: translatableName arrives as parameters[0]
                    // and translation as parameters[1] in Hnd_setTranslatable, so swapping these
                    // two would swap key and value.
                    ElementName = "translatableName",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter() {
                    ElementName = "translation",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            // This pair of translatable calls is served by Modules.Sys.OldTranslatables rather
            // than Modules.Sys.AppOrContainer.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "setTranslatable",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_setTranslatable);

            // Get Translatable
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Uses the same key name as setTranslatable; the value goes to
                    // OldTranslatables.GetTranslatable, the counterpart of the SetTranslatable
                    // call behind that entry.
                    ElementName = "translatableName",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "getTranslatable",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_getTranslatable);

            // GetLauncherSettings
            mParams = new List<DocumentedParameter>();
            // Takes no arguments and hands back whatever string
            // Modules.Sys.AppOrContainer.GetLauncherSettings returns.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "getLauncherSettings",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_GetLauncherSettings);

            // SetLauncherSettings
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // The whole settings payload travels as one string argument, and this layer
                    // neither parses nor checks it before SetLauncherSettings receives it.
                    ElementName = "launcherSettingsData",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "setLauncherSettings",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_SetLauncherSettings);

            // LetEngineHandleKeys
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Declared as bool, and Hnd_letEngineHandleKeys converts it with CastToBool
                    // before handing it on.
                    ElementName = "engineOn",
                    ElementType = "bool",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "letEngineHandleKeys",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_letEngineHandleKeys);

            // GetEngineHandleKeys
            mParams = new List<DocumentedParameter>();
            // Read-side partner of letEngineHandleKeys, returning the flag from
            // GetEngineHandleKeys as a bool value.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "getEngineHandleKeys",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_getEngineHandleKeys);

            // Internal version
            mParams = new List<DocumentedParameter>();
            // Returns an int-typed value built from GetInternalVersion.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "internalVersion",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_internalVersion);

            // Toggle Full Screen
            mParams = new List<DocumentedParameter>();
            // Takes no argument, so the change of state is decided inside ToggleFullScreen;
            // scripts can read the state afterwards with isFullScreen.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "toggleFullScreen",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_toggleFullScreen);

            // Get Full Screen state
            mParams = new List<DocumentedParameter>();
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "isFullScreen",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_isFullScreen);

            // Take screenshot
            mParams = new List<DocumentedParameter>();
            // Takes no argument and returns nothing to the script, unlike TakeBase64Screenshot
            // below, which returns a string.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "takeScreenshot",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_takeScreenshot);

            // TakeBase64Screenshot
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Width is read as parameters[0] and height as parameters[1], both through
                    // CastToInt, so this order must stay in step with Hnd_TakeBase64Screenshot.
                    ElementName = "width",
                    ElementType = "int",
                    ElementDocumentation = ""
                },
                new DocumentedParameter {
                    ElementName = "height",
                    ElementType = "int",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "TakeBase64Screenshot",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_TakeBase64Screenshot);
        }

        /// <summary>
        /// Handle is controlled by app
        /// </summary>
        public static VariableValue Hnd_isControlledByApp(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The call is fully qualified because this class is itself named AppOrContainer. An
            // unqualified AppOrContainer here would resolve to this handler class rather than the
            // Modules.Sys one.
            return VariableValue.FromBool(GameScriptHandler.Modules.Sys.AppOrContainer.IsControlledByApp());
        }

        /// <summary>
        /// Notify App
        /// </summary>
        public static VariableValue Hnd_notifyApp(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Forwards the first argument as a string; the notification has no result to pass
            // back.
            GameScriptHandler.Modules.Sys.AppOrContainer.NotifyApp(
                parameters[0].CastToString());

            // Returns null instead of a VariableValue, as every handler in this class without a
            // result does.
            return null;
        }

        /// <summary>
        /// Set Translatable
        /// </summary>
        public static VariableValue Hnd_setTranslatable(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Indexes follow the registration above: 0 is the translatable name and 1 the
            // translation.
            string translatableName = parameters[0].CastToString();
            string translation = parameters[1].CastToString();

            // Stored through OldTranslatables, the same class Hnd_getTranslatable reads from.
            GameScriptHandler.Modules.Sys.OldTranslatables.SetTranslatable(translatableName, translation);

            return null;
        }

        /// <summary>
        /// Get Translatable
        /// </summary>
        public static VariableValue Hnd_getTranslatable(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Looks up the single argument with OldTranslatables.GetTranslatable; whatever comes
            // back, including for an unknown name, is wrapped without a check here.
            string result = GameScriptHandler.Modules.Sys.OldTranslatables.GetTranslatable(parameters[0].CastToString());

            // Builds the result by constructing a VariableValue typed "string" and calling
            // SetValue, rather than through VariableValue.FromString as the launcher-settings
            // handler does.
            VariableValue res = new VariableValue(new ValueTypeDef("string"));
            res.SetValue(result);

            return res;
        }

        /// <summary>
        /// GetLauncherSettings
        /// </summary>
        public static VariableValue Hnd_GetLauncherSettings(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The settings string goes straight back through VariableValue.FromString.
            return VariableValue.FromString(GameScriptHandler.Modules.Sys.AppOrContainer.GetLauncherSettings());
        }

        /// <summary>
        /// SetLauncherSettings
        /// </summary>
        public static VariableValue Hnd_SetLauncherSettings(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Passes the raw string to SetLauncherSettings, and the handler returns null because
            // there is no result.
            GameScriptHandler.Modules.Sys.AppOrContainer.SetLauncherSettings(parameters[0].CastToString());
            return null;
        }

        /// <summary>
        /// LetEngineHandleKeys
        /// </summary>
        public static VariableValue Hnd_letEngineHandleKeys(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // CastToBool turns the script value into the flag that LetEngineHandleKeys receives.
            GameScriptHandler.Modules.Sys.AppOrContainer.LetEngineHandleKeys(parameters[0].CastToBool());
            return null;
        }

        /// <summary>
        /// GetEngineHandleKeys
        /// </summary>
        public static VariableValue Hnd_getEngineHandleKeys(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Reports the current flag as a bool value via VariableValue.FromBool.
            return VariableValue.FromBool(GameScriptHandler.Modules.Sys.AppOrContainer.GetEngineHandleKeys());
        }

        /// <summary>
        /// Internal Version
        /// </summary>
        public static VariableValue Hnd_internalVersion(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The int from GetInternalVersion is placed in a value typed "int" by constructing a
            // VariableValue and calling SetValue.
            int result = GameScriptHandler.Modules.Sys.AppOrContainer.GetInternalVersion();

            VariableValue res = new VariableValue(new ValueTypeDef("int"));
            res.SetValue(result);

            return res;
        }

        /// <summary>
        /// Toggle Full Screen
        /// </summary>
        public static VariableValue Hnd_toggleFullScreen(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The toggle takes no input, and its outcome can only be seen through isFullScreen.
            GameScriptHandler.Modules.Sys.AppOrContainer.ToggleFullScreen();
            return null;
        }

        /// <summary>
        /// IsFullScreen
        /// </summary>
        public static VariableValue Hnd_isFullScreen(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The full-screen state goes back to the script as a bool through
            // VariableValue.FromBool.
            return VariableValue.FromBool(GameScriptHandler.Modules.Sys.AppOrContainer.IsFullScreen());
        }

        /// <summary>
        /// Save Screenshot
        /// </summary>
        public static VariableValue Hnd_takeScreenshot(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The screenshot call passes no result back here, so the handler returns null.
            GameScriptHandler.Modules.Sys.AppOrContainer.TakeScreenshot();
            return null;
        }

        /// <summary>
        /// Save Screenshot to Base64
        /// </summary>
        public static VariableValue Hnd_TakeBase64Screenshot(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Width and height are read by position, matching the order declared at registration.
            int w = parameters[0].CastToInt();
            int h = parameters[1].CastToInt();
            // This handler checks no range on w or h before passing them to TakeBase64Screenshot.
            string result = GameScriptHandler.Modules.Sys.AppOrContainer.TakeBase64Screenshot(w, h);

            // The returned string is wrapped in a value typed "string", following the same pattern
            // as Hnd_getTranslatable.
            VariableValue res = new VariableValue(new ValueTypeDef("string"));
            res.SetValue(result);

            return res;
        }
    }
}
