/*
 * Exposes chart content to scripts under the "modules.workbench.content" group. The chart call
 * builds a chart and returns a fresh GUID string as its handle. The other calls take that handle
 * as their first argument and either clear the chart or append bars to it. The handle is only a
 * key into the ContentBench of the workbench that is active at each call, so a chart must be
 * created and later addressed while the same bench is active. Every handler reads its arguments by
 * position, so each registered parameter list must keep the order its handler indexes.
 */
using GameScriptHandler.BrileDexHandlers.Helpers;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.Types;
using GuiCommons;
using GuiControls.Content;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content.Content
{
    /// <summary>
    /// Holds no state; the registered handlers reach shared data only through the game data
    /// singleton and its active workbench.
    /// </summary>
    static class Chart
    {
        /// <summary>
        /// Registers one parameter list per script function, each paired with its handler.
        /// methodParameters is reassigned between registrations, and each list is copied with
        /// ToArray before the next reassignment. chartAddBarEx is registered twice, with 12 and
        /// then 11 parameters, against the same handler, which tells the two forms apart by
        /// argument count.
        /// </summary>
        public static void RegisterModules()
        {
            // The four margins are listed left, top, right, bottom, the same order Hnd_chart
            // passes them to Sides.
            var methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="width", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="height", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginL", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginT", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginR", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="marginB", ElementType = "int", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "chart", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_chart);
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="chartId", ElementType = "string", ElementDocumentation = "" }
                };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "chartClear", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_chartClear);
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="chartId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="X1", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="Y1", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="X2", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="Y2", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="barColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="thicknes", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                };
            // chartAddBar has no hover colour, action or tooltip, so its handler fills those slots
            // with fixed values.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "chartAddBar", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_chartAddBar);
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="chartId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="X1", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="Y1", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="X2", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="Y2", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="barColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="thicknes", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hoveredColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="linkedAction", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tooltipText", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tooltipTextColor", ElementType = "string", ElementDocumentation = "" }
                };
            // This is the long form of chartAddBarEx; the trailing tooltipTextColor at index 11 is
            // what the handler checks for.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "chartAddBarEx", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_chartAddBarEx);
            methodParameters = new List<DocumentedParameter> {
                    new DocumentedParameter {  ElementName ="chartId", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="X1", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="Y1", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="X2", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="Y2", ElementType = "int", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="barColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="thicknes", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="transparency", ElementType = "float", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="hoveredColor", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="linkedAction", ElementType = "string", ElementDocumentation = "" },
                    new DocumentedParameter {  ElementName ="tooltipText", ElementType = "string", ElementDocumentation = "" }
                };
            // This is the short form of chartAddBarEx, without tooltipTextColor; with 11 arguments
            // the handler falls back to "#FFFFFF" and passes false for the tooltip colour flag.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.content", new Documented { ElementName = "chartAddBarEx", ElementDocumentation = "" },
                methodParameters.ToArray(), Hnd_chartAddBarEx);
        }

        /// <summary>
        /// Creates the chart, stores it under a new id and returns that id. The method, ct and
        /// threadId arguments are not used here or in the other chart handlers.
        /// </summary>
        public static VariableValue Hnd_chart(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            int w = parameters[0].CastToInt();
            int h = parameters[1].CastToInt();
            int ml = parameters[2].CastToInt();
            int mt = parameters[3].CastToInt();
            int mr = parameters[4].CastToInt();
            int mb = parameters[5].CastToInt();
            var EDRunner = GameData.Singleton.Instance.GameData;
            // Width and height are only preferred sizes; the margins go into Sides in left, top,
            // right, bottom order.
            var chart = new ChartContentNew
            {
                PreferedWidth = w, PreferedHeight = h,
                Margins = new Sides(ml, mt, mr, mb)
            };
            // A new GUID per call gives each chart its own key, even when two charts are created
            // with identical arguments.
            string id = System.Guid.NewGuid().ToString();
            // The chart is stored in the bench active at this moment; later handlers look it up
            // through whichever bench is active when they run.
            EDRunner.WorkbenchManager.ActiveBench.ContentBench.Set(id, chart);
            // The id goes back to the script as a string value, which scripts then pass as
            // chartId.
            VariableValue result = new VariableValue(new ValueTypeDef("string"));
            result.SetValue(id);
            return result;
        }

        public static VariableValue Hnd_chartClear(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            // An explicit cast on a stored object of any other type throws at run time, so chartId
            // must refer to content of the cast type.
            string cId = parameters[0].CastToString();
            var EDRunner = GameData.Singleton.Instance.GameData;
            ((ChartContentOld)EDRunner.WorkbenchManager.ActiveBench.ContentBench.Get(cId)).ClearLinesData();
            // Returns null, so the script call yields no value.
            return null;
        }

        public static VariableValue Hnd_chartAddBar(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string cId = parameters[0].CastToString();
            int x1 = parameters[1].CastToInt();
            int y1 = parameters[2].CastToInt();
            int x2 = parameters[3].CastToInt();
            int y2 = parameters[4].CastToInt();
            string bc = parameters[5].CastToString();
            float bth = parameters[6].CastToFloat();
            float bt = parameters[7].CastToFloat();
            var EDRunner = GameData.Singleton.Instance.GameData;
            // The parsed bar colour is passed in both colour slots, the action and tooltip are
            // empty strings, the tooltip flag is false and the tooltip text colour is white.
            var bbc = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_Color(bc);
            ((ChartContentNew)EDRunner.WorkbenchManager.ActiveBench.ContentBench.Get(cId)).AddLinesData(x1, y1, x2, y2, bbc, bth, bt, bbc, "", null, "", false, Color.White);
            // Returns null, as chartClear does.
            return null;
        }


        /// <summary>
        /// Serves both chartAddBarEx registrations. Indices 0 to 10 are always read; index 11 is
        /// read only when it exists.
        /// </summary>
        public static VariableValue Hnd_chartAddBarEx(string method, List<VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string cId = parameters[0].CastToString();
            int x1 = parameters[1].CastToInt();
            int y1 = parameters[2].CastToInt();
            int x2 = parameters[3].CastToInt();
            int y2 = parameters[4].CastToInt();
            string bc = parameters[5].CastToString();
            float bth = parameters[6].CastToFloat();
            float bt = parameters[7].CastToFloat();
            string hc = parameters[8].CastToString();
            string la = parameters[9].CastToString();
            string tt = parameters[10].CastToString();
            // Default tooltip text colour for the 11-argument form.
            string ttc = "#FFFFFF";
            // With 12 arguments ddt is true and ttc comes from index 11. With 11 arguments ddt is
            // false and ttc stays "#FFFFFF". The same flag is passed on to AddLinesData.
            bool ddt = parameters.Count >= 12;
            if (ddt)
            {
                ttc = parameters[11].CastToString();
            }
            var EDRunner = GameData.Singleton.Instance.GameData;
            // All three colour strings are parsed, including the default "#FFFFFF" when no tooltip
            // colour was given.
            var ttbc = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_Color(ttc);
            var bbc = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_Color(bc);
            // The call passes the bar colour, thickness and transparency, then the hover colour,
            // linked action, a null argument, the tooltip text, the ddt flag and the tooltip text
            // colour.
            var bbhc = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_Color(hc);
            ((ChartContentNew)EDRunner.WorkbenchManager.ActiveBench.ContentBench.Get(cId)).AddLinesData(x1, y1, x2, y2, 
                bbc, bth, bt, bbhc, la, null, tt, ddt, ttbc);
            // Returns null, so adding a bar yields no value to the script.
            return null;
        }
    }
}
