/*
 * Creates invisible clickable buttons for the active workbench. Each button has a transparent face
 * and a flat frame with zero borders and paddings. It carries no content or tooltip and holds
 * either a string linked action or a LinkedAction object. After Init the control is stored in the
 * active bench's FrameBench under its own Id, and that Id is returned to the caller as the handle.
 * The alignment-name overload only parses the anchor and hands off to the enum overload.
 */
using GameFacade.Facades.Managers;
using GuiCommons.Types;
using RalveTra;
using GameScriptHandler.BrileDexHandlers;
using GuiCommons.Types.LayerTypes;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons;
using GameScriptHandler.BrileDexHandlers.ModelExtensions;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI;
using GuiCommons.LinkableAction;

namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class Button
    {
        /// <summary>
        /// The alignment name is parsed with Enums.Parse_EAnchorType, and all other arguments go
        /// through unchanged, defaults included.
        /// </summary>
        public static string CreateButton(string linkedAction, bool enabled, int x, int y, string alignmentName, int width, int height, string colorsetName, float transparency = 0f, float transparencyWhenHovered = 0f)
        {
            EAnchorType anchor = BrileDexHandlers.Helpers.Enums.Parse_EAnchorType(alignmentName);
            return CreateButton(linkedAction, enabled, x, y, anchor, width, height, colorsetName, transparency, transparencyWhenHovered);
        }

        public static string CreateButton(string linkedAction, bool enabled, int x, int y, EAnchorType anchor, int width, int height, string colorsetName, float transparency = 0f, float transparencyWhenHovered = 0f)
        {
            // The shared game data is read once at the start, but the active bench is looked up
            // only when the control is stored at the end.
            GameData.AllGameData gameData = GameData.Singleton.Instance.GameData;

            GuiControls.Controls.Button frameControl = new GuiControls.Controls.Button();
            frameControl.Anchor(x, y, anchor);
            BrileDexHandlers.Helpers.Control.SetWidthAndHeight(frameControl, width, height, true);
            frameControl.ColorSetName = colorsetName;
            // Content and Tooltip are set to null, so the button has no visible face beyond its
            // colors.
            frameControl.Content = null;
            frameControl.Tooltip = null;
            frameControl.LinkedAction = linkedAction;
            frameControl.Enabled = enabled;
            // Every button made here gets the same Name, so Name cannot tell buttons apart; the
            // returned Id is used as the key in FrameBench.
            frameControl.Name = "dagableButton";
            frameControl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.Transparent;
            frameControl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.Flat;
            BrileDexHandlers.Helpers.Control.SetZeroBorders(frameControl);
            BrileDexHandlers.Helpers.Control.SetZeroPaddings(frameControl);
            // Both transparencies default to 0f when the caller leaves them out.
            frameControl.Transparency = transparency;
            frameControl.TransparencyWhenHoovered = transparencyWhenHovered;
            // Init runs after every property is set and before the Id is read for storage.
            frameControl.Init();
            // Storing the control under an Id that is already present goes through FrameBench.Set.
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frameControl.Id, frameControl);
            return frameControl.Id;
        }

        /// <summary>
        /// Same as the string overload, except the action goes to LinkedActionAlt and LinkedAction
        /// is left untouched.
        /// </summary>
        public static string CreateButton(LinkedAction linkedActionAlt, bool enabled, int x, int y, EAnchorType anchor, int width, int height, string colorsetName, float transparency = 0f, float transparencyWhenHovered = 0f)
        {
            GameData.AllGameData gameData = GameData.Singleton.Instance.GameData;

            GuiControls.Controls.Button frameControl = new GuiControls.Controls.Button();
            frameControl.Anchor(x, y, anchor);
            BrileDexHandlers.Helpers.Control.SetWidthAndHeight(frameControl, width, height, true);
            frameControl.ColorSetName = colorsetName;
            frameControl.Content = null;
            frameControl.Tooltip = null;
            frameControl.LinkedActionAlt = linkedActionAlt;
            frameControl.Enabled = enabled;
            frameControl.Name = "dagableButton";
            frameControl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.Transparent;
            frameControl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.Flat;
            BrileDexHandlers.Helpers.Control.SetZeroBorders(frameControl);
            BrileDexHandlers.Helpers.Control.SetZeroPaddings(frameControl);
            frameControl.Transparency = transparency;
            frameControl.TransparencyWhenHoovered = transparencyWhenHovered;
            frameControl.Init();
            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frameControl.Id, frameControl);
            return frameControl.Id;
        }
    }
}
