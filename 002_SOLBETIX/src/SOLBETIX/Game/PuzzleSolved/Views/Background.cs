using System.Collections.Generic;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;

using SOLBETIX.Configuration;
using SOLBETIX.Game.PuzzleBoard;
using SysConfig;
using Scripts = GameScriptHandler.Modules.Scripts;
using GuiCommons.Types;

namespace SOLBETIX.Game.PuzzleSolved.Views
{
    /// <summary>
    /// Shows background texture, behind the puzzle board.
    /// </summary>
    internal static class Background
    {
        /// <summary>
        /// Both the darker and the lighter variant use this one id, so only one background exists
        /// at a time and Clear removes either.
        /// </summary>
        const string SPRITEID_BACKGROUND = "PUZZLESOLVED_background";

        /// <summary>
        /// Shows the darker background sprite, full screen size.
        /// </summary>
        public static void ShowPuzzleBoardDarker(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Remove first, just in case a previous version exsits.
            Sprites.Remove(SPRITEID_BACKGROUND);

            // Display the dark background image, stretched to full screen.
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND, Main.MainCM, @"specialfolder://images-root/misc/background_dark_lores.png", 1920, 1080, 0, 0);


            // The welcome screen is cleared through a list action queued with QueueSyncCall. It
            // runs only after the new background sprite has been created, so the two screens are
            // switched in that order.
            LinkedAction linkedActionClear = LinkedAction.FromAction(SOLBETIX.Game.WelcomeScreen.Controller.Clear);
            LinkedAction multiAction = LinkedAction.FromList(new List<LinkedAction>());
            multiAction.LinkedActionsList.Add(linkedActionClear);

            // Z-index 0 on "background_sprites" keeps this sprite under the solved image (100) and
            // its shadow (99), which share the layer.
            Sprites.SetZIndex(SPRITEID_BACKGROUND, 0);
            Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");

            // Queue the clearing of the welcome screen.
            Scripts.QueueSyncCall(multiAction);

        }

        /// <summary>
        /// Shows the lighter background sprite, full screen size.
        /// </summary>
        public static void ShowPuzzleBoardLighter(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Remove first, just in case a previous version exsits.
            Sprites.Remove(SPRITEID_BACKGROUND);

            // Display the light background image, stretched to full screen.
            Sprites.FromStretchedImage(SPRITEID_BACKGROUND, Main.MainCM, @"specialfolder://images-root/misc/background_light_lores.png", 1920, 1080, 0, 0);


            LinkedAction linkedActionClear = LinkedAction.FromAction(SOLBETIX.Game.WelcomeScreen.Controller.Clear);
            LinkedAction multiAction = LinkedAction.FromList(new List<LinkedAction>());
            multiAction.LinkedActionsList.Add(linkedActionClear);

            Sprites.SetZIndex(SPRITEID_BACKGROUND, 0);
            Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");

            // Queue the clearing of the welcome screen.
            Scripts.QueueSyncCall(multiAction);

        }
        /// <summary>
        /// Creates the sprite object for the background.
        /// </summary>
        public static void Load()
        {
            // The darker/lighter choice is read only here, so a changed setting shows on the next
            // Load.
            if (SOLBETIX.Game.PuzzleBoard.Settings.IsPuzzleBoardDarkerOn())
            {
                Calls.CallNow(ShowPuzzleBoardDarker);
            }
            else
            {
                Calls.CallNow(ShowPuzzleBoardLighter);
            }
        }

        /// <summary>
        /// Removes the sprite object for the background.
        /// </summary>
        public static void Clear()
        {
            Sprites.Remove(SPRITEID_BACKGROUND);
        }
    }
}
