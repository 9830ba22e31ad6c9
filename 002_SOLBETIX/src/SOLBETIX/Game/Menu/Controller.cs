/*
 * Routes menu linked actions: Begin and ShowPuzzlesMenu load their menu views, and OnFKey turns a
 * function-key code into a debug, cheat, settings, full-screen or screenshot action.
 */
using SOLBETIX.Game.Menu.Views;
using GuiCommons.Input;
using GuiCommons.LinkableAction;
using System.Collections.Generic;

namespace SOLBETIX.Game.Menu
{
    internal static class Controller
    {
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            MainMenu.Load();
        }

        public static void ShowPuzzlesMenu(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            PuzzlesMenu.Load();
        }

        public static void OnFKey(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The key code arrives as an int in the first parameter and is cast to Keys, so the
            // list must hold at least one value or the indexer throws.
            Keys key = (Keys)parameters[0].GetAsInt();

            switch (key)
            {
                case Keys.F1:
                    GameScriptHandler.Modules.Sys.AppOrContainer.ToggleDebug();
                    break;
                case Keys.F2:
                    // Cheat and settings handlers have the linked-action signature and go through
                    // Calls.CallNow, while debug toggling and screenshots are direct module calls.
                    Calls.CallNow(Cheats.Controller.Begin);
                    break;
                case Keys.F9:
                    Calls.CallNow(SettingsWindow.Load);
                    break;
                case Keys.F11:
                    Calls.CallNow(SettingsWindow.ToggleFullScreen);
                    break;
                case Keys.F12:
                    GameScriptHandler.Modules.Sys.AppOrContainer.TakeScreenshot();
                    break;
                // These keys are listed but do nothing; any key not named in the switch also falls
                // through without effect.
                case Keys.F10:
                case Keys.F8:
                case Keys.F7:
                case Keys.F6:
                case Keys.F5:
                case Keys.F4:
                case Keys.F3:
                    break;
            }
        }
    }
}
