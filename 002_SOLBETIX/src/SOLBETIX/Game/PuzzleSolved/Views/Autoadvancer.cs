using System.Collections.Generic;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Workbench;
using GuiCommons.LinkableAction;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.PuzzleSolved.Views
{

    /// <summary>
    /// Responsible for telling the Game controller to advance the autoadvance step, when the screen is clicked.
    /// </summary>
    internal static class Autoadvancer
    {
        /// <summary>
        /// Holds the zone id from Load until Clear sets it back to empty.
        /// </summary>
        static string PanelID = "";

        public static void Load()
        {


            // Activate workbench where the panel is to be created.
            string oldWorkbenchName = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleSolved");

            // Create full-screen panel for catching the mouse if clicked on (to autoskip to next screen).
            PanelID = Workbench.Frames.Zone.CreateZone(LinkedAction.FromAction(PuzzleSolved.Controller.OnAutoadvance), 0, 0, 1920, 1080);
            // A negative z-index keeps this click zone under the victory banner, which uses
            // z-index 1 on the same "gui" placement.
            Workbench.Frames.Helpers.SetZIndex(PanelID, -100);
            Workbench.Frames.Helpers.Place(PanelID, "gui");

            // Reset the active workbench.
            Workbench.Management.Activate(oldWorkbenchName);

        }
        /// <summary>
        /// Removes the zone in the same workbench it was created in, then restores whichever
        /// workbench was active before.
        /// </summary>
        public static void Clear()
        {

            // Activate workbench where the panel was created.
            string oldWorkbenchName = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleSolved");

            DirectUI.Helpers.Remove(PanelID, "gui");
            PanelID = "";

            // Reset the active workbench.
            Workbench.Management.Activate(oldWorkbenchName);

        }
    }
}
