/*
 * Builds and tears down the home screen. Both load paths reset the home screen workbench and load
 * the background, the two toolbars and the items list. Clear removes those four views and resets
 * the workbench the same way. IsShown tracks whether the screen is up, and only LoadFirstTime
 * checks it; that path also routes F-key presses to the menu and starts the background music.
 */
using System.Collections.Generic;
using GameData;
using GameScriptHandler;
using GameScriptHandler.Modules.DirectUI;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using Modules = GameScriptHandler.Modules;

namespace SOLBETIX.Game.HomeScreen
{
    static class Controller
    {
        public static bool IsShown = false;

        public static void LoadFirstTime(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The welcome screen's click and its timeout both call this: the home screen loads once.
            if (IsShown)
                return;

            // Engine key handling is turned off and F-key presses go to Menu.Controller.OnFKey;
            // Load does not repeat this step.
            Modules.Sys.AppOrContainer.LetEngineHandleKeys(false);
            SysConfig.Scripts.OnFKeyPressAlt = LinkedAction.FromAction(Menu.Controller.OnFKey);
            
            // The current workbench name is read before the switch, so that after
            // WORKBENCH_HomeScreen is activated and emptied by ClearActive, the original workbench
            // can be made active again.
            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            Modules.Workbench.Management.Activate("WORKBENCH_HomeScreen");
            Modules.Workbench.Management.ClearActive();
            Modules.Workbench.Management.Activate(initialWorkbenchName);

            Views.Background.Load();
            Views.HorizontalToolbar.Load(false);
            Views.VerticalToolbar.Load(false);
            Views.ItemsList.Load();
            Calls.QueueSync(SoundAndMusic.Controller.StartPlayingBackgroundMusic);
            // Set only after every view has loaded, so if one of them throws, IsShown stays false
            // and a later call retries the full load.
            IsShown = true;
        }

        public static void Load(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            Modules.Workbench.Management.Activate("WORKBENCH_HomeScreen");
            Modules.Workbench.Management.ClearActive();
            Modules.Workbench.Management.Activate(initialWorkbenchName);

            Views.Background.Load();
            Views.HorizontalToolbar.Load(false);
            Views.VerticalToolbar.Load(false);
            Views.ItemsList.Load();
            IsShown = true;
        }

        public static void Clear(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Views.Background.Clear();
            Views.HorizontalToolbar.Clear();
            Views.VerticalToolbar.Clear();
            Views.ItemsList.Clear();

            string initialWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            Modules.Workbench.Management.Activate("WORKBENCH_HomeScreen");
            Modules.Workbench.Management.ClearActive();
            Modules.Workbench.Management.Activate(initialWorkbenchName);

            IsShown = false;
        }
    }
}
