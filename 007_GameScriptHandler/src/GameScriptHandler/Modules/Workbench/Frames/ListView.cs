/*
 * Script-facing helpers for a list view whose cells have a set width and height. They create the
 * view, add registered controls to it as cells, clear it, and read or set its scroll slider.
 * Controls are passed by string Id through the active workbench's frame bench. CreateListView
 * stores the new view there and returns its Id, which the other methods use to look it up. The
 * name overload parses the anchor and drawing-method names and forwards to the enum overload.
 */
using GuiCommons.Types;
using GuiControls.Controls;
using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class ListView {
        public static string CreateListView(int x, 
                                            int y, 
                                            string alignmentName, 
                                            int width, 
                                            int height, 
                                            string drawingMethodName, 
                                            string drawingMethodParameter,
                                            float backcolorTransparency, 
                                            int cellWidth, 
                                            int cellHeight) {

            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateListView(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, backcolorTransparency, cellWidth, cellHeight);
        }

        public static string CreateListView(int x, 
                                            int y, 
                                            EAnchorType anchor, 
                                            int width, 
                                            int height, 
                                            EFaceDrawingMethod drawingMethod, 
                                            string drawingMethodParameter,
                                            float backcolorTransparency, 
                                            int cellWidth, 
                                            int cellHeight) {

            var xUi = Singleton.Instance.GameData;
            var uiControl = new ListViewBase<IFrameControl>();

            uiControl.Anchor(x, y, anchor);
            // Cell width and height are set before the overall size and face drawing are applied.
            uiControl.CellWidth = cellWidth;
            uiControl.CellHeight = cellHeight;

            uiControl.SetWidthAndHeight(width, height);
            uiControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);
            uiControl.SetZeroPaddings();
            uiControl.SetZeroBorders();
            uiControl.Transparency = backcolorTransparency;

            // Init runs before the view is stored in the frame bench under its Id.
            uiControl.Init();
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);

            return uiControl.Id;
        }

        public static void ToListView(string listViewId, string controlId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(controlId);
            // The list view lookup uses a direct cast, so listViewId must name a list view.
            // Nothing happens unless both lookups are non-null.
            var listView = (ListViewBase<IFrameControl>)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listViewId);

            if (xControl != null && listView != null) {
                // Unlike ToListBox, this does not lock the control's width. The control is
                // initialised as it is and added as a cell, and then the control and the view are
                // both refreshed.
                xControl.Init();
                listView.AddCell(xControl);

                xControl.Refresh();
                listView.Refresh();
            }
        }

        public static void ClearListView(string listViewId) {
            var xUi = Singleton.Instance.GameData;
            var uiControl = (ListViewBase<IFrameControl>)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listViewId);

            if (uiControl != null) {
                // Guest controls are cleared first, then the view's own contents, and then it
                // refreshes.
                uiControl.ClearGuestControls();
                uiControl.Clear();
                uiControl.Refresh();
            }
        }

        public static int GetListViewScroll(string listViewId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listViewId);

            var sliderPosition = 0;
            // A missing control, or one that is not a list view, fails the pattern and yields 0.
            if (xControl is ListViewBase<IFrameControl> listBoxControl) {
                sliderPosition = listBoxControl.GetSliderPos();
            }

            return sliderPosition;
        }

        public static int SetListViewScroll(string listViewId, int pos) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(listViewId);
            if (xControl is ListViewBase<IFrameControl> listBoxControl) {
                // Positions of 0 or below are ignored, so SetListViewScroll(id, 0) only reads the
                // scroll. In every case the slider's position is read back and returned.
                if (pos > 0) {
                    listBoxControl.SetSliderPos(pos);
                }

                return listBoxControl.GetSliderPos();
            }

            // 0 is returned when listViewId does not name a list view.
            return 0;
        }
    }
}
