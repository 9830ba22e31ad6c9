/*
 * Shows the in-puzzle pause menu and handles its buttons. Load pauses the puzzle timer, then
 * builds a window with four full-width buttons stacked at y 0, 152, 304 and 456. The buttons lead
 * back to the main page, to puzzle info, to best times and to a further menu. Closing the window
 * with its resume button closes it and then resumes the timer. "Back" asks for confirmation, and
 * its OK writes and saves the puzzle and profile data, shows a flyer, closes the menu, clears the
 * board and loads the home screen. Windows are built by switching to their workbench, adding
 * frames, showing them on "dialogs" and restoring the previous workbench.
 */
using SOLBETIX.CaligineNet.Prefabs;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Configuration;
using SOLBETIX.Data;
using SOLBETIX.PlatformSpecific;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using System.Collections.Generic;

namespace SOLBETIX.Game.Menu.Views
{
    /// <summary>
    /// Stateless apart from _mainWindow; every handler is a LinkedAction callback taking caller,
    /// identifier and parameters.
    /// </summary>
    internal static class PuzzlesMenu
    {
        /// <summary>
        /// The pause menu window from the latest Load, cleared when OnCloseFancyWindow closes it;
        /// OnSaveAndReturn closes it through this field.
        /// </summary>
        private static WindowDialog _mainWindow = null;

        #region Loading
        public static void Load()
        {
            // The timer is paused for as long as the menu is open; only the resume chain built
            // just below restarts it.
            Calls.CallNow(SOLBETIX.Game.PuzzleBoard.Controller.PausePuzzleTimer);
            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();

            #region - Main Window -
            // Resume chain order: close the window first, then resume the timer. Both actions run
            // when the window's single button is used.
            LinkedAction wlaOnElementsClosed = LinkedAction.FromList(new List<LinkedAction>());
            LinkedAction windowCloseAtClickingActiveElementAction = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            wlaOnElementsClosed.LinkedActionsList.Add(windowCloseAtClickingActiveElementAction);
            LinkedAction resumeTimerAction = LinkedAction.FromAction(SOLBETIX.Game.PuzzleBoard.Controller.ResumePuzzleTimer, null);
            wlaOnElementsClosed.LinkedActionsList.Add(resumeTimerAction);

            string windowTitle = Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.windowTitle");
            // A height of 584 matches the button stack: the last button starts at 456 and is 128
            // tall, so it ends at 584.
            WindowDialog windowHandler = WindowDialog.CreateWindowOkOnly(
                900,
                584,
                windowTitle,
                Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.resumeText"),
                "",
                wlaOnElementsClosed);
            // Set once the window exists, so that the close action hides and destroys this dialog.
            windowCloseAtClickingActiveElementAction.Caller = windowHandler;
            _mainWindow = windowHandler;
            GameScriptHandler.Modules.Workbench.Management.Activate(windowHandler.WorkbenchName);

            //Get width of binded frame
            int wx = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(windowHandler.WindowContentContainerID);

            #region Add clickable 'Back to main page' region

            // Opens a confirmation instead of leaving the puzzle immediately.
            LinkedAction wlaOnBackButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnBackButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenConfirmSaveAndReturn, null));

            string clickableBackText = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(wlaOnBackButtonClicked, true, 0, 0, EAnchorType.TopLeft, wx, 128, "fancy_button");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(clickableBackText, "fancy_button", 1);

            string clickableBackContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.backToMainPage.text"), SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(clickableBackText, clickableBackContent);

            //Place it to the main window
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(windowHandler.WindowContentContainerID, clickableBackText);

            #endregion

            #region Add clickable 'Puzzle info' region

