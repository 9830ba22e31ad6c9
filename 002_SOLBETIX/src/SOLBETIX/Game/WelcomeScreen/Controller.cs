/*
 * Linked-action handlers that bring the welcome screen up and down. Begin sets the scene, then
 * loads the autoadvancer and hints label; Clear tears the same three down in the same order
 * between two timing reports. The three handler arguments are not read.
 */
using SOLBETIX.Misc;
using SOLBETIX.Game.WelcomeScreen.Views;
using System.Collections.Generic;
using GuiCommons.LinkableAction;

namespace SOLBETIX.Game.WelcomeScreen {
    internal static class Controller {
        public static void Begin(object caller, string linkedActionIdentifier,
                                 List<SimpleValue> parameters) {
            Views.WelcomeScreen.SetScene();
            Autoadvancer.Load();
            HintsLabel.Load();
        }

        public static void Clear(object caller, string linkedActionIdentifier,
                               List<SimpleValue> parameters) {
            Performance.MeasureAndReport("Clearing welcome screen", 1);
            Views.WelcomeScreen.Clear();
            Autoadvancer.Clear();
            HintsLabel.Clear();
            Performance.MeasureAndReport("Clearing welcome screen done", 1);
        }
    }
}
