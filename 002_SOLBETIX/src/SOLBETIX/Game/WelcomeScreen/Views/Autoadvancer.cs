/*
 * Places, and later removes, a 1920x1080 zone on the welcome-screen workbench whose linked action
 * is HomeScreen.Controller.LoadFirstTime, at z-index -100 on the "gui" layer. Both methods switch
 * to the welcome workbench and back again, and Clear relies on the PanelID stored by Load.
 */
using System.Collections.Generic;
using GuiCommons.LinkableAction;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Workbench;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Frames = GameScriptHandler.Modules.Workbench.Frames;


namespace SOLBETIX.Game.WelcomeScreen.Views
{
    static class Autoadvancer
    {
        private static string PanelID = "";


        public static void Load()
        {
            string oldBenchName = Management.GetName();
				          Management.Activate("WORKBENCH_WelcomeScreen");


            PanelID = Frames.Zone.CreateZone(LinkedAction.FromAction(HomeScreen.Controller.LoadFirstTime), 0, 0, 1920, 1080);
            Frames.Helpers.SetZIndex(PanelID, -100);
            Frames.Helpers.Place(PanelID, "gui");


				          Management.Activate(oldBenchName);
        }


        public static void Clear()
        {
            string oldBenchName = Management.GetName();
				          Management.Activate("WORKBENCH_WelcomeScreen");

            DirectUI.Helpers.Remove(PanelID, "gui");
            PanelID = "";

				          Management.Activate(oldBenchName);
        }

    }
}
