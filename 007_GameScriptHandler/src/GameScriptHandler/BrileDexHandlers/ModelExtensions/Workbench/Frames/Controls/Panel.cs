/*
 * Makes panels and scrollable panels usable from scripts. RegisterModules adds eleven entries to
 * the "modules.workbench.frames" solver group. The creation entries return a string from the
 * module, and the other entries take such an id as their first argument to query or change that
 * panel. They can toggle swipe handling, place a frame inside a panel, check for a scrollbar,
 * shift the panel's controls, or read and set its vertical and horizontal scroll. Every handler
 * reads its arguments by position and forwards them to
 * GameScriptHandler.Modules.Workbench.Frames.Panel, so each registered parameter order must match
 * the indices its handler uses.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    public static class Panel
    {
        public static void RegisterModules()
        {
            List<RalveTra.DocumentedParameter> pars = null;
            // Eight parameters, read by Hnd_panel at indexes 0 to 7; changing their order here
            // means changing the handler too.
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
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"panel", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_panel);

            // scrollpanel declares exactly the same eight parameters as panel. Only the module
            // method called differs: CreateScrollpanel instead of CreatePanel.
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
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() { ElementName = $"scrollpanel", ElementDocumentation = ""}, pars.ToArray(), Hnd_scrollpanel);


            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
            };
            // getHandlesSwipes takes one id and returns a "bool". setHandlesSwipes adds the bool
            // at index 1, and its handler stores the id in a local named panelId.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"getHandlesSwipes", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_GetHandlesSwipes);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "handlesSwipes", ElementDocumentation = "", ElementType="bool"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"setHandlesSwipes", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_SetHandlesSwipes);

            // The panel id comes first and the frame id second, matching parameters[0] and
            // parameters[1] in Hnd_toPanel.
            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "panelId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "frameId", ElementDocumentation = "", ElementType="string"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented() 
            { ElementName = $"toPanel", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_toPanel);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
            };
            // hasScrollbar takes only the scrollable panel id and returns a "bool" value.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"hasScrollbar", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_HasScrollbar);

            // offsetControls takes the panel id followed by x and y as ints, read at indexes 1 and
            // 2.
            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "panelId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "x", ElementDocumentation = "", ElementType="int"},
                new RalveTra.DocumentedParameter(){ ElementName = "y", ElementDocumentation = "", ElementType="int"},

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"offsetControls", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_offsetControls);



            // The vertical and horizontal scroll entries form two get/set pairs. Each getter takes
            // just the id; each setter adds the int value at index 1.
            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"getVScroll", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_getVScroll);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "value", ElementDocumentation = "", ElementType="int"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"setVScroll", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_setVScroll);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"getHScroll", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_getHScroll);

            pars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter(){ ElementName = "scrollablepanelId", ElementDocumentation = "", ElementType="string"},
                new RalveTra.DocumentedParameter(){ ElementName = "value", ElementDocumentation = "", ElementType="int"},
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames", new RalveTra.Documented()
            { ElementName = $"setHScroll", ElementDocumentation = ""},
            pars.ToArray(),
            Hnd_setHScroll);
        }

        /// <summary>
        /// The method, ct and threadId arguments are not read. The module is named in full because
        /// a bare Panel here would mean this handler class.
        /// </summary>
        public static RalveTra.VariableValue Hnd_panel(  string method, List<RalveTra.VariableValue> parameters,System.Threading.CancellationToken ct, string threadId)
        {
            int X = parameters[0].CastToInt();
            int Y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int height = parameters[4].CastToInt();
            string drawingMethod = parameters[5].CastToString();
            string drawingMethodParameter = parameters[6].CastToString();
            float backcolorTransparency = parameters[7].CastToFloat();            

            // The string CreatePanel returns is handed back to the script as a "string" value;
            // later calls take it as their id argument.
            string ret = GameScriptHandler.Modules.Workbench.Frames.Panel.CreatePanel( X,  Y,  alignmentName,  width,  height,  drawingMethod,  drawingMethodParameter,  backcolorTransparency);
            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturn.SetValue(ret);
            return toReturn;
        }

        /// <summary>
        /// Identical to Hnd_panel apart from calling CreateScrollpanel.
        /// </summary>
        public static RalveTra.VariableValue Hnd_scrollpanel(  string method, List<RalveTra.VariableValue> parameters,System.Threading.CancellationToken ct, string threadId)
        {
            int X = parameters[0].CastToInt();
            int Y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int height = parameters[4].CastToInt();
            string drawingMethod = parameters[5].CastToString();
            string drawingMethodParameter = parameters[6].CastToString();
            float backcolorTransparency = parameters[7].CastToFloat();            

            string ret = GameScriptHandler.Modules.Workbench.Frames.Panel.CreateScrollpanel( X,  Y,  alignmentName,  width,  height,  drawingMethod,  drawingMethodParameter,  backcolorTransparency);
            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturn.SetValue(ret);
            return toReturn;
        }

        /// <summary>
        /// The id is cast and passed inline without a local. The module's bool is wrapped as a
        /// script "bool" value.
        /// </summary>
        public static RalveTra.VariableValue Hnd_GetHandlesSwipes(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            bool val = GameScriptHandler.Modules.Workbench.Frames.Panel.GetHandlesSwipes(parameters[0].CastToString());

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("bool"));
            toReturn.SetValue(val);
            return toReturn;
        }

        /// <summary>
        /// Passes the id and flag through and returns null, so the script gets no value back.
        /// </summary>
        public static RalveTra.VariableValue Hnd_SetHandlesSwipes(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var panelId = parameters[0].CastToString();
            bool handlesSwipes = parameters[1].CastToBool();

            GameScriptHandler.Modules.Workbench.Frames.Panel.SetHandlesSwipes(panelId, handlesSwipes);
            return null;
        }


        /// <summary>
        /// Forwards the two ids in the same order they arrive and returns null.
        /// </summary>
        public static RalveTra.VariableValue Hnd_toPanel(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var panelId = parameters[0].CastToString();
            var frameId = parameters[1].CastToString();

            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(panelId, frameId);
            return null;
        }

        /// <summary>
        /// Wraps HasScrollbar's answer for the given id as a script "bool".
        /// </summary>
        public static RalveTra.VariableValue Hnd_HasScrollbar(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            bool val = GameScriptHandler.Modules.Workbench.Frames.Panel.HasScrollbar(parameters[0].CastToString());

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("bool"));
            toReturn.SetValue(val);
            return toReturn;
        }

        /// <summary>
        /// x and y are passed to OffsetControls unchanged, and null is returned.
        /// </summary>
        public static RalveTra.VariableValue Hnd_offsetControls(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var panelId = parameters[0].CastToString();
            int x = parameters[1].CastToInt();
            int y = parameters[2].CastToInt();

            GameScriptHandler.Modules.Workbench.Frames.Panel.OffsetControls(panelId, x, y);
            return null;
        }

        /// <summary>
        /// Wraps the vertical scroll position from GetVerticalScroll as a script "int".
        /// </summary>
        public static RalveTra.VariableValue Hnd_getVScroll(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var scrollablepanelId = parameters[0].CastToString();

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            int value = GameScriptHandler.Modules.Workbench.Frames.Panel.GetVerticalScroll(scrollablepanelId);
            toReturn.SetValue(value);
            return toReturn;
        }

        public static RalveTra.VariableValue Hnd_setVScroll(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var scrollablepanelId = parameters[0].CastToString();
            int value = parameters[1].CastToInt();

            // The script receives the number SetVerticalScroll returns, which replaces the
            // requested value before it is wrapped. If the module reports a different position
            // than was asked for, the reported one is returned.
            value = GameScriptHandler.Modules.Workbench.Frames.Panel.SetVerticalScroll(scrollablepanelId, value);

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturn.SetValue(value);
            return toReturn;
        }


        /// <summary>
        /// Same shape as Hnd_getVScroll, but reads GetHorizontalScroll.
        /// </summary>
        public static RalveTra.VariableValue Hnd_getHScroll(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var scrollablepanelId = parameters[0].CastToString();

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            int value = GameScriptHandler.Modules.Workbench.Frames.Panel.GetHorizontalScroll(scrollablepanelId);
            toReturn.SetValue(value);
            return toReturn;
        }

        public static RalveTra.VariableValue Hnd_setHScroll(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            var scrollablepanelId = parameters[0].CastToString();
            int value = parameters[1].CastToInt();

            // As with the vertical setter, the value returned to the script is the one
            // SetHorizontalScroll gives back, not the request.
            value = GameScriptHandler.Modules.Workbench.Frames.Panel.SetHorizontalScroll(scrollablepanelId, value);

            var toReturn = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            toReturn.SetValue(value);
            return toReturn;
        }
    }
}
