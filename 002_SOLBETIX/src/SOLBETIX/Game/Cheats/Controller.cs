/*
 * Linked-action entry point that opens the cheats window, ignoring the caller, identifier and
 * parameters it receives.
 */
using GuiCommons.LinkableAction;
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Game.Cheats.Views;
using SOLBETIX.Game.PuzzleBoard;
using SOLBETIX.Game.WelcomeScreen.Views;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Data.Queries;

namespace SOLBETIX.Game.Cheats
{
    internal static class Controller
    {
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            CheatsWindow.Load();
        }
    }
}
