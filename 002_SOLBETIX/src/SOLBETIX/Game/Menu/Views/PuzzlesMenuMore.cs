/*
 * Builds the puzzle game's "more" dialog, which holds a settings button and a help button, and
 * handles closing that dialog, opening a help message box, and saving before returning home. Load
 * and OnOpenHelpWindow switch the active workbench to the new window's workbench while they build
 * its widgets. After showing the window in the "dialogs" layer, they switch back to the previous
 * workbench. Each close action gets the window as its Caller only after the window exists, so
 * OnCloseFancyWindow can cast the caller back to a WindowDialog. The static _mainWindow links the
 * dialog from Load to OnSaveAndReturn.
 */
using SOLBETIX.CaligineNet.Prefabs.Windows;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using SysConfig;
using System.Collections.Generic;
using GameScriptHandler.Modules.Workbench.Frames;
using GameScriptHandler.Modules.Workbench.Content;
using SOLBETIX.Game.HomeScreen;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.PlatformSpecific;
using SOLBETIX.Game.PuzzleBoard;
using Gui = SysConfig.Gui;
using Helpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace SOLBETIX.Game.Menu.Views
{
    internal static class PuzzlesMenuMore
    {
        /// <summary>
        /// Holds the dialog made by the latest Load call. OnCloseFancyWindow clears it only when
        /// the closed window is this one, so closing a help window leaves it set.
        /// </summary>
        static WindowDialog _mainWindow;

        public static void Load()
        {
            // Saved here so it can be reactivated once the dialog's widgets are built and the
            // dialog is shown.
            var theOldWorkbench = GameScriptHandler.Modules.Workbench.Management.GetName();
            // The window does not exist yet, so this action's Caller is filled in after creation.
            var closeAction = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            var fancyActions = LinkedAction.FromList(new List<LinkedAction>
            {
                closeAction
            });

            var title = Translator.Translate("tkeys.by_components.inPuzzleGameMenu1More.windowTitle");
            var label = Translator.Translate("tkeys.by_components.inPuzzleGameMenu1More.resumeText");
            var window = WindowDialog.CreateWindowOkOnly(900, 280, title, label, "", fancyActions);
            // This must happen before the user can trigger the action, because OnCloseFancyWindow
            // casts its caller to WindowDialog.
            closeAction.Caller = window;
            _mainWindow = window;
            // Makes the following widget and panel calls work in the dialog's own workbench.
            GameScriptHandler.Modules.Workbench.Management.Activate(window.WorkbenchName);
            // Takes the content container's width and uses it as the same size argument for both
            // buttons.
            var buttonParentPanel = Helpers.GetWidth(window.WindowContentContainerID);

            var settingsLink = LinkedAction.FromList(new List<LinkedAction>());
            // SettingsWindow.Load is linked directly, so this dialog stays open while the settings
            // window opens.
            settingsLink.LinkedActionsList.Add(LinkedAction.FromAction(SettingsWindow.Load, null));
            var button = Button.CreateButton(settingsLink, true, 0, 0, EAnchorType.TopLeft, buttonParentPanel, 128, "fancy_button");
            Helpers.SetBorderAuto(button, "fancy_button");
            var buttonLabel = Text.CreateLargeText(Translator.Translate(Accessor.GetTranslationId("tkeys.by_components.inPuzzleGameMenu1More.buttons.settings.text")), Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Middle, Gui.Button.Font);
            Helpers.Content(button, buttonLabel);
            Panel.ToPanel(window.WindowContentContainerID, button);

            var helpLink = LinkedAction.FromList(new List<LinkedAction>());
            helpLink.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenHelpWindow, null));
            // Same call as the settings button, but 152 on the second coordinate places it below
            // the first button in the same top-left-anchored container.
            var helpButton = Button.CreateButton(helpLink, true, 0, 152, EAnchorType.TopLeft, buttonParentPanel, 128, "fancy_button");
            Helpers.SetBorderAuto(helpButton, "fancy_button");
            var helpButtonLabel = Text.CreateLargeText(Translator.Translate("tkeys.by_components.inPuzzleGameMenu1More.buttons.help.text"), Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Middle, EHorizontalAlignment.Middle, Gui.Button.Font);
            Helpers.Content(helpButton, helpButtonLabel);
            Panel.ToPanel(window.WindowContentContainerID, helpButton);

            WindowDialog.Show(window, "dialogs");
            // Restores the workbench that was active before Load, so later widget calls don't land
            // in this dialog.
            GameScriptHandler.Modules.Workbench.Management.Activate(theOldWorkbench);
        }

        static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            var window = (WindowDialog)caller;
            // The reference comparison keeps _mainWindow pointing at the "more" dialog when some
            // other window, such as a help box, is closed.
            if (_mainWindow == window) 
            {
                _mainWindow = null;
            }

            // The window is hidden from the same "dialogs" layer it was shown in before it is
            // destroyed.
            WindowDialog.Hide(window, "dialogs");
            window.Destroy();
        }

        static void OnSaveAndReturn(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The board state is written before the three save calls run.
            PuzzleBoard.Views.PuzzleBoard.WriteData();
            Data.DataManager.Instance.SavePuzzleSolvingData();
            Data.DataManager.Instance.SaveProfile();
            Data.DataManager.Instance.SaveSaveGameData();
            // Closes the dialog through the shared reference, because this handler's own caller is
            // not used.
            OnCloseFancyWindow(_mainWindow, "", null);
            // The board is cleared before the home screen loads.
            Calls.CallNow(PuzzleBoard.Controller.Clear, null);
            Calls.CallNow(HomeScreen.Controller.Load, null);
        }

        static void OnOpenHelpWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            var closeAction = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            var quitFancyActions = LinkedAction.FromList(new List<LinkedAction>());
            // This is the action the window actually triggers, and its Caller is set through index
            // 0 further down.
            quitFancyActions.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow, null));

            var btnOkText = Translator.Translate("tkeys.by_window.msgboxHelp.btnOkText");
            var windowTitle = Translator.Translate("tkeys.by_window.msgboxHelp.windowTitle");
            // Width and height come from the preferred sizes for the "msgboxHelp" size code
            // instead of fixed numbers.
            WindowDialog.GetPreferredSizes(Accessor.GetWindowSizeCode("msgboxHelp"), out var width, out var height);

            var window = WindowDialog.CreateWindowOkOnly(width, height, windowTitle, btnOkText, "", quitFancyActions);

            var oldMgmt = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(window.WorkbenchName);
            // The scrollbar width is subtracted so the help text fits beside the scrollbar inside
            // the content container.
            var containerId = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(window.WindowContentContainerID) - Gui.Scrollbar.ScrollbarWidth;
            var bodyBlock = Label.CreateLabel(0, 0, EAnchorType.TopLeft, containerId, faceDrawingMethod: EFaceDrawingMethod.Augmented);
            var bodyLabel = Text.CreateLargeText(Translator.Translate(Accessor.GetTranslationId("tkeys.by_window.msgboxHelp.windowText")), Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Default, EHorizontalAlignment.Default, Gui.Label.Font);
            Helpers.Content(bodyBlock, bodyLabel);

            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(window.WindowContentContainerID, bodyBlock);

            closeAction.Caller = window;
            quitFancyActions.LinkedActionsList[0].Caller = window;

            WindowDialog.Show(window, "dialogs");
            // Switches back to the workbench that was active when the help button was pressed.
            GameScriptHandler.Modules.Workbench.Management.Activate(oldMgmt);
        }
    }
}
