/*
 * Draws the puzzle board's full-screen background sprite in a dark or light variant and removes it
 * in Clear. Load picks the variant from Settings.IsPuzzleBoardDarkerOn. Each variant rebuilds the
 * sprite under the same id, stretched to 1920 by 1080 at the origin, on layer "background_sprites"
 * at z-index 0. It then queues a sync call to the welcome screen controller's Clear.
 */
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using System.Collections.Generic;

namespace SOLBETIX.Game.PuzzleBoard.Views
{
    internal static class Background
    {
        const string SPRITEID_BACKGROUND = "PUZZLEBOARD_background";

        public static void ShowPuzzleBoardDarker(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The sprite is removed before it is recreated so the same id can be reused; switching
            // variants replaces the image rather than adding a second sprite.
            Sprites.Remove(SPRITEID_BACKGROUND);
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM, "specialfolder://images-root/misc/background_dark_lores.png", 1920, 1080, 0, 0);

            var linkedActionReturnToPuzzleGame = LinkedAction.FromAction(SOLBETIX.Game.WelcomeScreen.Controller.Clear);
            // The list holds a single action, WelcomeScreen.Controller.Clear, and goes through
            // Scripts.QueueSyncCall instead of running immediately.
            var linkedActionShowInformationVisualization = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionShowInformationVisualization.LinkedActionsList.Add(linkedActionReturnToPuzzleGame);

            Sprites.SetZIndex(SPRITEID_BACKGROUND, 0);
            Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
            Scripts.QueueSyncCall(linkedActionShowInformationVisualization);
        }

        public static void ShowPuzzleBoardLighter(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Sprites.Remove(SPRITEID_BACKGROUND);
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM, "specialfolder://images-root/misc/background_light_lores.png", 1920, 1080, 0, 0);

            var linkedActionReturnToPuzzleGame = LinkedAction.FromAction(SOLBETIX.Game.WelcomeScreen.Controller.Clear);
            var linkedActionShowInformationVisualization = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionShowInformationVisualization.LinkedActionsList.Add(linkedActionReturnToPuzzleGame);

            Sprites.SetZIndex(SPRITEID_BACKGROUND, 0);
            Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
            Scripts.QueueSyncCall(linkedActionShowInformationVisualization);
        }

        public static void Load()
        {
            if (Settings.IsPuzzleBoardDarkerOn()) Calls.CallNow(ShowPuzzleBoardDarker);
            else Calls.CallNow(ShowPuzzleBoardLighter);
        }

        public static void Clear()
        {
            // Only the background sprite is removed; no other state is reset.
            Sprites.Remove(SPRITEID_BACKGROUND);
        }
    }
}
