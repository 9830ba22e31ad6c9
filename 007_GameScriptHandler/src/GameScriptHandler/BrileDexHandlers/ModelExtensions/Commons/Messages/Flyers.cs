/*
 * Exposes three script-callable functions in the "modules.message" group that show short-lived
 * on-screen text: plain, with a texture, or with an icon. RegisterModules builds a parameter list
 * for each function and passes it, with a lambda, to Solver.Instance.RegisterSolver. When a script
 * calls one of them, the solver calls the matching Hnd_ method with the arguments as a positional
 * list of VariableValue. Each handler converts the arguments by index to .NET types, passes them
 * in the same order to the like-named method on GameScriptHandler.Modules.Messages.Flyers, and
 * returns null. The order of each parameter list and the indices its handler reads must stay in
 * step.
 */
using RalveTra;
using BrileDexManager;
using GameData;
using GuiCommons;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Messages
{
    /// <summary>
    /// Static class with no fields; its only work is the registration below and three stateless
    /// handlers.
    /// </summary>
    static class Flyers
    {
        /// <summary>
        /// Needs to run before scripts call these functions, because this is where the three names
        /// are bound to their handlers. Params is reused: each assignment builds a fresh list, and
        /// ToArray copies it before the next assignment replaces it.
        /// </summary>
        public static void RegisterModules()
        {
            // Twelve entries whose positions are the indices Hnd_flyerText reads: text is 0,
            // screenX is 3 and layerName is 11. Inserting an entry here without changing the
            // handler shifts every later read.
            var Params = new List<DocumentedParameter>() {
                    new() { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "font", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "foreColor", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "screenX", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "screenY", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "anchorType", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "lifespan", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "speedMultiplier", ElementType = "double", ElementDocumentation = "" },
                    new() { ElementName = "soundCM", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "soundRes", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "soundVolume", ElementType = "float", ElementDocumentation = "" },
                    new() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
                    };

            // The second argument names the function flyerText inside the "modules.message" group,
            // and the lambda only forwards its four arguments, so the public handler can also be
            // called directly.
            Solver.Instance.RegisterSolver("modules.message", new() { ElementName = "flyerText", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_flyerText(method, parameters, ct, threadId); });


            // Same shape as the text flyer, but with cmName, textureId and textureHeight inserted
            // at positions 3 to 5. This pushes screenX to index 6 and layerName to index 14 in
            // Hnd_flyerTexture.
            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "font", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "foreColor", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "textureId", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "textureHeight", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "screenX", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "screenY", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "anchorType", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "lifespan", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "speedMultiplier", ElementType = "double", ElementDocumentation = "" },
                    new() { ElementName = "soundCM", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "soundRes", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "soundVolume", ElementType = "float", ElementDocumentation = "" },
                    new() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.message", new() { ElementName = "flyerTexture", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_flyerTexture(method, parameters, ct, threadId); });


            // The icon variant inserts only icon at position 3, so from screenX onward its indices
            // are one higher than the text flyer's: screenX is 4 and layerName is 12.
            Params = new List<DocumentedParameter>() {
                    new() { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "font", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "foreColor", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "icon", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "screenX", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "screenY", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "anchorType", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "lifespan", ElementType = "int", ElementDocumentation = "" },
                    new() { ElementName = "speedMultiplier", ElementType = "double", ElementDocumentation = "" },
                    new() { ElementName = "soundCM", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "soundRes", ElementType = "string", ElementDocumentation = "" },
                    new() { ElementName = "soundVolume", ElementType = "float", ElementDocumentation = "" },
                    new() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
                    };

            Solver.Instance.RegisterSolver("modules.message", new() { ElementName = "flyerIcon", ElementDocumentation = "" }, Params.ToArray(), (method, parameters, ct, threadId) => { return Hnd_flyerIcon(method, parameters, ct, threadId); });
        }

        /// <summary>
        /// Reads twelve arguments by fixed index, so the list must hold at least twelve entries in
        /// the registered order; a shorter list makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static VariableValue Hnd_flyerText(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string txt_text = (string)parameters[0].CastToString();
            string txt_font = (string)parameters[1].CastToString();
            string txt_foreColor = (string)parameters[2].CastToString();
            // How a script string or fractional number becomes an int, double or float is decided
            // by VariableValue's CastTo methods, not here.
            int txt_screenX = parameters[3].CastToInt();
            int txt_screenY = parameters[4].CastToInt();
            string txt_anchorType = (string)parameters[5].CastToString();
            int txt_lifespan = parameters[6].CastToInt();
            double txt_speedMultiplier = (double)parameters[7].CastToDouble();
            string txt_soundCM = (string)parameters[8].CastToString();
            string txt_soundRes = (string)parameters[9].CastToString();
            float txt_soundVolume = (float)parameters[10].CastToFloat();
            string txt_layerName = (string)parameters[11].CastToString();

            // Passes the values in the order they were read, so the Modules-side method's
            // parameter order must match.
            GameScriptHandler.Modules.Messages.Flyers.CreateFlyerText(txt_text, txt_font, txt_foreColor, txt_screenX, txt_screenY, txt_anchorType, txt_lifespan, txt_speedMultiplier, txt_soundCM, txt_soundRes, txt_soundVolume, txt_layerName);
            // Returning null gives the script call no result value.
            return null;
        }

        /// <summary>
        /// Expects fifteen arguments; the only extra numeric one is textureHeight, read as an int
        /// at index 5.
        /// </summary>
        public static VariableValue Hnd_flyerTexture(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string txt_text = (string)parameters[0].CastToString();
            string txt_font = (string)parameters[1].CastToString();
            string txt_foreColor = (string)parameters[2].CastToString();
            string txt_cmName = (string)parameters[3].CastToString();
            string txt_textureId = (string)parameters[4].CastToString();
            int txt_textureHeight = parameters[5].CastToInt();
            int txt_screenX = parameters[6].CastToInt();
            int txt_screenY = parameters[7].CastToInt();
            string txt_anchorType = (string)parameters[8].CastToString();
            int txt_lifespan = parameters[9].CastToInt();
            double txt_speedMultiplier = (double)parameters[10].CastToDouble();
            string txt_soundCM = (string)parameters[11].CastToString();
            string txt_soundRes = (string)parameters[12].CastToString();
            float txt_soundVolume = (float)parameters[13].CastToFloat();
            string txt_layerName = (string)parameters[14].CastToString();

            // Passes cmName, textureId and textureHeight on unchanged, in the order they appear in
            // the registered list.
            GameScriptHandler.Modules.Messages.Flyers.CreateFlyerTexture(txt_text, txt_font, txt_foreColor, txt_cmName, txt_textureId, txt_textureHeight, txt_screenX, txt_screenY, txt_anchorType, txt_lifespan, txt_speedMultiplier, txt_soundCM, txt_soundRes, txt_soundVolume, txt_layerName);
            return null;
        }

        /// <summary>
        /// Expects thirteen arguments; icon at index 3 is read as a string and passed on unchanged.
        /// </summary>
        public static VariableValue Hnd_flyerIcon(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string txt_text = (string)parameters[0].CastToString();
            string txt_font = (string)parameters[1].CastToString();
            string txt_foreColor = (string)parameters[2].CastToString();
            string txt_icon = (string)parameters[3].CastToString();
            int txt_screenX = parameters[4].CastToInt();
            int txt_screenY = parameters[5].CastToInt();
            string txt_anchorType = (string)parameters[6].CastToString();
            int txt_lifespan = parameters[7].CastToInt();
            double txt_speedMultiplier = (double)parameters[8].CastToDouble();
            string txt_soundCM = (string)parameters[9].CastToString();
            string txt_soundRes = (string)parameters[10].CastToString();
            float txt_soundVolume = (float)parameters[11].CastToFloat();
            string txt_layerName = (string)parameters[12].CastToString();

            // Like the other two handlers, it only passes the values on and returns null, so the
            // call gives the script no result.
            GameScriptHandler.Modules.Messages.Flyers.CreateFlyerIcon(txt_text, txt_font, txt_foreColor, txt_icon, txt_screenX, txt_screenY, txt_anchorType, txt_lifespan, txt_speedMultiplier, txt_soundCM, txt_soundRes, txt_soundVolume, txt_layerName);
            return null;
        }
    }
}
