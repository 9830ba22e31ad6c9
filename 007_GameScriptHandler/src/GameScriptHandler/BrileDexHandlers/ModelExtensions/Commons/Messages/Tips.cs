/*
 * Publishes three script functions in the "modules.message" group, tipText, tipTexture and
 * tipIcon, which create tips from text, a texture or an icon. RegisterModules gives the solver
 * each function's name, its ordered list of documented parameters and a handler. When a script
 * calls a function, the handler reads the arguments by position, converts each with CastToString,
 * CastToInt or CastToFloat, and passes them to the matching creator in
 * GameScriptHandler.Modules.Messages.Tips. The index a handler reads must match the entry's place
 * in the registered list, so a change to one needs the same change to the other.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GameScriptHandler.Modules.Messages;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons.Messages
{
    internal static class Tips
    {
        /// <summary>
        /// Each registration gets its own array from ToArray, so later reassigning parameters to a
        /// new list does not affect earlier registrations.
        /// </summary>
        public static void RegisterModules()
        {
            // There are twelve entries, read as indexes 0 to 11 by Hnd_tipText: text, foreColor,
            // screen position, anchor, drawing method and source, lifespan, three sound settings
            // and the layer name. The ElementType strings give the script type each argument is
            // expected to have.
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName="text", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="foreColor", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="screenX", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="screenY", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="anchorType", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="drawingMethod", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="drawingSource", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="lifespan", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundCM", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundRes", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundVolume", ElementType="float", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="layerName", ElementType="string", ElementDocumentation="" }
            };
            // Binds the name tipText in the "modules.message" group to this parameter list, with
            // Hnd_tipText as the handler.
            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.message",
                new Documented() { ElementName = "tipText", ElementDocumentation = "" },
                parameters.ToArray(),
                Hnd_tipText);

            // There are fifteen entries. cmName, textureId and textureHeight sit at indexes 2 to
            // 4, so every later argument is three places further on than in tipText; for example,
            // screenX is index 5 rather than 2.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName="text", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="foreColor", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="cmName", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="textureId", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="textureHeight", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="screenX", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="screenY", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="anchorType", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="drawingMethod", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="drawingSource", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="lifespan", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundCM", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundRes", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundVolume", ElementType="float", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="layerName", ElementType="string", ElementDocumentation="" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.message",
                new Documented() { ElementName = "tipTexture", ElementDocumentation = "" },
                parameters.ToArray(),
                Hnd_tipTexture);

            // There are thirteen entries. icon at index 2 moves the later arguments one place on
            // from tipText, so lifespan is index 8 rather than 7.
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName="text", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="foreColor", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="icon", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="screenX", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="screenY", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="anchorType", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="drawingMethod", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="drawingSource", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="lifespan", ElementType="int", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundCM", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundRes", ElementType="string", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="soundVolume", ElementType="float", ElementDocumentation="" },
                new DocumentedParameter() { ElementName="layerName", ElementType="string", ElementDocumentation="" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.message",
                new Documented() { ElementName = "tipIcon", ElementDocumentation = "" },
                parameters.ToArray(),
                Hnd_tipIcon);
        }


        /// <summary>
        /// A call with fewer than twelve arguments throws ArgumentOutOfRangeException at the first
        /// missing index, before any tip is created. Extra arguments are ignored.
        /// </summary>
        public static VariableValue Hnd_tipText(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string text = parameters[0].CastToString();
            string foreColor = parameters[1].CastToString();
            int screenX = parameters[2].CastToInt();
            int screenY = parameters[3].CastToInt();
            string anchorType = parameters[4].CastToString();
            string drawingMethod = parameters[5].CastToString();
            string drawingSource = parameters[6].CastToString();
            int lifespan = parameters[7].CastToInt();
            string soundCM = parameters[8].CastToString();
            string soundRes = parameters[9].CastToString();
            // soundVolume is the only float argument and is read with CastToFloat to match its
            // registered type.
            float soundVolume = parameters[10].CastToFloat();
            string layerName = parameters[11].CastToString();

            // The full namespace is needed because inside this class the simple name Tips would
            // mean this class itself, not the creator.
            GameScriptHandler.Modules.Messages.Tips.CreateTipFromText(text, foreColor, screenX, screenY, anchorType, drawingMethod, drawingSource, lifespan, soundCM, soundRes, soundVolume, layerName);

            //this is a void method; no return value.
            return null;
        }

        /// <summary>
        /// Reads the fifteen tipTexture arguments in registered order, with textureHeight at index
        /// 4 read as an int.
        /// </summary>
        public static VariableValue Hnd_tipTexture(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string text = parameters[0].CastToString();
            string foreColor = parameters[1].CastToString();
            string cmName = parameters[2].CastToString();
            string textureId = parameters[3].CastToString();
            int textureHeight = parameters[4].CastToInt();
            int screenX = parameters[5].CastToInt();
            int screenY = parameters[6].CastToInt();
            string anchorType = parameters[7].CastToString();
            string drawingMethod = parameters[8].CastToString();
            string drawingSource = parameters[9].CastToString();
            int lifespan = parameters[10].CastToInt();
            string soundCM = parameters[11].CastToString();
            string soundRes = parameters[12].CastToString();
            float soundVolume = parameters[13].CastToFloat();
            string layerName = parameters[14].CastToString();

            // Arguments go to the creator in the order they were read, which also matches the
            // registered order.
            GameScriptHandler.Modules.Messages.Tips.CreateTipFromTexture(text, foreColor, cmName, textureId, textureHeight, screenX, screenY, anchorType, drawingMethod, drawingSource, lifespan, soundCM, soundRes, soundVolume, layerName);

            //this is a void method; no return value.
            return null;
        }

        /// <summary>
        /// The argument registered as icon, at index 2, is read into iconId and passed on as the
        /// icon id.
        /// </summary>
        public static VariableValue Hnd_tipIcon(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string text = parameters[0].CastToString();
            string foreColor = parameters[1].CastToString();
            string iconId = parameters[2].CastToString();
            int screenX = parameters[3].CastToInt();
            int screenY = parameters[4].CastToInt();
            string anchorType = parameters[5].CastToString();
            string drawingMethod = parameters[6].CastToString();
            string drawingSource = parameters[7].CastToString();
            int lifespan = parameters[8].CastToInt();
            string soundCM = parameters[9].CastToString();
            string soundRes = parameters[10].CastToString();
            float soundVolume = parameters[11].CastToFloat();
            string layerName = parameters[12].CastToString();

            // As in the other handlers, null is returned because the creator gives the script no
            // value.
            GameScriptHandler.Modules.Messages.Tips.CreateTipFromIcon(text, foreColor, iconId, screenX, screenY, anchorType, drawingMethod, drawingSource, lifespan, soundCM, soundRes, soundVolume, layerName);

            //this is a void method; no return value.
            return null;
        }

    }
}
