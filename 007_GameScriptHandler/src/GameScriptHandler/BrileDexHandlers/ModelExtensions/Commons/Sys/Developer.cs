/*
 * Lets scripts set the Tracer appearance properties of the shared developer settings.
 * RegisterModules registers five "modules.sys" functions, each taking one argument. Each handler
 * writes straight into a property of GameData.Singleton.Instance.GameData.Developer instead of
 * calling a module method. Font and background are stored as the raw strings given, transparency
 * is converted with CastToFloat, and the two colors pass through a parser first. Every handler
 * returns null.
 */
using System.Collections.Generic;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using RalveTra;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Sys
{
    /// <summary>
    /// Developer commons
    /// </summary>
    static class Developer
    {
        /// <summary>
        /// Register modules
        /// </summary>
        public static void RegisterModules()
        {
            // Font
            var mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // The script name is developerFont, but the value ends up in the TracerFont
                    // property set by Hnd_developerFont.
                    ElementName = "font",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "developerFont",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_developerFont);

            // Transparency
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Declared as float and read with CastToFloat, with no range check before it
                    // is stored.
                    ElementName = "transparency",
                    ElementType = "float",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "developerTransparency",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_developerTransparency);

            // Background
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    ElementName = "background",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "developerBackground",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_developerBackground);

            // Text Color
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // A string that Hnd_developerTextColor parses with Helpers.Enums.Parse_Color.
                    ElementName = "color",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "developerTextColor",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_developerTextColor);

            // Background Tint
            mParams = new List<DocumentedParameter> {
                new DocumentedParameter {
                    // Also a string, but it is parsed by ColorHelper.ConvertFromHexOrName, so the
                    // two color arguments go through separate routines.
                    ElementName = "color",
                    ElementType = "string",
                    ElementDocumentation = ""
                }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.sys", new Documented
            {
                ElementName = "developerBackgroundTint",
                ElementDocumentation = ""
            }, mParams.ToArray(), Hnd_developerBackgroundTint);
        }

        /// <summary>
        /// Handle developer font
        /// </summary>
        public static VariableValue Hnd_developerFont(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Stores the string as given into the shared GameData singleton, with no module call
            // in between.
            GameData.Singleton.Instance.GameData.Developer.TracerFont = parameters[0].CastToString();

            return null;
        }

        /// <summary>
        /// Handle Developer Transparency
        /// </summary>
        public static VariableValue Hnd_developerTransparency(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The float is stored exactly as CastToFloat returns it, without clamping.
            GameData.Singleton.Instance.GameData.Developer.TracerTransparency = parameters[0].CastToFloat();

            return null;
        }

        /// <summary>
        /// Handle Developer Background
        /// </summary>
        public static VariableValue Hnd_developerBackground(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // The background string is stored raw, unlike the two color settings below, which are
            // parsed first.
            GameData.Singleton.Instance.GameData.Developer.TracerBackground = parameters[0].CastToString();

            return null;
        }

        /// <summary>
        /// Handle Developer Text Color
        /// </summary>
        public static VariableValue Hnd_developerTextColor(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // Parse_Color converts the string before the assignment, so any value it cannot parse
            // is dealt with inside that helper.
            GameData.Singleton.Instance.GameData.Developer.TracerTextColor = Helpers.Enums.Parse_Color(parameters[0].CastToString());

            return null;
        }

        /// <summary>
        /// Handle Developer Background Tint
        /// </summary>
        public static VariableValue Hnd_developerBackgroundTint(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string color = parameters[0].CastToString();

            // The string is converted by ColorHelper.ConvertFromHexOrName before it becomes
            // TracerBackgroundTint.
            GameData.Singleton.Instance.GameData.Developer.TracerBackgroundTint = ColorHelper.ConvertFromHexOrName(color);

            return null;
        }
    }
}
