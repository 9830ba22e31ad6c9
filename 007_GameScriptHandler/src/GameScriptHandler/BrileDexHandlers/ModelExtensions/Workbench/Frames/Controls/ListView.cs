/*
 * Makes list-view operations callable from scripts. RegisterModules adds five named entries to the
 * "modules.workbench.frames" solver group, each pairing a documented parameter list with a Hnd_
 * method. When a script calls one of these names, its handler reads the arguments from the list by
 * position and casts them. It then forwards them to
 * GameScriptHandler.Modules.Workbench.Frames.ListView and wraps any result in a typed
 * VariableValue. The declared parameter order is the contract between the two halves: every
 * handler's indices must match the order registered here, and RegisterModules must have run before
 * scripts can resolve these names.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class ListView
    {
        /// <summary>
        /// One local list is reused for every registration. ToArray copies the current list into a
        /// new array before the variable is pointed at the next list, so each entry keeps its own
        /// parameters.
        /// </summary>
        public static void RegisterModules()
        {
            List<RalveTra.DocumentedParameter> pars = null;
            // Ten parameters, in the order Hnd_listView reads them: index 0 is X and index 9 is
            // cellHeight. Reordering or inserting here without changing the handler would feed
            // values to the wrong arguments.
            pars = new List<RalveTra.DocumentedParameter>() 
            {
                new RalveTra.DocumentedParameter(){ ElementName = "X", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "Y", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "alignmentName", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "width", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "height", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "drawingMethod", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "drawingMethodParameter", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "backcolorTransparency", ElementDocumentation = "", ElementType="float"},
                new RalveTra.DocumentedParameter(){ ElementName = "cellWidth", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "cellHeight", ElementDocumentation = "", ElementType="int"},
            };
            // The ElementName is the name scripts call; the solver is given Hnd_listView as the
            // code to run for it.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"listView", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_listView);

            // listViewId is declared first and frameId second, matching parameters[0] and
            // parameters[1] in Hnd_toListView.
            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "listViewId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "frameId", ElementDocumentation = "", ElementType="string"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"toListView", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_toListView);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "frameId", ElementDocumentation = "", ElementType="string"},
            };
            // getListviewScroll and setListviewScroll both take the frame id first; the setter
            // adds the int value at index 1.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"getListviewScroll", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_getListviewScroll);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "frameId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "value", ElementDocumentation = "", ElementType="int"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"setListviewScroll", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_setListviewScroll);
            
            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "frameId", ElementDocumentation = "", ElementType="string"},
            };
            // clear takes only a frame id, which Hnd_clear passes straight to ClearListView.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"clear", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_clear);
        }

        /// <summary>
        /// The method, ct and threadId arguments are not read; all the work is done in one
        /// synchronous call. The list must hold at least ten entries, because indexing past the end
        /// of a List throws ArgumentOutOfRangeException.
        /// </summary>
        public static RalveTra.VariableValue Hnd_listView(  string method, List<RalveTra.VariableValue> parameters,System.Threading.CancellationToken ct, string threadId)
        {
            int X = parameters[0].CastToInt();
            int Y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int height = parameters[4].CastToInt();
            string drawingMethod = parameters[5].CastToString();
            string drawingMethodParameter = parameters[6].CastToString();
            // backcolorTransparency is the only float in the set and is read with CastToFloat
            // rather than CastToInt.
            float backcolorTransparency = parameters[7].CastToFloat();
            int cellWidth = parameters[8].CastToInt();
            int cellHeight = parameters[9].CastToInt();

            // The module class is named in full because, inside this class, a bare ListView would
            // resolve to this handler class itself. The string it returns is passed back to the
            // script as a "string" value.
            string ret = GameScriptHandler.Modules.Workbench.Frames.ListView.CreateListView(X, Y, alignmentName, width, height, drawingMethod, drawingMethodParameter, backcolorTransparency, cellWidth, cellHeight);
            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturn.SetValue(ret);
            return toReturn;
        }
        /// <summary>
        /// Returns null, so the script call yields no value.
        /// </summary>
        public static RalveTra.VariableValue Hnd_toListView(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var listViewId = parameters[0].CastToString();
            var frameId = parameters[1].CastToString();
            GameScriptHandler.Modules.Workbench.Frames.ListView.ToListView(listViewId, frameId);
            return null;
        }        
        public static RalveTra.VariableValue Hnd_clear(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            GameScriptHandler.Modules.Workbench.Frames.ListView.ClearListView(parameters[0].CastToString());

            return null;
        }

        /// <summary>
        /// Wraps the module's scroll position as a script "int" value. Creating the wrapper before
        /// the call does not affect the result.
        /// </summary>
        public static RalveTra.VariableValue Hnd_getListviewScroll(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var frameId = parameters[0].CastToString();

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            int value = GameScriptHandler.Modules.Workbench.Frames.ListView.GetListViewScroll(frameId);
            toReturn.SetValue(value);
            return toReturn;
        }

        public static RalveTra.VariableValue Hnd_setListviewScroll(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var frameId = parameters[0].CastToString();
            int value = parameters[1].CastToInt();

            // The script receives the value SetListViewScroll returns, not the one it asked for.
            // If the module reports a different number than was requested, that reported number is
            // what comes back.
            value = GameScriptHandler.Modules.Workbench.Frames.ListView.SetListViewScroll(frameId, value);

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturn.SetValue(value);
            return toReturn;
        }
    }
}
