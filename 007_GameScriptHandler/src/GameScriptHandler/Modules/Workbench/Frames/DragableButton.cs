/*
 * Creates a draggable button on the active workbench and returns its id. The parsing overload
 * turns the alignment name into an EAnchorType and forwards to the string-handler overload. The
 * third overload takes LinkedAction objects and stores them in the Alt drag properties instead.
 * Both building overloads set layout, colour set, drag handlers, enabled state, texture drawing
 * and transparency. They then call Init before storing the frame in FrameBench under its Id.
 */
using GameControls.Controls.CommonGui;
using GameData;
using GameScriptHandler.BrileDexHandlers;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GuiControls.Controls;


namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class DragableButton
    {
        public static string CreateDragableButton(
            string onDragStart, string onDrag, string onDragStop,
            bool enabled,
            int x, int y, string alignmentName, int width, int height,
            string colorsetName,
            float transparency, float transparencyWhenHovered
        )
        {
            var anchorType = Enums.Parse_EAnchorType(alignmentName);
            return CreateDragableButton(onDragStart, onDrag, onDragStop, enabled, x, y, anchorType, width,
                height, colorsetName, transparency, transparencyWhenHovered
            );
        }

        public static string CreateDragableButton(
            string onDragStart, string onDrag, string onDragStop,
            bool enabled,
            int x, int y, EAnchorType anchor, int width, int height,
            string colorsetName,
            float transparency, float transparencyWhenHovered
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            // Fully qualified because this static class is also named DragableButton.
            var frame = new GuiControls.Controls.DragableButton();
            frame.Anchor(x, y, anchor);
            frame.SetWidthAndHeight(width, height, true);
            frame.ColorSetName = colorsetName;
            // Content and Tooltip are set to null, so the button carries no content and no
            // tooltip.
            frame.Content = null;
            frame.Tooltip = null;

            // The start, move and stop handler strings are stored as given, with no check here.
            frame.MouseDragSart = onDragStart;
            frame.MouseDragAction = onDrag;
            frame.MouseDragStop = onDragStop;

            frame.Enabled = enabled;

            // Every button gets this same fixed Name, so only the returned Id tells buttons apart.
            frame.Name = "dagableButton";
            // Both drawing methods are fixed to Texture, whatever colour set was chosen above.
            frame.FaceDrawingMethod = EFaceDrawingMethod.Texture;
            frame.FrameDrawingMethod = EFrameDrawingMethod.Texture;

            frame.SetZeroBorders();
            frame.SetZeroPaddings();

            frame.Transparency = transparency;
            frame.TransparencyWhenHoovered = transparencyWhenHovered;
            // Here Init runs before the frame is stored in FrameBench, the reverse of the order
            // used by the Chronos and clock creators.
            frame.Init();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);
            return frame.Id;
        }

        public static string CreateDragableButton(
            LinkedAction onDragStart, LinkedAction onDrag, LinkedAction onDragStop,
            bool enabled,
            int x, int y, EAnchorType anchor, int width, int height,
            string colorsetName,
            float transparency, float transparencyWhenHovered
        )
        {
            var gameData = GameData.Singleton.Instance.GameData;
            var frame = new GuiControls.Controls.DragableButton();
            frame.Anchor(x, y, anchor);
            frame.SetWidthAndHeight(width, height, true);
            frame.ColorSetName = colorsetName;
            frame.Content = null;
            frame.Tooltip = null;

            // Object counterparts of the string handlers; the string handler properties are left
            // unset on this path.
            frame.MouseDragSartAlt = onDragStart;
            frame.MouseDragActionAlt = onDrag;
            frame.MouseDragStopAlt = onDragStop;

            frame.Enabled = enabled;

            frame.Name = "dagableButton";
            frame.FaceDrawingMethod = EFaceDrawingMethod.Texture;
            frame.FrameDrawingMethod = EFrameDrawingMethod.Texture;

            frame.SetZeroBorders();
            frame.SetZeroPaddings();

            frame.Transparency = transparency;
            frame.TransparencyWhenHoovered = transparencyWhenHovered;
            frame.Init();

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);
            return frame.Id;
        }
    }
}
