/*
 * Publishes the UI asset setup calls (texture and colorset sheets, textures, colorsets and their
 * parts, colorset preferences and fonts) to scripts. Each is registered under the "modules.ui"
 * group with Solver.Instance, pairing a name and an ordered list of typed parameters with a
 * handler delegate. When a script calls one, the handler gets the arguments as a positional
 * List<VariableValue>. It converts each with the CastTo* method that matches the declared type and
 * forwards them, in the same order, to GameScriptHandler.Modules.DirectUI.Initialization. No state
 * is kept here, and RegisterModules must run before any handler can be reached. Every handler but
 * getColorsetBorder returns null, giving the script no value back.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using BrileDexManager;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI
{
    /// <summary>
    /// Holds only static members: one registration method plus one handler per script function.
    /// </summary>
    public static class Initialization
    {
        /// <summary>
        /// Builds the parameter description for each script function and registers it with its
        /// handler. The position of each DocumentedParameter in a list is the index its handler
        /// reads, so reordering a list without reordering the handler's reads would swap arguments.
        /// </summary>
        public static void RegisterModules()
        {
            // Each list is built fresh and turned into an array with ToArray before the variable
            // is reassigned, so every registration gets its own parameter array.
            List<DocumentedParameter> pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "assetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "resourceFile", ElementType = "string", ElementDocumentation = "" },
            };
            // Two strings: Hnd_registerTexturesSheet reads the asset name from index 0 and the
            // resource file from index 1.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerTexturesSheet", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerTexturesSheet);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "assetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "textureName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "left", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "top", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
            };
            // Six parameters, two names then four ints, read by Hnd_registerTexture from indices 0
            // through 5. For example, a call ("ui", "btn", 0, 32, 64, 16) passes left 0, top 32,
            // width 64 and height 16.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerTexture", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerTexture);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "assetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "resourceFile", ElementType = "string", ElementDocumentation = "" },
            };
            // Same shape as registerTexturesSheet: an asset name and a resource file, both
            // strings.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerColorsetSheet", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerColorsetSheet);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "assetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "colorsetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "xBlock", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "yBlock", ElementType = "int", ElementDocumentation = "" },
            };
            // xBlock and yBlock are ints at indices 2 and 3, after the two names.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerColorset", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerColorset);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "assetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "colorsetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "state", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "x", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "y", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "hIndent", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "vIndent", ElementType = "int", ElementDocumentation = "" },
            };
            // Nine parameters, the largest list here: three strings (asset, colorset, state)
            // followed by six ints. Hnd_registerColorsetPart reads index 2 as a string, so state
            // must stay third.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerColorsetPart", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerColorsetPart);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "colorsetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "side", ElementType = "string", ElementDocumentation = "" },
            };
            // Registered like the others, but its handler always throws, so any script call to
            // getColorsetBorder fails with ThisLegacyMethodShouldNotBeUsedException.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "getColorsetBorder", ElementDocumentation = "" }, pList.ToArray(), Hnd_getColorsetBorder);

            pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "colorsetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "compactor", ElementType = "float", ElementDocumentation = "" },
            };
            // compactor is declared float and is read with CastToFloat, unlike the int parameters
            // of the colorset calls around it.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "setColorsetPreferredCompactor", ElementDocumentation = "" }, pList.ToArray(), Hnd_setColorsetPreferredCompactor);

			pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "colorsetName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "left", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "top", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "right", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "bottom", ElementType = "int", ElementDocumentation = "" },
            };
            // Four ints follow the colorset name in left, top, right, bottom order, and the
            // handler passes them on in that same order.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "setColorsetPreferredPaddings", ElementDocumentation = "" }, pList.ToArray(), Hnd_setColorsetPreferredPaddings);

			pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "fontName", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "resourceFile", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "scale", ElementType = "float", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "spacer", ElementType = "string", ElementDocumentation = "" },
			};
            // Four parameters: font name, resource file, float scale and string spacer.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerFont", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerFont);

			pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "fontName", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "resourceFile", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "size", ElementType = "int", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "scale", ElementType = "float", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "spacer", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "mustSimulateOutline", ElementType = "bool", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "defaultCharacter", ElementType = "int", ElementDocumentation = "" },
			};
            // Extends registerFont with an int size between resource file and scale, plus
            // mustSimulateOutline and defaultCharacter at the end. As a result, scale moves to
            // index 3 and spacer to index 4.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerDynamicFont", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerDynamicFont);

			pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "fontName", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "resourceFile", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "scale", ElementType = "float", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "spacer", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "mustSimulateOutline", ElementType = "bool", ElementDocumentation = "" },
			};
            // Same as registerFont with mustSimulateOutline appended at index 4; there is no size
            // or default character.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerTTFont", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerTTFont);

			pList = new List<DocumentedParameter>() {
                new DocumentedParameter() { ElementName = "fontName", ElementType = "string", ElementDocumentation = "" },
				new DocumentedParameter() { ElementName = "baseName", ElementType = "string", ElementDocumentation = "" },
			};
            // Two strings: the font name and the baseName it is tied to.
            Solver.Instance.RegisterSolver("modules.ui", new Documented() { ElementName = "registerFontRedirect", ElementDocumentation = "" }, pList.ToArray(), Hnd_registerFontRedirect);
        }

        /// <summary>
        /// Like every handler here, it ignores method, ct and threadId and relies on parameters
        /// holding at least as many entries as the registered list. A shorter list makes the List
        /// indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public static VariableValue Hnd_registerTexturesSheet(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.DirectUI.Initialization.RegisterTexturesSheet(parameters[0].CastToString(), parameters[1].CastToString());
            return null;
        }

        public static VariableValue Hnd_registerTexture(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Indices 2 to 5 are converted with CastToInt in left, top, width, height order.
            GameScriptHandler.Modules.DirectUI.Initialization.RegisterTexture(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToInt(), parameters[3].CastToInt(), parameters[4].CastToInt(), parameters[5].CastToInt());
            return null;
        }

        public static VariableValue Hnd_registerColorsetSheet(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.DirectUI.Initialization.RegisterColorsetSheet(parameters[0].CastToString(), parameters[1].CastToString());
            return null;
        }

        public static VariableValue Hnd_registerColorset(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.DirectUI.Initialization.RegisterColorset(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToInt(), parameters[3].CastToInt());
            return null;
        }

        public static VariableValue Hnd_registerColorsetPart(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Index 2 stays a string (state), and indices 3 to 8 become the ints x, y, width,
            // height, hIndent and vIndent.
            GameScriptHandler.Modules.DirectUI.Initialization.RegisterColorsetPart(parameters[0].CastToString(), parameters[1].CastToString(), parameters[2].CastToString(), parameters[3].CastToInt(), parameters[4].CastToInt(), parameters[5].CastToInt(), parameters[6].CastToInt(), parameters[7].CastToInt(), parameters[8].CastToInt());
            return null;
        }

        public static VariableValue Hnd_getColorsetBorder(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Throws on every call before touching parameters, so the number and types of the
            // arguments make no difference.
            throw new GuiCommons.Exceptions.ThisLegacyMethodShouldNotBeUsedException();
        }

        public static VariableValue Hnd_setColorsetPreferredCompactor(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Arguments are unpacked into locals first and then forwarded in one call, with the
            // same effect as the inline casts in the earlier handlers.
            string colorsetName = parameters[0].CastToString();
            float compactor = parameters[1].CastToFloat();
            // Maps the script name setColorsetPreferredCompactor to SetColorsetPreferedCompactor
            // on the module.
            GameScriptHandler.Modules.DirectUI.Initialization.SetColorsetPreferedCompactor(colorsetName, compactor);
            return null;
        }

        public static VariableValue Hnd_setColorsetPreferredPaddings(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
			string colorsetName = parameters[0].CastToString();
            int left = parameters[1].CastToInt();
            int top = parameters[2].CastToInt();
            int right = parameters[3].CastToInt();
            int bottom = parameters[4].CastToInt();
            // Passes the four paddings in the same left, top, right, bottom order they were read.
            GameScriptHandler.Modules.DirectUI.Initialization.SetColorsetPreferredPaddings(colorsetName, left, top, right, bottom);
            return null;
        }

        public static VariableValue Hnd_registerFont(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fontName = parameters[0].CastToString();
			string resourceFile = parameters[1].CastToString();
            // scale is read as a float from index 2, while spacer stays a string at index 3.
            float scale = parameters[2].CastToFloat();
			string spacer = parameters[3].CastToString();
			GameScriptHandler.Modules.DirectUI.Initialization.RegisterFont(fontName, resourceFile, scale, spacer);
            return null;
        }

        public static VariableValue Hnd_registerDynamicFont(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fontName = parameters[0].CastToString();
			string resourceFile = parameters[1].CastToString();
            // size sits at index 2 here, which places scale and spacer one index later than in
            // Hnd_registerFont.
            int size = parameters[2].CastToInt();
            float scale = parameters[3].CastToFloat();
			string spacer = parameters[4].CastToString();
			// The outline flag is converted with CastToBool and defaultCharacter with CastToInt,
			// matching the bool and int types in the registration.
			bool mustSimulateOutline = parameters[5].CastToBool();
            int defaultCharacter = parameters[6].CastToInt();
			GameScriptHandler.Modules.DirectUI.Initialization.RegisterDynamicFont(fontName, resourceFile, size, scale, spacer, mustSimulateOutline, defaultCharacter);
            return null;
        }

        public static VariableValue Hnd_registerTTFont(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fontName = parameters[0].CastToString();
			string resourceFile = parameters[1].CastToString();
            float scale = parameters[2].CastToFloat();
			string spacer = parameters[3].CastToString();
			// Here the outline flag is at index 4, since this form has no size parameter.
			bool mustSimulateOutline = parameters[4].CastToBool();
			GameScriptHandler.Modules.DirectUI.Initialization.RegisterTTFont(fontName, resourceFile, scale, spacer, mustSimulateOutline);
            return null;
        }

        public static VariableValue Hnd_registerFontRedirect(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string fontName = parameters[0].CastToString();
			string baseName = parameters[1].CastToString();
			// Forwards both names unchanged, fontName first.
			GameScriptHandler.Modules.DirectUI.Initialization.RegisterFontRedirect(fontName, baseName);
            return null;
        }
    }
}
