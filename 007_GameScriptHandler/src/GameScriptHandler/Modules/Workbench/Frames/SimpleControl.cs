/*
 * Creates a GuiControls SimpleControl with position, anchor, size, face drawing and transparency,
 * stores it in the active workbench's frame bench, and returns its Id for later lookups. The name
 * overload parses the anchor and drawing-method names into enums and forwards to the enum
 * overload, which does all the setup.
 */
using GuiCommons.Types;
using GuiControls.Controls;
using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class SimpleControl {
        public static string CreateSimpleControl(int x,
                                              int y,
                                              string alignmentName,
                                              int width,
                                              int height,
                                              string drawingMethodName,
                                              string drawingMethodParameter,
                                              float transparency = 0.0f) {

            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateSimpleControl(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, transparency);
        }

        public static string CreateSimpleControl(int x,
                                              int y,
                                              EAnchorType anchor,
                                              int width,
                                              int height,
                                              EFaceDrawingMethod drawingMethod,
                                              string drawingMethodParameter,
                                              float transparency = 0.0f) {

            var xUi = Singleton.Instance.GameData;
            var thisControl = new GuiControls.Controls.SimpleControl();

            // Setup runs in order: anchor position, size, face drawing, zero paddings, then
            // transparency, which is 0 when the caller omits it.
            thisControl.Anchor(x, y, anchor);
            thisControl.SetWidthAndHeight(width, height);
            thisControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);
            thisControl.SetZeroPaddings();
            thisControl.SetZeroPaddings();
            thisControl.Transparency = transparency;

            // Init runs first; the control is then stored in the frame bench under the Id that is
            // returned.
            thisControl.Init();
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(thisControl.Id, thisControl);

            return thisControl.Id;
        }
    }
}
