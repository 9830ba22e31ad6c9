/*
 * Script-facing helpers that build a list box, fill it with other controls, clear it, and read or
 * move its scroll slider. Every method finds controls by string Id in the active workbench's frame
 * bench. A control must therefore be created and stored there, by CreateListBox or another
 * factory, before ToListBox, ClearListBox or the scroll methods can reach it. CreateListBox
 * returns the new Id, and that is the key the other methods expect.
 */
using GuiCommons.Types;
using GuiControls.Controls;
using GameData;
using SysConfig.Gui;
using GameScriptHandler.BrileDexHandlers.Helpers;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class ListBox {
        public static string CreateListBox(int x, 
                                           int y, 
                                           string alignmentName, 
                                           int width, 
                                           int height, 
                                           string drawingMethodName, 
                                           string drawingMethodParameter,
                                           float backcolorTransparency) {

            // This overload only turns the names into enums; all configuration happens in the enum
            // overload below.
            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateListBox(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, backcolorTransparency);
        }

        public static string CreateListBox(int x, 
                                           int y, 
                                           EAnchorType anchor, 
                                           int width, 
                                           int height, 
                                           EFaceDrawingMethod drawingMethod, 
                                           string drawingMethodParameter,
                                           float backcolorTransparency) {

            var xUi = Singleton.Instance.GameData;
            var uiControl = new LisbBoxBase<IFrameControl>();

            uiControl.Anchor(x, y, anchor);
            uiControl.SetWidthAndHeight(width, height);
            uiControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);
            uiControl.SetZeroPaddings();
            uiControl.SetZeroPaddings();
            uiControl.Transparency = backcolorTransparency;

            // The control is initialised first and then stored under its Id; that Id is what the
            // caller gets back.
            uiControl.Init();
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);

            return uiControl.Id;
        }

        public static void ToListBox(string listBoxId, string controlId) {
            var xUi = Singleton.Instance.GameData;
            var childControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(controlId);
            // The list box lookup uses a direct cast, so listBoxId must name a control of that
            // list box type. The body below runs only when both lookups are non-null.
            var listBoxControl = (LisbBoxBase<IFrameControl>)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listBoxId);
            var scrollbarWidth = Scrollbar.ScrollbarWidth;

            if (childControl != null && listBoxControl != null) {
                // The child's width is locked to the list box's client width minus the control
                // spacing and the scrollbar width. For example, a client width of 300 with spacing
                // 4 and a scrollbar of 16 gives a child 280 wide.
                childControl.LockWidth(listBoxControl.ClientRectangle.Width - Common.ControlSpacing - scrollbarWidth);

                // The child is initialised after its width is locked and before it is added as a
                // cell. Both controls are then refreshed so the new row shows.
                childControl.Init();
                listBoxControl.AddCell(childControl);

                childControl.Refresh();
                listBoxControl.Refresh();
            }
        }

        public static void ClearListBox(string listBoxId) {
            var xUi = Singleton.Instance.GameData;

            var uiControl = (LisbBoxBase<IFrameControl>)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listBoxId);

            if (uiControl != null) {
                // Guest controls are cleared first, then the list's own contents, and then it
                // redraws.
                uiControl.ClearGuestControls();
                uiControl.Clear();
                uiControl.Refresh();
            }
        }

        public static int GetListBoxScroll(string listBoxId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listBoxId);

            var sliderPosition = 0;
            // The type pattern also handles a missing control or one of another type; both return
            // 0.
            if (xControl is LisbBoxBase<IFrameControl> listBoxControl) {
                sliderPosition = listBoxControl.GetSliderPos();
            }

            return sliderPosition;
        }

        public static int SetListBoxScroll(string listBoxId, int pos) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listBoxId);
            if (xControl is LisbBoxBase<IFrameControl> listBoxControl) {
                // Only positive positions move the slider; 0 or a negative value leaves it where
                // it is. The current slider position is returned either way, so passing 0 just
                // reads the scroll.
                if (pos > 0) {
                    listBoxControl.SetSliderPos(pos);
                }

                return listBoxControl.GetSliderPos();
            }

            // 0 is returned when listBoxId does not name a list box.
            return 0;
        }
    }
}
