/*
 * Builds a modal background control from position, anchor, size, drawing method and transparency,
 * stores it in the active workbench's frame bench, and returns its Id. The name overload parses
 * the anchor and drawing-method names and forwards to the enum overload. The enum overload does
 * all configuration, including deciding from the drawing parameter whether any background is
 * drawn.
 */
using GuiCommons.Types;
using GuiControls.Controls;
using GameData;
using GameScriptHandler.BrileDexHandlers.Helpers;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class ModalBackground {
        public static string CreateModalBackground(int x,
                                              int y,
                                              string alignmentName,
                                              int width,
                                              int height,
                                              string drawingMethodName,
                                              string drawingMethodParameter,
                                              float transparency = 0.0f) {

            var aAnchor = Enums.Parse_EAnchorType(alignmentName);
            var aDrawingMethod = Enums.Parse_EFaceDrawingMethod(drawingMethodName);

            return CreateModalBackground(x, y, aAnchor, width, height, aDrawingMethod, drawingMethodParameter, transparency);
        }

        public static string CreateModalBackground(int x,
                                              int y,
                                              EAnchorType anchor,
                                              int width,
                                              int height,
                                              EFaceDrawingMethod drawingMethod,
                                              string drawingMethodParameter,
                                              float transparency = 0.0f) {

            var xUi = Singleton.Instance.GameData;
            var uiControl = new GuiControls.Controls.ModalBackground();

            uiControl.Anchor(x, y, anchor);
            uiControl.SetWidthAndHeight(width, height);
            uiControl.ApplyDrawingMethods(drawingMethod, drawingMethodParameter);

            // The background is drawn unless the parameter is "absent" in any letter case.
            // "ABSENT" or "Absent" give false and any other text gives true; a null parameter also
            // gives true, because null never equals "absent".
            uiControl.DrawBackground = drawingMethodParameter?.ToLowerInvariant() != "absent";

            // Paddings and borders are zeroed and transparency is applied before Init. The control
            // is then stored under the Id that is returned.
            uiControl.SetZeroPaddings();
            uiControl.SetZeroBorders();
            uiControl.Transparency = transparency;

            uiControl.Init();
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);

            return uiControl.Id;
        }

    }
}
