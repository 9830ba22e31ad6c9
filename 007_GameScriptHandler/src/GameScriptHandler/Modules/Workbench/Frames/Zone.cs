/*
 * Builds clickable zones and registers them in the active workbench's FrameBench, returning the
 * control's own Id for use with Helpers. Face and frame drawing are off unless a debug or advanced
 * variant sets them. Each control-building creator makes a new Button or GhostButton, anchors it
 * at x,y, sizes it and attaches a linked action. It then enables the control, sets its drawing
 * methods, paddings and in some variants borders, and calls Refresh before storing it under
 * result.Id. No zone is added to a screen layer here: Helpers.Place does that, and Helpers.Destroy
 * removes it from the bench. The Advanced overloads that take method names parse them and delegate
 * to their enum overloads, so both paths share one setup.
 */
using GameData;
using GuiCommons;
using GuiCommons.Types;
using GuiControls.Controls;
using GuiCommons.LinkableAction;
using GuiControls.ContentV2;


namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class Zone
    {
        /// <summary>
        /// The bench key is result.Id, not a new GUID as in the content creators. Name is "zone"
        /// for every zone built here, so it does not identify one zone.
        /// </summary>
        public static string CreateZone(
            string linkedAction,
            int x,
            int y,
            int width,
            int height)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            GuiControls.Controls.Button result = new GuiControls.Controls.Button();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedAction = linkedAction;
            result.Enabled = true;
            result.Name = "zone";

            result.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.None;
            result.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.None;
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            // Refresh is the last step, after every property is set and before the control is
            // stored.
            result.Refresh();


            // Registered only in FrameBench; the zone is on no layer until Helpers.Place is called
            // with this id.
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// Same as the string overload, except that the action object goes to LinkedActionAlt and
        /// LinkedAction is not set.
        /// </summary>
        public static string CreateZone(
            LinkedAction linkedActionAlt,
            int x,
            int y,
            int width,
            int height)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            GuiControls.Controls.Button result = new GuiControls.Controls.Button();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedActionAlt = linkedActionAlt;
            result.Enabled = true;
            result.Name = "zone";

            result.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.None;
            result.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.None;
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Refresh();


            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// Differs from CreateZone in drawing the frame with the BuiltInColor method, using
        /// builtInColorForFrame as FrameColor, and in applying default borders. The face is still
        /// not drawn.
        /// </summary>
        public static string CreateZoneDebug(
            string linkedAction,
            int x,
            int y,
            int width,
            int height,
            string builtInColorForFrame)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            GuiControls.Controls.Button result = new GuiControls.Controls.Button();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedAction = linkedAction;
            result.Enabled = true;
            result.Name = "zoneDebug";

            result.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.None;
            result.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.BuiltInColor;
            result.FrameColor = builtInColorForFrame;
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetDefaultBorders(result);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Refresh();


            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// Converts the two method names through the Enums parsers and passes every other argument
        /// unchanged to the enum overload. What an unrecognized name yields is up to those parsers.
        /// </summary>
        public static string CreateZoneAdvanced(
            string linkedAction,
            int x,
            int y,
            int width,
            int height,
            string faceDrawingMethodName,
            string faceDrawingParameter,
            string frameDrawingMethodName,
            string frameDrawingParameter,
            float transparency,
            float transparencyHovered,
            int borderSize)
        {
            var faceDrawingMethod = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EFaceDrawingMethod(
                faceDrawingMethodName);
            var frameDrawingMethod = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EFrameDrawingMethod(
                frameDrawingMethodName);

            var result = Zone.CreateZoneAdvanced(
                linkedAction,
                x,
                y,
                width,
                height,
                faceDrawingMethod,
                faceDrawingParameter,
                frameDrawingMethod,
                frameDrawingParameter,
                transparency,
                transparencyHovered,
                borderSize);

            return result;
        }

        /// <summary>
        /// faceDrawingParameter is stored as FaceBuiltInColor and frameDrawingParameter as
        /// FrameColor, whatever methods are chosen. Both transparencies go in unchanged, borderSize
        /// builds the Border through new Sides(borderSize), and paddings are zeroed as in the other
        /// zones.
        /// </summary>
        public static string CreateZoneAdvanced(
            string linkedAction, 
            int x, 
            int y, 
            int width, 
            int height, 
            EFaceDrawingMethod faceDrawingMethod,
            string faceDrawingParameter,
            EFrameDrawingMethod frameDrawingMethod,
            string frameDrawingParameter,
            float transparency,
            float transparencyHovered,
            int borderSize)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            GuiControls.Controls.Button result = new GuiControls.Controls.Button();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedAction = linkedAction;
            result.Enabled = true;
            result.Name = "zoneAdvanced";

            result.FaceDrawingMethod = faceDrawingMethod;
            result.FaceBuiltInColor = faceDrawingParameter;

            result.FrameDrawingMethod = frameDrawingMethod;
            result.FrameColor = frameDrawingParameter;

            result.Transparency = transparency;
            result.TransparencyWhenHoovered = transparencyHovered;

            result.Border = new Sides(borderSize);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Refresh();


            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }





        /// <summary>
        /// GhostButton counterpart of CreateZone: no face or frame drawing, borders and paddings
        /// set to zero, and named "ghostZone".
        /// </summary>
        public static string CreateGhostZone(
            string linkedAction,
            int x,
            int y,
            int width,
            int height)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var result = new GhostButton();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedAction = linkedAction;
            result.Enabled = true;
            result.Name = "ghostZone";

            result.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.None;
            result.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.None;
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroBorders(result);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Refresh();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// GhostButton counterpart of CreateZoneDebug, with BuiltInColor frame drawing, default
        /// borders and zero paddings, named "ghostZoneDebug".
        /// </summary>
        public static string CreateGhostZoneDebug(
            string linkedAction,
            int x,
            int y,
            int width,
            int height)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var result = new GhostButton();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedAction = linkedAction;
            result.Enabled = true;
            result.Name = "ghostZoneDebug";

            result.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.None;
            result.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.BuiltInColor;
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetDefaultBorders(result);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Refresh();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }

        /// <summary>
        /// Parses the two names and delegates to the enum overload of CreateGhostZoneAdvanced, the
        /// same way CreateZoneAdvanced does.
        /// </summary>
        public static string CreateGhostZoneAdvanced(
            string linkedAction,
            int x,
            int y,
            int width,
            int height,
            string faceDrawingMethodName,
            string faceDrawingParameter,
            string frameDrawingMethodName,
            string frameDrawingParameter,
            float transparency,
            float transparencyHovered,
            int borderSize)

        {
            var faceDrawingMethod = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EFaceDrawingMethod(
                faceDrawingMethodName);
            var frameDrawingMethod = GameScriptHandler.BrileDexHandlers.Helpers.Enums.Parse_EFrameDrawingMethod(
                frameDrawingMethodName);

            var result = Zone.CreateGhostZoneAdvanced(
                linkedAction,
                x,
                y,
                width,
                height,
                faceDrawingMethod,
                faceDrawingParameter,
                frameDrawingMethod,
                frameDrawingParameter,
                transparency,
                transparencyHovered,
                borderSize);

            return result;
        }

        /// <summary>
        /// Same setup as the enum overload of CreateZoneAdvanced, applied to a GhostButton. The two
        /// differ only in control type and in Name, here "ghostZoneAdvanced".
        /// </summary>
        public static string CreateGhostZoneAdvanced(
            string linkedAction,
            int x,
            int y,
            int width,
            int height,
            EFaceDrawingMethod faceDrawingMethod,
            string faceDrawingParameter,
            EFrameDrawingMethod frameDrawingMethod,
            string frameDrawingParameter,
            float transparency,
            float transparencyHovered,
            int borderSize)
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var result = new GhostButton();
            result.Anchor(x, y);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetWidthAndHeight(result, width, height);

            result.LinkedAction = linkedAction;
            result.Enabled = true;
            result.Name = "ghostZoneAdvanced";

            result.FaceDrawingMethod = faceDrawingMethod;
            result.FaceBuiltInColor = faceDrawingParameter;

            result.FrameDrawingMethod = frameDrawingMethod;
            result.FrameColor = frameDrawingParameter;

            result.Transparency = transparency;
            result.TransparencyWhenHoovered = transparencyHovered;

            result.Border = new Sides(borderSize);
            GameScriptHandler.BrileDexHandlers.Helpers.Control.SetZeroPaddings(result);
            result.Refresh();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(result.Id, result);
            return result.Id;
        }
    }
}
