/*
 * Creates a HighlightableDiscrete control set up as a label, stores it in the active workbench's
 * frame bench under its own Id, and returns that Id so scripts can find it later. The name
 * overload parses the anchor and drawing-method names into enums and forwards to the enum
 * overload, which does all the setup. The border overload builds on the enum overload and then
 * sets a border on the new control by its Id.
 */
using GuiCommons.Types;
using GuiControls.Controls;
using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class Label {
        public static string CreateLabel(int x,
                                      int y,
                                      string alignmentName,
                                      int width,
                                      int height,
                                      string drawingMethodName,
                                      string drawingMethodParameter,
                                      float transparency = 0.0f) {

            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateLabel(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, transparency);
        }

        public static string CreateLabel(int x, 
                                      int y, 
                                      EAnchorType anchor, 
                                      int width, 
                                      int height, 
                                      EFaceDrawingMethod drawingMethod, 
                                      string drawingMethodParameter, 
                                      float transparency = 0.0f) {

            var xUi = Singleton.Instance.GameData;
            var uiControl = new HighlightableDiscrete();

            // Setup runs in this order: anchor position, size, face drawing, zero borders, default
            // paddings, then transparency, which is 0 when the caller omits it.
            uiControl.Anchor(x, y, anchor);
            uiControl.SetWidthAndHeight(width, height);
            uiControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);
            uiControl.SetZeroBorders();
            uiControl.SetDefaultPaddings();
            uiControl.Transparency = transparency;

            // The label is stored in the frame bench before Init runs, whereas the other factories
            // here call Init first.
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);

            uiControl.Init();

            return uiControl.Id;
        }

        public static string CreateLabel(int x,
                                      int y,
                                      EAnchorType anchor,
                                      int w,
                                      int h = -1,
                                      EFaceDrawingMethod faceDrawingMethod = EFaceDrawingMethod.None,
                                      float borderWidth = 0.0f) {

            // This overload always passes "ABSENT" as the drawing parameter, and h is -1 when
            // omitted.
            var id = CreateLabel(x, y, anchor, w, h, faceDrawingMethod, "ABSENT");
            // The int cast truncates the float border width, so 2.7 gives a border of 2 and 0.9
            // gives 0.
            Helpers.SetBorder(id, (int)borderWidth);
            return id;
        }
    }
}
