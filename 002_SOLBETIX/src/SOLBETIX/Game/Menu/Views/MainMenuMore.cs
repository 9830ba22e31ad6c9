/*
 * Builds a "more" dialog with two stacked buttons and the windows they open. The first button
 * opens a confirmation whose OK wipes and reloads the player profile, and the second opens a help
 * window. Every window is built the same way: save the active workbench name, activate the new
 * window's workbench so that frame calls land there, add the content, show the window on the
 * "dialogs" layer, then reactivate the saved workbench. Each close action gets its Caller set to
 * its WindowDialog after creation, because OnCloseFancyWindow casts caller to that type.
 * _mainWindow keeps the menu reachable from the reset callback.
 */
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using GuiCommons.LinkableAction;
using SOLBETIX.PlatformSpecific;
using SOLBETIX.CaligineNet.Prefabs;
using GuiCommons.Types;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Configuration;
using SOLBETIX.Data;
using SOLBETIX.Game.HomeScreen;

namespace SOLBETIX.Game.Menu.Views
{
    using Controller = SOLBETIX.Game.HomeScreen.Controller;

    /// <summary>
    /// Stateless apart from _mainWindow, so only one "more" menu is tracked at a time; calling Load
    /// again overwrites the reference to any earlier window.
    /// </summary>
    internal static class MainMenuMore
    {
        /// <summary>
        /// The menu window from the latest Load, reset to null when OnCloseFancyWindow closes that
        /// same window; OnDoResetGameProfile uses it to close the menu.
        /// </summary>
        private static WindowDialog _mainWindow = null;
        #region Loading
        public static void Load()
        {
            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();

            #region - Main Window -
            // A list action is used so further actions can be chained onto the window's closing;
            // the close entry is created without a caller, which is only known once the window
            // exists.
            LinkedAction wlaOnElementsClosed = LinkedAction.FromList(new List<LinkedAction>());
            LinkedAction windowCloseAtClickingActiveElementAction = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            wlaOnElementsClosed.LinkedActionsList.Add(windowCloseAtClickingActiveElementAction);

            string windowTitle = Translator.Translate("tkeys.by_components.gameMenu1More.windowTitle");
            WindowDialog windowHandler = WindowDialog.CreateWindowOkOnly(
                900,
                280,
                windowTitle,
                Translator.Translate("tkeys.by_components.gameMenu1.resumeText"),
                "",
                wlaOnElementsClosed);
            // Set after CreateWindowOkOnly because the window did not exist earlier;
            // OnCloseFancyWindow hides and destroys whatever this Caller holds.
            windowCloseAtClickingActiveElementAction.Caller = windowHandler;
            _mainWindow = windowHandler;
            GameScriptHandler.Modules.Workbench.Management.Activate(windowHandler.WorkbenchName);

            //Get width of binded frame
            int wx = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(windowHandler.WindowContentContainerID);

            #region Add clickable 'Reset Main Data' region

            // Clicking this button opens the reset confirmation rather than resetting directly.
            LinkedAction wlaOnResetButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnResetButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenConfirmQuitWindow, null));

            //Create 'Reset game profile' button
            string clickableText = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(wlaOnResetButtonClicked, true, 0, /*CONSTANT*/0, EAnchorType.TopLeft, wx, 128, "fancy_button");
            // Frame style "fancy_button" with border value 1, the same pair used for every button
            // in this view.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(clickableText, "fancy_button", 1);

            // Position and size arguments are zero, and the text is centred both ways, so it fills
            // the button it is attached to on the next line.
            string cont = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_components.gameMenu1More.buttons.resetProfile.text"), SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(clickableText, cont);

            //Place it to the main window
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(windowHandler.WindowContentContainerID, clickableText);

            #endregion

            #region Add clickable 'Help' region

