/*
 * Exposes texture, icon and sprite content to scripts under the "modules.workbench.content" group.
 * Each handler unpacks its positional arguments and forwards them to the matching creator in
 * GameScriptHandler.Modules.Workbench.Content.Texture. It then returns the creator's string id to
 * the script as a string value. The three texture forms differ in how size is given: as a ratio,
 * as a fixed width and height, or not at all in the stretched form. Sprite is registered five
 * times with shorter and shorter parameter lists, and its handler fills any missing trailing
 * values with defaults.
 */
using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.Types;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Content
{
    /// <summary>
    /// Holds no state; all real work happens in the creator methods of the other Texture class,
    /// which every handler calls by its full name.
    /// </summary>
    static class Texture
    {
        /// <summary>
        /// Registers seven signatures: texture, textureFix, textureStretch, icon, multiicon and
        /// five forms of sprite. methodParameters is reassigned before each registration and copied
        /// with ToArray first, so each signature keeps its own array.
        /// </summary>
        public static void RegisterModules()
        {
            // texture takes a width/height ratio at indices 4 and 5; the rest of its layout
            // matches textureFix, so both handlers read margins at 6 to 9 and alignments at 10 and
            // 11.
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="cm", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="texture", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tintColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="ratioWidth", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="ratioHeight", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="vAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hAlign", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "texture", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_texture);
            // textureFix differs from texture only in indices 4 and 5, which hold a fixed width
            // and height instead of a ratio.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="cm", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="texture", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tintColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="width", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="height", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="vAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hAlign", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "textureFix", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_textureFix);
            // textureStretch has no size and no alignment, so its margins move up to indices 4 to
            // 7.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="cm", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="texture", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tintColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "textureStretch", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_textureStretch);
            // icon puts vAlign and hAlign before the margins, unlike the texture signatures;
            // Hnd_icon reads them in this order.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="iconName", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scale", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="vAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "icon", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_icon);
            // multiicon starts with an int count at index 0, so every later value sits one index
            // further than in icon.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="iconCount", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="iconName", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scale", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="vAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hAlign", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "multiicon", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_multiicon);
            // This is the full sprite form with 8 values; constraintLevel at index 7 is present
            // only here.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="spriteId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetX", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetY", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleW", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleH", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tintColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="constraintLevel", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "sprite", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_sprite);
            // Seven values: without constraintLevel the handler uses "Parent".
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="spriteId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetX", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetY", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleW", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleH", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tintColor", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "sprite", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_sprite);
            // Six values: tint also falls back, to "#FFFFFF".
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="spriteId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetX", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetY", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleW", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleH", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "sprite", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_sprite);
            // Five values: the scale pair is still given, and transparency falls back to 0.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="spriteId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetX", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetY", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleW", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="scaleH", ElementType = "float", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "sprite", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_sprite);
            // This is the shortest form, with spriteId and offsets only. No form registers 4
            // values, so the handler reads the scale pair at indices 3 and 4 together.
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="spriteId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetX", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="offsetY", ElementType = "int", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "sprite", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_sprite);
        }

        /// <summary>
        /// Handles textureFix and reads all 12 arguments by index, so it needs the full registered
        /// list. The method, ct and threadId arguments go unused in every handler of this class.
        /// </summary>
        public static VariableValue Hnd_textureFix(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string cmId = parameters[0].CastToString();
            string texture = parameters[1].CastToString();
            string tintColor = parameters[2].CastToString();
            float transparency = parameters[3].CastToFloat();
            int width = parameters[4].CastToInt();
            int height = parameters[5].CastToInt();
            int marginL = parameters[6].CastToInt();
            int marginT = parameters[7].CastToInt();
            int marginR = parameters[8].CastToInt();
            int marginB = parameters[9].CastToInt();
            string vAlign = parameters[10].CastToString();
            string hAlign = parameters[11].CastToString();

            // The full name is needed because an unqualified Texture inside this class refers to
            // this class, not to the creator class.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureAtSize(
                cmId, texture, tintColor, transparency,
                width, height, marginL, marginT, marginR, marginB, vAlign, hAlign);
            // The id from the creator is returned unchanged as a script string, so scripts can
            // pass it on to later calls.
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(cmEId);
            return result;
        }

        /// <summary>
        /// Handles textureStretch. It reads only eight values and passes no size or alignment,
        /// leaving placement to the margins.
        /// </summary>
        public static VariableValue Hnd_textureStretch(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string cmId = parameters[0].CastToString();
            string texture = parameters[1].CastToString();
            string tintColor = parameters[2].CastToString();
            float transparency = parameters[3].CastToFloat();
            int marginL = parameters[4].CastToInt();
            int marginT = parameters[5].CastToInt();
            int marginR = parameters[6].CastToInt();
            int marginB = parameters[7].CastToInt();

            // The arguments are forwarded in the order they were read: the content id, texture,
            // tint and transparency, then left, top, right and bottom margins.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureStretchedToFill(
                cmId, texture, tintColor, transparency, marginL, marginT, marginR, marginB);
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(cmEId);
            return result;
        }

        /// <summary>
        /// Handles texture and differs from Hnd_textureFix only in treating indices 4 and 5 as a
        /// ratio, which it hands to CreateTextureScaled.
        /// </summary>
        public static VariableValue Hnd_texture(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string cmId = parameters[0].CastToString();
            string texture = parameters[1].CastToString();
            string tintColor = parameters[2].CastToString();
            float transparency = parameters[3].CastToFloat();
            int ratioWidth = parameters[4].CastToInt();
            int ratioHeight = parameters[5].CastToInt();
            int marginL = parameters[6].CastToInt();
            int marginT = parameters[7].CastToInt();
            int marginR = parameters[8].CastToInt();
            int marginB = parameters[9].CastToInt();
            string vAlign = parameters[10].CastToString();
            string hAlign = parameters[11].CastToString();

            // Ratio values go in before the margins, and the alignments go last, matching the
            // registered order.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureScaled(
                cmId, texture, tintColor, transparency, ratioWidth, ratioHeight, marginL, marginT, marginR, marginB, vAlign, hAlign);
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(cmEId);
            return result;
        }

        /// <summary>
        /// Handles icon. It takes no content id, so the only input to placement is the scale, the
        /// margins and the alignments.
        /// </summary>
        public static VariableValue Hnd_icon(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string iconName = parameters[0].CastToString();
            float scale = parameters[1].CastToFloat();
            string vAlign = parameters[2].CastToString();
            string hAlign = parameters[3].CastToString();
            int marginL = parameters[4].CastToInt();
            int marginT = parameters[5].CastToInt();
            int marginR = parameters[6].CastToInt();
            int marginB = parameters[7].CastToInt();

            // The call order differs from the read order: the margins come before vAlign and
            // hAlign, so swapping them here would pair strings with int slots.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconName, scale, marginL, marginT, marginR, marginB, vAlign, hAlign);
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(cmEId);
            return result;
        }

        /// <summary>
        /// Handles multiicon by reading nine values by position and forwarding them to
        /// CreateMultiIcon.
        /// </summary>
        public static VariableValue Hnd_multiicon(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            int count = parameters[0].CastToInt();
            string tooltipText = parameters[1].CastToString();
            float tooltipSzie = parameters[2].CastToFloat();
            string tooltipColor = parameters[3].CastToString();
            string tooltipTextColor = parameters[4].CastToString();
            int marginL = parameters[5].CastToInt();
            int marginT = parameters[6].CastToInt();
            int marginR = parameters[7].CastToInt();
            int marginB = parameters[8].CastToInt();

            // The two colour strings read at indices 3 and 4 go last in the call, after the four
            // margins; the count and the values at indices 1 and 2 go first.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateMultiIcon(
                count, tooltipText, tooltipSzie, marginL, marginT, marginR, marginB, tooltipColor, tooltipTextColor);
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(cmEId);
            return result;
        }

        /// <summary>
        /// Handles all five sprite registrations. Indices 0 to 2 are always read; each later value
        /// is read only when the argument count reaches it, and otherwise its default is used.
        /// </summary>
        public static VariableValue Hnd_sprite(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string spriteIdId = parameters[0].CastToString();
            int offsetX = parameters[1].CastToInt();
            int offsetY = parameters[2].CastToInt();
            // The scale defaults to 1 on both axes for the 3-argument form.
            float scaleW = 1;
            float scaleH = 1;
            // Count above 3 means at least the 5-value form, so indices 3 and 4 are read together.
            // For example, with 5 arguments the scales come from the script while transparency,
            // tint and constraint keep their defaults.
            if (parameters.Count > 3)
            {
                scaleW = parameters[3].CastToFloat();
                scaleH = parameters[4].CastToFloat();
            }
            // Transparency defaults to 0 unless a sixth value is given.
            float transparency = 0;
            if (parameters.Count > 5)
            {
                transparency = parameters[5].CastToFloat();
            }
            // The tint is kept as a string and passed as is; the default is "#FFFFFF".
            string tintColor = "#FFFFFF";
            if (parameters.Count > 6)
            {
                tintColor = parameters[6].CastToString();
            }
            // Only the 8-value form replaces "Parent". With 3 arguments the creator receives
            // scales 1 and 1, transparency 0, tint "#FFFFFF" and "Parent".
            string constraintLevel = "Parent";
            if (parameters.Count > 7)
            {
                constraintLevel = parameters[7].CastToString();
            } 

            // The resolved values, given or default, are passed in the same order as the full
            // 8-value signature.
            string cmEId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateSpriteScaled(
                spriteIdId, offsetX, offsetY, scaleW, scaleH, transparency, tintColor, constraintLevel);
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(cmEId);
            return result;
        }
    }
}
