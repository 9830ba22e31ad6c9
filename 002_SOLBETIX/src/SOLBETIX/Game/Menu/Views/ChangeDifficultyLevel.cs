/*
 * Builds an OK-only window with one full-width button per designed difficulty level, stacked down
 * its content container, and shows it on the "dialogs" layer. Each button's linked action carries
 * its level's key. Choosing a level saves the player's data, writes the new active key, reloads
 * through DataManager.LoadAtStartup and rebuilds the home screen. The OK button only hides and
 * destroys the window.
 */
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using static GameScriptHandler.Modules.Workbench.Content.Text;
using static GameScriptHandler.Modules.Workbench.Frames.Button;
using static GameScriptHandler.Modules.Workbench.Frames.Helpers;
using static GameScriptHandler.Modules.Workbench.Frames.Panel;
using static GameScriptHandler.Modules.Workbench.Management;

namespace SOLBETIX.Game.Menu.Views
{
    /// <summary>
    /// A window listing the difficulty levels. Choosing one makes it the active
    /// difficulty level, reloads the game data and shows the home screen again.
    /// </summary>
    internal static class ChangeDifficultyLevel
    {
        private const int BUTTON_HEIGHT = 100;
        private const int BUTTON_SPACING = 25;

        public static void Load()
        {
            // The workbench active now is remembered so it can be made active again once the
            // window's controls have been built on the window's own workbench.
            string currentWorkbench = GetName();

            LinkedAction linkedActionCloseWindow = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            WindowDialog window = WindowDialog.CreateWindowOkOnly(
                1200, 550,
                Translator.Translate("tkeys.by_window.windowSettings.btnChangeDifficultyLevel"),
                Translator.Translate("tkeys.by_window.windowSettings.btnOkText"),
                "",
                linkedActionCloseWindow);
            // The close action is created before the window exists, so the window is attached here
            // afterwards; OnCloseFancyWindow casts its caller to WindowDialog and depends on this
            // assignment.
            linkedActionCloseWindow.Caller = window;

            Activate(window.WorkbenchName);

            // Buttons are narrowed by the scrollbar width so they fit beside the container's
            // scrollbar.
            int buttonWidth = GetWidth(window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;
            // Read from file with the designed default as fallback, the same way LoadAtStartup
            // picks the data file to load.
            string activeDifficultyKey = SOLBETIX.Data.Serializable.ActiveDifficultyData.AllData
                .Read(DataManager.Instance.DesignedDifficultyLevelsData.DefaultDifficultyLevel).ActiveDifficultyKey;

            int top = 0;
            foreach (var difficultyLevel in DataManager.Instance.DesignedDifficultyLevelsData.DifficultyLevels)
            {
                LinkedAction linkedActionChoose = LinkedAction.FromAction(OnDifficultyLevelChosen,
                    new List<SimpleValue> { new SimpleValue(difficultyLevel.Key) });
                // The flag passed is false only for the button of the level that is active now.
                string buttonId = CreateButton(linkedActionChoose, difficultyLevel.Key != activeDifficultyKey,
                    0, top, EAnchorType.Top, buttonWidth, BUTTON_HEIGHT, "fancy_button");
                SetBorderAuto(buttonId, "fancy_button");
                string buttonTextId = CreateText(Translator.Translate("tkeys." + difficultyLevel.TitleId),
                    SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center,
                    SysConfig.Gui.Button.Font);
                Content(buttonId, buttonTextId);
                ToPanel(window.WindowContentContainerID, buttonId);

                // Each button sits 125 pixels below the previous one: 0, 125, 250 and so on.
                top += BUTTON_HEIGHT + BUTTON_SPACING;
            }

            WindowDialog.Show(window, "dialogs");

            Activate(currentWorkbench);
        }

        /// <summary>
        /// Closes the window, only.
        /// </summary>
        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            WindowDialog window = (WindowDialog)caller;
            WindowDialog.Hide(window, "dialogs");
            window.Destroy();
        }

        /// <summary>
        /// Saves the player's data, makes the chosen difficulty level the active one,
        /// reloads the data, closes all windows and shows the home screen again.
        /// </summary>
        private static void OnDifficultyLevelChosen(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Saving comes first because LoadAtStartup replaces the settings, save game and active
            // selection with what it reads from disk, so unsaved changes would be lost.
            DataManager.Instance.SaveProfile();
            DataManager.Instance.SaveSaveGameData();

            // Written before reloading because LoadAtStartup reads this key to choose the game
            // designer's data file; parameters[0] is the key bound to the button when it was made.
            SOLBETIX.Data.Serializable.ActiveDifficultyData.AllData.Write(
                new SOLBETIX.Data.Serializable.ActiveDifficultyData.AllData { ActiveDifficultyKey = parameters[0].GetAsString() });
            DataManager.Instance.LoadAtStartup();

            // All windows, this one included, are dropped, then the home screen is cleared and
            // built again on the reloaded data.
            WindowDialog.ResetLayers();
            Calls.CallNow(HomeScreen.Controller.Clear);
            Calls.CallNow(HomeScreen.Controller.Load);
        }
    }
}
