/*
 * Script-facing helpers for plain and scrollable panels. They create panels, move registered
 * controls into or out of them, shift all of a panel's guest controls, and read or set swipe
 * handling and scroll positions. Every control is found by string Id in the active workbench's
 * frame bench, where each create method stores the new panel before returning its Id. Adding,
 * removing and offsetting go through IPanel, while the swipe, scrollbar and scroll methods cast to
 * ScrollablePanel. Those methods therefore need an Id made by CreateScrollpanel.
 */
using System.Linq;
using GuiCommons.Types;
using GuiControls.Controls;
using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class Panel {
        public static string CreatePanel(int x, 
                                         int y, 
                                         string alignmentName, 
                                         int width, 
                                         int height, 
                                         string drawingMethodName, 
                                         string drawingMethodParameter,
                                         float backcolorTransparency) {

            // This overload only turns the names into enums and forwards to the enum overload.
            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreatePanel(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, backcolorTransparency);
        }

        public static string CreatePanel(int x, 
                                         int y, 
                                         EAnchorType anchor, 
                                         int width, 
                                         int height, 
                                         EFaceDrawingMethod drawingMethod, 
                                         string drawingMethodParameter,
                                         float backcolorTransparency) {

            var xUi = Singleton.Instance.GameData;
            // Unlike CreateScrollpanel, this does not zero borders or set swipe handling.
            var uiControl = new GuiControls.Controls.Panel();

            uiControl.Anchor(x, y, anchor);
            uiControl.SetWidthAndHeight(width, height);
            uiControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);
            uiControl.SetZeroPaddings();
            uiControl.SetZeroPaddings();
            uiControl.Transparency = backcolorTransparency;

            uiControl.Init();
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);

            return uiControl.Id;
        }

        public static string CreateScrollpanel(int x, 
                                               int y, 
                                               string alignmentName, 
                                               int width, 
                                               int height, 
                                               string drawingMethodName, 
                                               string drawingMethodParameter,
                                               float backcolorTransparency) {

            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateScrollpanel(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, backcolorTransparency);
        }

        /// <summary>
        /// The defaults let a script pass only position, anchor and size: no face drawing, "ABSENT"
        /// as the parameter, and transparency 0.
        /// </summary>
        public static string CreateScrollpanel(int x, 
                                               int y, 
                                               EAnchorType anchor, 
                                               int width, 
                                               int height, 
                                               EFaceDrawingMethod drawingMethod = EFaceDrawingMethod.None, 
                                               string drawingMethodParameter = "ABSENT",
                                               float backcolorTransparency = 0f) {

            var xUi = Singleton.Instance.GameData;
            var uiControl = new ScrollablePanel();

            uiControl.Anchor(x, y, anchor);
            // New scroll panels start with ControlHandlesSwipes on; SetHandlesSwipes can change
            // that later.
            uiControl.ControlHandlesSwipes = true;

            uiControl.SetWidthAndHeight(width, height);
            uiControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);
            uiControl.SetZeroBorders();
            uiControl.SetZeroPaddings();
            uiControl.Transparency = backcolorTransparency;

            uiControl.Init();
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);

            return uiControl.Id;
        }

        public static bool GetHandlesSwipes(string panelId) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            // The cast result is used directly, so panelId must name an existing scrollable panel.
            return uiPanel.ControlHandlesSwipes;
        }

        public static void SetHandlesSwipes(string panelId, bool handlesSwipes) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            // The setter skips a null lookup; the getter above has no such guard and needs a valid
            // Id.
            if (uiPanel != null) {
                uiPanel.ControlHandlesSwipes = handlesSwipes;
            }
        }

        public static void ToPanel(string panelId, string controlId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(controlId);
            // The panel lookup is cast to IPanel, so panelId must name a control that implements
            // it. Nothing happens unless both lookups are non-null.
            var xPanel = (IPanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);

            if (xControl != null && xPanel != null) {
                // The guest is initialised before it is added, then both the guest and the panel
                // are refreshed so it appears.
                xControl.Init();
                xPanel.AddGuestControl(xControl);

                xControl.Refresh();
                xPanel.Refresh();
            }
        }

        public static void RemoveFromPanel(string panelId, string controlId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = xUi.WorkbenchManager.ActiveBench.FrameBench.Get(controlId);
            var xPanel = (IPanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);

            if (xControl != null && xPanel != null) {
                // This method itself leaves the control's frame bench entry alone; it only asks
                // the panel to drop the guest.
                xPanel.RemoveGuestControl(xControl);
            }
        }

        public static bool HasScrollbar(string panelId) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            // As in the getters, the cast is used without a null check, so panelId must name an
            // existing scrollable panel.
            return uiPanel.HasScrollbar;
        }

        public static void OffsetControls(string panelId, int offsetX, int offsetY) {
            var xUi = Singleton.Instance.GameData;
            var xPanel = (IPanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);

            if (xPanel != null) {
                // The keys are copied to an array, so the loop runs over a fixed snapshot of guest
                // ids. For example, offsets (10, -5) shift every guest by 10 on x and -5 on y.
                var keys = xPanel.ApparentGuestContentDictionary.Keys.ToArray();
                foreach (var key in keys) {
                    var control = xPanel.GetGuestById(key);
                    // Each guest is offset and then refreshed if it is an IFrameControl; guests of
                    // other types are moved without a refresh.
                    control.Offset(offsetX, offsetY);
                    (control as IFrameControl)?.Refresh();
                }

                // The panel refreshes once, after all its guests have moved.
                xPanel.Refresh();
            }
        }

        public static int GetVerticalScroll(string panelId) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            return uiPanel.GetVSliderPos();

        }

        public static int SetVerticalScroll(string panelId, int scroll) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            // The value returned is read back from the slider after the set, not echoed from the
            // argument.
            uiPanel.SetVSliderPos(scroll);
            return uiPanel.GetVSliderPos();
        }

        public static double GetVerticalScrollPercentage(string panelId) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            // The percentage getters and setters pass the double straight through to the panel
            // with no conversion here.
            return uiPanel.GetVSliderPercent();
        }

        public static void SetVerticalScrollPercentage(string panelId, double percentage) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            uiPanel.SetVSliderPercent(percentage);
        }

        public static int GetHorizontalScroll(string panelId) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            return uiPanel.GetHSliderPos();

        }

        public static int SetHorizontalScroll(string panelId, int scroll) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            // As with the vertical setter, the returned value is read back from the slider.
            uiPanel.SetHSliderPos(scroll);
            return uiPanel.GetHSliderPos();
        }

        public static double GetHorizontalScrollPercentage(string panelId) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            return uiPanel.GetHSliderPercent();
        }

        public static void SetHorizontalScrollPercentage(string panelId, double percentage) {
            var xUi = Singleton.Instance.GameData;
            var uiPanel = (ScrollablePanel)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(panelId);
            uiPanel.SetHSliderPercent(percentage);
        }



    }
}