            // The help button is placed at y 149, below the first button (y 0, height 128), which
            // leaves a 21-unit gap; both buttons span the full content width wx.
            LinkedAction wlaOnHelpButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnHelpButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenHelpWindow, null));

            //Create 'Help' button
            string clickableHelpText = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(wlaOnHelpButtonClicked, true, 0, /*CONSTANT*/149, EAnchorType.TopLeft, wx, 128, "fancy_button");
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(clickableHelpText, "fancy_button", 1);

            string clickableHelpContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_window.msgboxHelp.windowTitle"), SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(clickableHelpText, clickableHelpContent);

            //Place it to the main window
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(windowHandler.WindowContentContainerID, clickableHelpText);

            #endregion

            // The window is shown before the saved workbench is restored, so it appears with all
            // of its buttons already in place.
            WindowDialog.Show(windowHandler, "dialogs");
            GameScriptHandler.Modules.Workbench.Management.Activate(initialWorkbenchName);
            #endregion
        }

        #endregion
        #region Callbacks

        /// <summary>
        /// Runs as the second entry of the confirmation's OK chain, after the confirmation has been
        /// closed. It deletes the profile, closes the menu, reloads data as at startup, resets
        /// dialog layers, stops background music, and then clears and reloads the home screen
        /// through Calls.CallNow.
        /// </summary>
        private static void OnDoResetGameProfile(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            DataManager.Instance.DeleteProfile();

            // Passes the stored menu window as caller, so the shared close routine hides and
            // destroys it and also clears _mainWindow.
            OnCloseFancyWindow(_mainWindow, "", new List<SimpleValue>());
            DataManager.Instance.LoadAtStartup();

            // Done after the menu is closed and the data is reloaded, and before the home screen
            // is rebuilt by the two calls below.
            WindowDialog.ResetLayers();
            GameScriptHandler.Modules.Soundsbench.AdvSound.StopSound("BackgroundMusicChannel", false);

            Calls.CallNow(Controller.Clear);
            Calls.CallNow(Controller.LoadFirstTime);  
        }
        /// <summary>
        /// [Callback] ACTION-button for firing off the action of closing the fancy window.
        /// </summary>
        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The caller must be the WindowDialog set as Caller on the linked action, or passed
            // explicitly as in OnDoResetGameProfile.
            WindowDialog window = (WindowDialog)caller;
            // Clears the field only when the main menu itself closes, so closing the confirmation
            // or help window leaves the reference intact.
            if (_mainWindow == window)
                _mainWindow = null;

            // Hidden from the "dialogs" layer it was shown on, then destroyed.
            WindowDialog.Hide(window, "dialogs");
            window.Destroy();
        }

        /// <summary>
        /// Builds a Yes/No window. Yes closes this window and then runs OnDoResetGameProfile, while
        /// No only closes it. List order matters, because the confirmation must be gone before the
        /// reset rebuilds the screens.
        /// </summary>
        private static void OnOpenConfirmQuitWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            //On OK
            LinkedAction MergedOkAction = LinkedAction.FromList(new List<LinkedAction>());
            MergedOkAction.LinkedActionsList.Add(
                LinkedAction.FromAction(
                    OnCloseFancyWindow,
                    null));
            MergedOkAction.LinkedActionsList.Add(
                LinkedAction.FromAction(
                    OnDoResetGameProfile,
                    null));

            //On Cancel
            LinkedAction MergedCancelAction = LinkedAction.FromList(new List<LinkedAction>());
            MergedCancelAction.LinkedActionsList.Add(
                LinkedAction.FromAction(
                    OnCloseFancyWindow,
                    null));

            string titleText = Translator.Translate("tkeys.by_window.msgboxResetGame.windowTitle");
            // Width and height come from the named size preset "special--confirm-reset" instead of
            // fixed numbers.
            WindowDialog.GetPreferredSizes("special--confirm-reset", out int width, out int height);

            WindowDialog fancyWindowHandler = WindowDialog.CreateWindowOkCancel(
                width,
                height,
                titleText,
                Translator.Translate("tkeys.by_window.msgboxResetGame.btnYesText"),
                "",
                MergedOkAction,
                Translator.Translate("tkeys.by_window.msgboxResetGame.btnNoText"),
                "",
                MergedCancelAction);

            // Same save-activate-restore workbench pattern as in Load, so that the label is
            // created inside this window.
            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(fancyWindowHandler.WorkbenchName);

            //Get width of binded frame
            int wx = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(fancyWindowHandler.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;

            // The width is the content width minus the scrollbar width, which keeps the text clear
            // of a scrollbar.
            string panelName = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 0, EAnchorType.TopLeft, wx, -1, EFaceDrawingMethod.Unprocessed, "ABSENT");
            string panelContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate("tkeys.by_window.msgboxResetGame.windowText"), SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left, SysConfig.Gui.Label.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(panelName, panelContent);
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(fancyWindowHandler.WindowContentContainerID, panelName);

            // Only entry 0 of each chain needs a Caller: it is the close action, while
            // OnDoResetGameProfile closes the menu through _mainWindow and never reads caller.
            MergedOkAction.LinkedActionsList[0].Caller = fancyWindowHandler;
            MergedCancelAction.LinkedActionsList[0].Caller = fancyWindowHandler;
            WindowDialog.Show(fancyWindowHandler, "dialogs");
            GameScriptHandler.Modules.Workbench.Management.Activate(initialWorkbenchName);
        }
        /// <summary>
        /// [Callback] ACTION-button which belongs to window with the "Help" title.
        /// </summary>
        private static void OnOpenHelpWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Its Caller is set further down, but the window is given only wlaOnOkButtonClicked as
            // its close action.
            LinkedAction wlaOnElementsClosed = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());

            #region - Window Buttons -

            // OK merely closes the help window; nothing else is chained.
            LinkedAction wlaOnOkButtonClicked = LinkedAction.FromList(new List<LinkedAction>());
            wlaOnOkButtonClicked.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow, null));

            #endregion

            string titleText = Translator.Translate("tkeys.by_window.msgboxHelp.windowTitle");
            // The size preset name is looked up through Accessor.GetWindowSizeCode rather than
            // given as a literal.
            WindowDialog.GetPreferredSizes(Accessor.GetWindowSizeCode("msgboxHelp"), out int width, out int height);

            WindowDialog fancyWindowHandler = WindowDialog.CreateWindowOkOnly(
                width,
                height,
                titleText,
                Translator.Translate("tkeys.by_window.msgboxHelp.btnOkText"),
                "",
                wlaOnOkButtonClicked);

            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(fancyWindowHandler.WorkbenchName);

            //Get width of binded frame
            int wx = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(fancyWindowHandler.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;

            string panelName = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 0, EAnchorType.TopLeft, wx, -1, EFaceDrawingMethod.Unprocessed, "ABSENT");
            // The text key goes through Accessor.GetTranslationId before translation, unlike the
            // other texts in this file.
            string panelContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(Translator.Translate(Accessor.GetTranslationId("tkeys.by_window.msgboxHelp.windowText")), SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left, SysConfig.Gui.Label.Font);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(panelName, panelContent);
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(fancyWindowHandler.WindowContentContainerID, panelName);

            wlaOnElementsClosed.Caller = fancyWindowHandler;
            // Points the OK close action at this help window, so only it is destroyed and
            // _mainWindow stays as it is.
            wlaOnOkButtonClicked.LinkedActionsList[0].Caller = fancyWindowHandler;
            WindowDialog.Show(fancyWindowHandler, "dialogs");
            GameScriptHandler.Modules.Workbench.Management.Activate(initialWorkbenchName);
        }

        #endregion
    }
}
