/*
 * Lets scripts place progress bar controls on the active workbench's content area. RegisterModules
 * registers two commands under modules.workbench.content. The fixed-size variant inserts width and
 * height after transparency, which moves every later argument two positions along. Each handler
 * casts its arguments by position and parses the two alignment strings. It then builds,
 * initialises and loads a progress bar control, and stores it in ContentBench under a new GUID
 * string. The handler returns that string as the script result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using BrileDexManager;
using System.Threading;
using GameScriptHandler.BrileDexHandlers.Helpers;


namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Content
{
    static class Pbar
    {
        public static void RegisterModules()
        {

            // pbar(backgroundcolor, valueColor, value, transparency, marginL, marginT, marginR, marginB, vAlign, hAlign)
            List<DocumentedParameter> doc;
            // The order here defines the handler's indexes: the colours are at 0 and 1, value at
            // 2, transparency at 3, margins at 4 to 7, vAlign at 8 and hAlign at 9.
            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter() {ElementName = "backgroundColor", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "valueColor", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "value", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "transparency", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginL", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginT", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginR", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginB", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "vAlign", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "hAlign", ElementType = "string", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.workbench.content", new Documented
            {
                ElementName = "pbar",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_pbar);

            // Same as pbar, with width and height inserted at positions 4 and 5. The margins
            // therefore run from 6 to 9 and the alignments sit at 10 and 11.
            doc = new List<DocumentedParameter>
            {
                new DocumentedParameter() {ElementName = "backgroundColor", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "valueColor", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "value", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "transparency", ElementType = "float", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "width", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "height", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginL", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginT", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginR", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "marginB", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "vAlign", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() {ElementName = "hAlign", ElementType = "string", ElementDocumentation = "" }
            };
            Solver.Instance.RegisterSolver("modules.workbench.content", new Documented
            {
                ElementName = "pbarFix",
                ElementDocumentation = ""
            }, doc.ToArray(), Hnd_pbarFix);
        }


        public static VariableValue Hnd_pbar(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Positions 0 to 9 are read in registration order. Fewer than ten arguments makes the
            // indexer throw ArgumentOutOfRangeException before any control is built.
            string bgC = parameters[0].CastToString();
            string valC = parameters[1].CastToString();
            float val = parameters[2].CastToFloat();
            float alpha = parameters[3].CastToFloat();
            int marginL = parameters[4].CastToInt();
            int marginT = parameters[5].CastToInt();
            int marginR = parameters[6].CastToInt();
            int marginB = parameters[7].CastToInt();
            // The local named hAlign receives index 8, which is registered as vAlign, and the
            // local vAlign receives index 9, which is registered as hAlign.
            string hAlign = parameters[8].CastToString();
            string vAlign = parameters[9].CastToString();

            //vars
            GameData.AllGameData allGameData;
            // The shared game data is fetched once, after the arguments are read, and is used
            // below to reach the active workbench.
            allGameData = GameData.Singleton.Instance.GameData;

            //process
            GuiCommons.Types.EVerticalAlignment vAlignVal;
            GuiCommons.Types.EHorizontalAlignment hAlignVal;

            // The locals are swapped back here. Index 8 (the registered vAlign) is parsed as the
            // vertical alignment and index 9 as the horizontal one, so the registered order ends
            // up applied correctly.
            vAlignVal = Enums.Parse_EVerticalAlignment(hAlign);
            hAlignVal = Enums.Parse_EHorizontalAlignment(vAlign);


            // Margins are passed to Sides as left, top, right, bottom, matching marginL to marginB
            // at positions 4 to 7.
            GuiControls.ContentV2.Progressbar100Basic pbar = new GuiControls.ContentV2.Progressbar100Basic()
            {
                BackgroundColor = bgC,
                Margins = new GuiCommons.Types.Sides(marginL, marginT, marginR, marginB),
                Transparency = alpha,
                ValueColor = valC,
                Value = val,
                VAlign = vAlignVal,
                HAlign = hAlignVal
            };
            // Init and then LoadContent both run before the control is stored, so the bench only
            // ever holds a bar that has been set up.
            pbar.Init();
            pbar.LoadContent();


            // A new GUID string per call gives each bar its own key, so two identical calls store
            // two entries under different ids.
            string id = Guid.NewGuid().ToString();

            // The bar goes to whichever bench is active at the moment of the call.
            allGameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, pbar);
            // The id is returned as a string-typed VariableValue, built with the constructor and
            // SetValue instead of FromString.
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(id);
            return returnValue;
        }


        /// <summary>
        /// Follows the same flow as Hnd_pbar but builds the fixed-size control, with width and
        /// height taken from positions 4 and 5.
        /// </summary>
        public static VariableValue Hnd_pbarFix(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string backgroundColor = parameters[0].CastToString();
            string valueColor = parameters[1].CastToString();
            float value = parameters[2].CastToFloat();
            float alpha = parameters[3].CastToFloat();
            int width = parameters[4].CastToInt();
            int height = parameters[5].CastToInt();
            int marginL = parameters[6].CastToInt();
            int marginT = parameters[7].CastToInt();
            int marginR = parameters[8].CastToInt();
            int marginB = parameters[9].CastToInt();
            // As in Hnd_pbar, the local hAlign holds the registered vAlign argument (index 10) and
            // the local vAlign holds index 11. The parse calls below undo the swap.
            string hAlign = parameters[10].CastToString();
            string vAlign = parameters[11].CastToString();

            //vars
            GameData.AllGameData allGameData;
            allGameData = GameData.Singleton.Instance.GameData;

            //process
            GuiCommons.Types.EVerticalAlignment vAlignVal;
            GuiCommons.Types.EHorizontalAlignment hAlignVal;

            vAlignVal = Enums.Parse_EVerticalAlignment(hAlign);
            hAlignVal = Enums.Parse_EHorizontalAlignment(vAlign);


            // FixWidth and FixHeight receive the width and height read at indexes 4 and 5. The
            // remaining properties are set exactly as for the basic bar.
            GuiControls.ContentV2.Progressbar100BasicFix pbar = new GuiControls.ContentV2.Progressbar100BasicFix()
            {
                BackgroundColor = backgroundColor,
                Margins = new GuiCommons.Types.Sides(marginL, marginT, marginR, marginB),
                Transparency = alpha,
                ValueColor = valueColor,
                Value = value,
                VAlign = vAlignVal,
                HAlign = hAlignVal,
                FixWidth = width,
                FixHeight = height
            };
            pbar.Init();
            pbar.LoadContent();


            // Each fixed-size bar also gets its own GUID key, which is then returned to the
            // script.
            string id = Guid.NewGuid().ToString();

            allGameData.WorkbenchManager.ActiveBench.ContentBench.Set(id, pbar);
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(id);
            return returnValue;
        }
    }
}