            // The second button sits at y 152, which is 128 plus a 24-unit gap; each further
            // button adds 152.
            LinkedAction wlaOnInfoButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnInfoButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnShowImageInfo, null));

            string clickableInfoText = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(wlaOnInfoButtonClicked, true, 0, 152, EAnchorType.TopLeft, wx, 128, "fancy_button");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(clickableInfoText, "fancy_button", 1);

            string clickableInfoContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.showPuzzleInfo.text"), SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(clickableInfoText, clickableInfoContent);

            //Place it to the main window
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(windowHandler.WindowContentContainerID, clickableInfoText);

            #endregion

            #region Add clickable 'Best times' region

            // Third button, at y 304, which opens the record times view.
            LinkedAction wlaOnBestTimesButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnBestTimesButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenBestTimesWindow, null));

            string clickableBestTimesText = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(wlaOnBestTimesButtonClicked, true, 0, 304, EAnchorType.TopLeft, wx, 128, "fancy_button");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(clickableBestTimesText, "fancy_button", 1);

            string clickableBestTimesContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.bestTimes.text"), SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(clickableBestTimesText, clickableBestTimesContent);

            //Place it to the main window
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(windowHandler.WindowContentContainerID, clickableBestTimesText);

            #endregion

            #region Add clickable 'More' region

            // Fourth button, at y 456, which opens PuzzlesMenuMore on top of this menu.
            LinkedAction wlaOnMoreButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnMoreButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenMoreWindow, null));

            string clickableMoreText = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(wlaOnMoreButtonClicked, true, 0, 456, EAnchorType.TopLeft, wx, 128, "fancy_button");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(clickableMoreText, "fancy_button", 1);

            string clickableMoreContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.more.text"), SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(clickableMoreText, clickableMoreContent);

            //Place it to the main window
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(windowHandler.WindowContentContainerID, clickableMoreText);

            #endregion

            // Shown on the "dialogs" layer before the caller's workbench is reactivated.
            WindowDialog.Show(windowHandler, "dialogs");
            GameScriptHandler.Modules.Workbench.Management.Activate(initialWorkbenchName);
            #endregion
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// [Callback] ACTION-button for firing off the action of closing the fancy window.
        /// </summary>
        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The caller must be the WindowDialog stored as Caller, or _mainWindow when
            // OnSaveAndReturn passes it.
            WindowDialog window = (WindowDialog)caller;
            // Only the pause menu clears the field; closing a confirmation leaves it set.
            if (_mainWindow == window)
                _mainWindow = null;

            WindowDialog.Hide(window, "dialogs");
            window.Destroy();
        }

        /// <summary>
        /// Written in callback form so it can be attached to a flyer as a LinkedAction; it plays
        /// the good-news flyer effect at volume 1.
        /// </summary>
        public static void PlayFlyerSound (object caller, string linkedActionIdentifier, List<SimpleValue> parameters) {
            SOLBETIX.Game.SoundAndMusic.Controller.PlaySoundFX (SOLBETIX.Configuration.Sounds.SOUNT_GOOD_NEWS_FLYER, 1f);
        }

        /// <summary>
        /// Runs after the confirmation has closed. The board writes its data before the three
        /// DataManager saves, a flyer is shown, and the pause menu is then closed directly. Because
        /// the menu's resume chain is bypassed, the timer is not resumed before the board is
        /// cleared and the home screen is loaded.
        /// </summary>
        private static void OnSaveAndReturn(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SOLBETIX.Game.PuzzleBoard.Views.PuzzleBoard.WriteData();
            DataManager.Instance.SavePuzzleSolvingData();
            DataManager.Instance.SaveProfile();
            DataManager.Instance.SaveSaveGameData();

            string flyerText = Translator.Translate("tkeys.by_window.flyerPuzzleGameSaved.flyerText");
            LinkedAction flyerSoundAction = LinkedAction.FromAction(PlayFlyerSound, null);
            // The flyer uses the "tips_and_flyers" channel, the puzzle icon and the toolbar label
            // colour; flyerSoundAction plays the sound through PlayFlyerSound.
            GameScriptHandler.Modules.Messages.Flyers.CreateFlyerIcon(flyerText, "DisplaySubTitle_RSO", SOLBETIX.Configuration.Colors.ToolbarLabelTextColor, "Icon:PUZZLE", 960, 1080, EAnchorType.BottomCenter, 4000, 4d, flyerSoundAction, "tips_and_flyers");

            // Passes _mainWindow as caller, so the menu is hidden and destroyed and the field is
            // reset to null.
            OnCloseFancyWindow(_mainWindow, "", null);
            Calls.CallNow(SOLBETIX.Game.PuzzleBoard.Controller.Clear);
            Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Load);
        }

        /// <summary>
        /// Starts the image info view through Calls.CallNow; the pause menu stays open and the
        /// timer stays paused.
        /// </summary>
        public static void OnShowImageInfo(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Calls.CallNow(SOLBETIX.Game.ImageInfo.Controller.Begin);
        }

        /// <summary>
        /// Builds a Yes/No window. Yes closes it and then runs OnSaveAndReturn, while No only
        /// closes it and returns to the still-open pause menu.
        /// </summary>
        private static void OnOpenConfirmSaveAndReturn(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            //On OK
            LinkedAction MergedOkAction = LinkedAction.FromList(new List<LinkedAction>());
            MergedOkAction.LinkedActionsList.Add(
                LinkedAction.FromAction(
                    OnCloseFancyWindow,
                    null));
            MergedOkAction.LinkedActionsList.Add(
                LinkedAction.FromAction(
                    OnSaveAndReturn,
                    null));

            //On Cancel
            LinkedAction MergedCancelAction = LinkedAction.FromList(new List<LinkedAction>());
            MergedCancelAction.LinkedActionsList.Add(
                LinkedAction.FromAction(
                    OnCloseFancyWindow,
                    null));

            string titleText = Translator.Translate("tkeys.by_window.msgboxConfirmQuitPuzzleGame.windowTitle");
            // The size comes from the "smaller" preset.
            WindowDialog.GetPreferredSizes("smaller", out int width, out int height);

            WindowDialog fancyWindowHandler = WindowDialog.CreateWindowOkCancel(
                width,
                height,
                titleText,
                Translator.Translate("tkeys.by_window.msgboxConfirmQuitPuzzleGame.btnYesText"),
                "",
                MergedOkAction,
                Translator.Translate("tkeys.by_window.msgboxConfirmQuitPuzzleGame.btnNoText"),
                "",
                MergedCancelAction);

            // Same workbench save, activate and restore as in Load, so that the label lands in
            // this window.
            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(fancyWindowHandler.WorkbenchName);

            //Get width of binded frame
            int wx = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(fancyWindowHandler.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;

            // The content width is reduced by the scrollbar width, and the text is aligned
            // top-left.
            string panelName = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 0, EAnchorType.TopLeft, wx, -1, EFaceDrawingMethod.Unprocessed, "ABSENT");
            string panelContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_window.msgboxConfirmQuitPuzzleGame.windowText"), SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left, SysConfig.Gui.Label.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(panelName, panelContent);
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(fancyWindowHandler.WindowContentContainerID, panelName);

            // Only the close actions at index 0 need the window as Caller; OnSaveAndReturn uses
            // _mainWindow instead.
            MergedOkAction.LinkedActionsList[0].Caller = fancyWindowHandler;
            MergedCancelAction.LinkedActionsList[0].Caller = fancyWindowHandler;
            WindowDialog.Show(fancyWindowHandler, "dialogs");
            GameScriptHandler.Modules.Workbench.Management.Activate(initialWorkbenchName);
        }

        /// <summary>
        /// Starts the record times view through Calls.CallNow, leaving the menu open.
        /// </summary>
        public static void OnOpenBestTimesWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Calls.CallNow(SOLBETIX.Game.RecordTimes.Controller.Begin);
        }

        /// <summary>
        /// Calls StartCustomDifficultyGame.Load directly, not through Calls.CallNow.
        /// </summary>
        public static void OnOpenCustomDifficultyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            StartCustomDifficultyGame.Load();
        }

        /// <summary>
        /// Opens the follow-up menu while this window stays shown and the puzzle timer stays
        /// paused.
        /// </summary>
        private static void OnOpenMoreWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzlesMenuMore.Load();
        }

        #endregion
    }
}
