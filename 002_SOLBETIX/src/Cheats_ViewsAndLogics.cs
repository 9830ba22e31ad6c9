using GuiCommons.LinkableAction;
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Clocks;
using SOLBETIX.CaligineNet.Tintables;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Engine.Caller;
using SOLBETIX.Game.Cheats.Views;
using SOLBETIX.Game.PuzzleBoard;
using SOLBETIX.Game.WelcomeScreen.Views;
using SOLBETIX.CaligineNet.Prefabs.Buttons;
using SOLBETIX.CaligineNet.Prefabs.Toggles;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Data.Queries;
using SOLBETIX.Utilities.Surrogates;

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
