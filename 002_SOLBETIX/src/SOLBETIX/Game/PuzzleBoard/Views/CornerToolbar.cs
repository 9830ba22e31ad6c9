/*
 * Builds and removes the corner panel that holds a single menu button in the WORKBENCH_PuzzleGame
 * workbench. Both methods switch to that workbench for their work and then reactivate the one that
 * was active before. Load keeps the created panel's id in PanelID, and Clear uses it to remove the
 * panel from "gui".
 */
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.PuzzleBoard.Views
{
    /// <summary>
    /// Toolbar with
    ///     Menu Button
    /// </summary>
    internal static class CornerToolbar
    {
        /// <summary>
        /// Empty until Load creates the panel, and set back to empty by Clear after removal.
        /// </summary>
        private static string PanelID = "";

        public static void Load(bool firstTime = false)
        {
            var currentWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            // The 90 by 90 panel sits at x 1798, so its right edge is at 1888. The 80 by 80 button
            // placed at 5,5 inside it leaves a 5-pixel margin on each side (5 + 80 + 5 = 90).
            PanelID = Workbench.Frames.Panel.CreatePanel(1798, 32, GuiCommons.Types.EAnchorType.TOP_LEFT, 90, 90, GuiCommons.Types.EFaceDrawingMethod.SolidColor, "#211218", 0.6f);

            Workbench.Frames.Helpers.SetZIndex(PanelID, 1);

            string tkeyTooltipText = "tkeys.by_frame.frame_puzzlegame.button1.tooltip";

            // Pressing the button runs Menu.Controller.ShowPuzzlesMenu; the icon and translated
            // tooltip are attached before the button is added to the panel.
            var buttonMenu = Workbench.Frames.Button.CreateButton(LinkedAction.FromAction(SOLBETIX.Game.Menu.Controller.ShowPuzzlesMenu), true, 5, 5, GuiCommons.Types.EAnchorType.TOP_LEFT, 80, 80, "fancy_button");
            Workbench.Frames.Helpers.SetBorderAuto(buttonMenu, "fancy_button", 1f);
            var buttonMenuIcon = Workbench.Content.Texture.CreateIconScaled("Icon:Menu", 1.0f);
            Workbench.Frames.Helpers.Content(buttonMenu, buttonMenuIcon);
            var buttonMenuTooltip = PartsFactory.CreateTooltipText(Translator.Translate(tkeyTooltipText));
            Workbench.Frames.Helpers.Tooltip(buttonMenu, buttonMenuTooltip);

            Workbench.Frames.Helpers.SetZIndex(PanelID, -100);
            Workbench.Frames.Panel.ToPanel(PanelID, buttonMenu);
            Workbench.Frames.Helpers.Place(PanelID, "gui");

            Workbench.Management.Activate(currentWorkbench);
        }

        public static void Clear()
        {
            var currentWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            // Removes the panel from "gui", the same target that Place used in Load.
            DirectUI.Helpers.Remove(PanelID, "gui");
            PanelID = "";

            Workbench.Management.Activate(currentWorkbench);
        }
    }
}
