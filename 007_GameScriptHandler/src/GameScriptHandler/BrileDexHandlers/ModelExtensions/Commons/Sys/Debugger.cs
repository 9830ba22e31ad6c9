/*
 * Exposes log output and log styling to scripts. RegisterModules registers each function in the
 * "modules.sys" group with its parameter list and Hnd_ handler. Each handler converts its
 * positional arguments with CastToString or CastToFloat and forwards them to the static
 * Modules.Sys.Debugger methods. Every handler here returns null, since none of these calls
 * produces a value for the script. The calls are fully qualified because this class shares the
 * name Debugger with that module class.
 */
using System.Collections.Generic;
using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using GameScriptHandler.Modules;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Sys
{
    /// <summary>
    /// The debugger Commons
    /// </summary>
    static class Debugger
    {
        /// <summary>
        /// Register modules
        /// </summary>
        public static void RegisterModules()
        {
            // Log Line
            var mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Hnd_logLine reads message as parameters[0] and messageType as parameters[1],
                    // so these two declarations must keep this order.
                    ElementName = "message",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
                new DocumentedParameter {
                    ElementName = "messageType",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
            };
            // Both arguments are declared as strings, and the meaning of messageType values is
            // left to Modules.Sys.Debugger.LogLine.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "logLine",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_logLine);

            // Clear Log
            mParams = new List<DocumentedParameter>();
            // Scripts call this as cleanLog; it is served by Hnd_cleanLog, which calls
            // Modules.Sys.Debugger.ClearnLog.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "cleanLog",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_cleanLog);

            // Log font
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // The font is passed as a plain string, and this layer does not check it
                    // against any list.
                    ElementName = "font",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "logFont",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_logFont);

            // Log Transparency
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // This is the only float argument in this file. Hnd_logTransparency reads it
                    // with CastToFloat, and no range is enforced at this layer.
                    ElementName = "transparency",
                    ElementType = "float",
                    ElementDocumentation = ""
                },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "logTransparency",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_logTransparency);

            // Log Background
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Takes a string that is forwarded as given to SetLogBackground.
                    ElementName = "background",
                    ElementType = "string",
                    ElementDocumentation = ""
                },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "logBackground",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_logBackground);

            // Log Text Color
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // The color arrives as a string and is forwarded without parsing, so
                    // SetLogTextColor decides which forms it accepts.
                    ElementName = "color",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "logTextColor",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_logTextColor);

            // Log Background Color
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Uses the same parameter name and type as logTextColor, but is bound to
                    // logBackgroundTint and its own handler.
                    ElementName = "color",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "logBackgroundTint",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_logBackgroundTint);
        }

        /// <summary>
        /// Handle Log Line
        /// </summary>
        public static VariableValue Hnd_logLine(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Indexes follow the registration order above: 0 is the message text and 1 its type.
            string message = parameters[0].CastToString();
            string messageType = parameters[1].CastToString();

            // Both strings are forwarded unchanged, and the log entry is formed inside
            // Modules.Sys.Debugger.LogLine.
            GameScriptHandler.Modules.Sys.Debugger.LogLine(message, messageType);

            return null;
        }

        /// <summary>
        /// Handle Clear Log
        /// </summary>
        public static VariableValue Hnd_cleanLog(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Takes no arguments; the clearing itself is done by ClearnLog.
            GameScriptHandler.Modules.Sys.Debugger.ClearnLog();

            return null;
        }

        /// <summary>
        /// Handle Log font
        /// </summary>
        public static VariableValue Hnd_logFont(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Sys.Debugger.SetLogFont(parameters[0].CastToString());

            return null;
        }

        /// <summary>
        /// Handle Log Transparency
        /// </summary>
        public static VariableValue Hnd_logTransparency(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // CastToFloat converts the script value before SetLogTransparency receives it.
            GameScriptHandler.Modules.Sys.Debugger.SetLogTransparency(parameters[0].CastToFloat());

            return null;
        }

        /// <summary>
        /// Handle Log Background
        /// </summary>
        public static VariableValue Hnd_logBackground(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Sys.Debugger.SetLogBackground(parameters[0].CastToString());

            return null;
        }

        /// <summary>
        /// Handle Log Text Color
        /// </summary>
        public static VariableValue Hnd_logTextColor(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Sys.Debugger.SetLogTextColor(parameters[0].CastToString());

            return null;
        }

        /// <summary>
        /// Handle Log Background Color
        /// </summary>
        public static VariableValue Hnd_logBackgroundTint(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The tint string is passed on unparsed. The developer tint, by contrast, goes through
            // ColorHelper.ConvertFromHexOrName before it is stored.
            GameScriptHandler.Modules.Sys.Debugger.SetLogBackgroundTint(parameters[0].CastToString());

            return null;
        }
    }
}
