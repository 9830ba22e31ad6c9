/*
 * Lets scripts build an on-screen list control and fill it with frames already stored on the
 * active workbench, through three solvers under "modules.workbench.frames.onscreenList". create
 * configures a ScreenListbox2 from fourteen arguments, then anchors, sizes and styles it. It then
 * initialises the list, stores it in the frame bench under its own Id, and returns that Id.
 * addControl and getOptimumWidth find the list again by that Id in the same frame bench, so create
 * must have run on the bench that is active when they are called. addControl appends a frame
 * followed by a spacing separator. getOptimumWidth reports the width left for items inside the
 * list.
 */
using System.Collections.Generic;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls
{
    static class ListOnScreen
    {
        #region creation

        public static void RegisterModules()
        {
            // Entry order equals the parameters[i] indices in Hnd_create. onCancel ends up as the
            // list's LinkedAction, and maxHeight is used as the height given to SetWidthAndHeight.
            List<RalveTra.DocumentedParameter> docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "X" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "Y" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "alignmentName" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "width" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "maxHeight" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "spaceLeft" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "spaceRight" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "spaceInBetween" , ElementType = "int" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "drawingMethod" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "drawingMethodParameter" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "screenBlockerColor" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "screenBlockerTransparency" , ElementType = "float" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "onCancel" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "transparency" , ElementType = "float" , ElementDocumentation = "" }
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.onscreenList", new RalveTra.Documented() { ElementName = "create", ElementDocumentation = "" }, docPars.ToArray(), Hnd_create);

            // listViewId is the value create returned. frameId must name a control already stored
            // in the same frame bench.
            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "listViewId" , ElementType = "string" , ElementDocumentation = "" },
                new RalveTra.DocumentedParameter() { ElementName = "frameId" , ElementType = "string" , ElementDocumentation = "" },

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.onscreenList", new RalveTra.Documented() { ElementName = "addControl", ElementDocumentation = "" }, docPars.ToArray(), Hnd_addControl);

            docPars = new List<RalveTra.DocumentedParameter>()
            {
                new RalveTra.DocumentedParameter() { ElementName = "listViewId" , ElementType = "string" , ElementDocumentation = "" }
            };
            // getOptimumWidth takes only the list id and answers with an int, not a string.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.workbench.frames.onscreenList", new RalveTra.Documented() { ElementName = "getOptimumWidth", ElementDocumentation = "" }, docPars.ToArray(), Hnd_getOptimumWidth);
        }

        /// <summary>
        /// Reads fourteen arguments by position; fewer than fourteen makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static RalveTra.VariableValue Hnd_create(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            int x = parameters[0].CastToInt();
            int y = parameters[1].CastToInt();
            string alignmentName = parameters[2].CastToString();
            int width = parameters[3].CastToInt();
            int maxHeight = parameters[4].CastToInt();
            int spaceLeft = parameters[5].CastToInt();
            int spaceRight = parameters[6].CastToInt();
            int spaceInBetween = parameters[7].CastToInt();
            string drawingMethod = parameters[8].CastToString();
            string drawingMethodParameter = parameters[9].CastToString();
            string screenBlockerColor = parameters[10].CastToString();
            float screenBlockerTransparency = parameters[11].CastToFloat();
            string onCancel = parameters[12].CastToString();
            float transparency = parameters[13].CastToFloat();

            // Both names are parsed into enums up front, because Anchor and ApplyDrawingMethods
            // take enum values, not text.
            GuiCommons.Types.EAnchorType anchor = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EAnchorType(alignmentName);
            GuiCommons.Types.EFaceDrawingMethod fdm = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EFaceDrawingMethod(drawingMethod);

            // FrameDrawingMethod is set to None here and None is also the fallback passed to
            // ApplyDrawingMethods. Padding comes from Sides(0), so gaps around items come from the
            // Spacing_ values. The vertical scrollbar is not forced visible.
            GuiControls.ControlsEx.ScreenListbox2 ws = new GuiControls.ControlsEx.ScreenListbox2
            {
                Spacing_Left = spaceLeft,
                Spacing_Right = spaceRight,
                Spacing_InBetween = spaceInBetween,
                ScreenBlockerTransparency = screenBlockerTransparency,
                ScreenBlockerColor = screenBlockerColor,
                Transparency = transparency,
                FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.None,
                Padding = new GuiCommons.Types.Sides(0),
                LinkedAction = onCancel,
                Tooltip = null,
                ForceVScrollVisible = false
            };

            // Position, then size, then drawing methods are applied, and Init is called only after
            // all three. The control is put into the frame bench last.
            ws.Anchor(x, y, anchor);
            // maxHeight is passed as the height, and the false flag is forwarded to
            // SetWidthAndHeight unchanged.
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ws, width, maxHeight, false);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.ApplyDrawingMethods(ws, fdm, drawingMethodParameter, GuiCommons.Types.EFrameDrawingMethod.None);
            ws.Init();
            // Keyed by the control's own Id, the same key addControl and getOptimumWidth use to
            // fetch it back.
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Set(ws.Id, ws);

            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            // The Id is returned so that scripts can pass it back as listViewId.
            ret.SetValue(ws.Id);
            return ret;
        }

        public static RalveTra.VariableValue Hnd_addControl(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string listViewId = parameters[0].CastToString();
            string frameId = parameters[1].CastToString();

            GameData.AllGameData gd = GameData.Singleton.Instance.GameData;
            // Both lookups use the active bench's frame bench. The list entry is cast straight to
            // ScreenListbox2: a null result stays null through the cast, but a stored control of
            // another type makes the cast throw InvalidCastException.
            GuiCommons.Types.IFrameControl frame = gd.WorkbenchManager.ActiveBench.FrameBench.Get(frameId);
            GuiControls.ControlsEx.ScreenListbox2 listView = (GuiControls.ControlsEx.ScreenListbox2)gd.WorkbenchManager.ActiveBench.FrameBench.Get(listViewId);

            // If either lookup yields null, nothing is added and the handler still returns null
            // without raising an error.
            if (frame != null && listView != null)
            {
                listView.AddToListbox(frame);
                // A separator of Spacing_InBetween follows each added frame. After three
                // addControl calls the list holds frame, gap, frame, gap, frame, gap, with the
                // last gap trailing the final frame.
                listView.AddSeparator(listView.Spacing_InBetween);
            }

            return null;
        }

        public static RalveTra.VariableValue Hnd_getOptimumWidth(string method, List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId)
        {
            string listViewId = parameters[0].CastToString();

            GuiControls.ControlsEx.ScreenListbox2 listView = (GuiControls.ControlsEx.ScreenListbox2)GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(listViewId);

            // scrollbar width from sysconfig
            int scrollbarWidth = SysConfig.Gui.Scrollbar.ScrollbarWidth;

            // Stays 0 when the list id is not found, so callers get 0 and not an error.
            int newWidth = 0; 

            // Example: a client width of 300, Spacing_Left 10, Spacing_Right 10 and a scrollbar
            // width of 16 give 300 - 10 - 10 - 16 = 264. The scrollbar width is subtracted
            // whenever the list exists, and nothing clamps the result, so a narrow list can yield
            // a negative number.
            if (listView != null)
            {
                // use clientrectangle as reference
                newWidth = listView.ClientRectangle.Width - listView.Spacing_Left - listView.Spacing_Right - scrollbarWidth;
            }

            // The return value is declared as "int", matching the registered answer type of
            // getOptimumWidth.
            RalveTra.VariableValue ret = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("int"));
            ret.SetValue(newWidth);
            return ret;
        }

        #endregion
    }
}
