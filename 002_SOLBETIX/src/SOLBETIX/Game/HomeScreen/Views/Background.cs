/*
 * Shows a full-screen background sprite for the home screen and queues the welcome screen's Clear
 * as a linked action through the script handler's sync queue. Clear removes the sprite through the
 * same fixed sprite ID that Load created it under.
 */
using System.Collections.Generic;
using GuiCommons.LinkableAction;

namespace SOLBETIX.Game.HomeScreen.Views
{
    internal static class Background
    {
        private const string SPRITEID_BACKGROUND = "HOME_SCREEN_BACKGROUND";

        public static void Load()
        {
            GameScriptHandler.Modules.Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM,
                SOLBETIX.Configuration.Graphics.LOW_REZ_BACKGROUND_1, 1920, 1080);

            var linkedAction = LinkedAction.FromAction(SOLBETIX.Game.WelcomeScreen.Controller.Clear);
            var linkedActionChain = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionChain.LinkedActionsList.Add(linkedAction);

            GameScriptHandler.Modules.Sprites.SetZIndex(SPRITEID_BACKGROUND, 0);
            GameScriptHandler.Modules.Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");

            // The welcome screen is cleared through the queue rather than by a direct call, so
            // Clear runs when the queue reaches it instead of inside Load, after the sprite has
            // already been set up.
            GameScriptHandler.Modules.Scripts.QueueSyncCall(linkedActionChain);
        }

        public static void Clear()
        {
            GameScriptHandler.Modules.Sprites.Remove(SPRITEID_BACKGROUND);
        }
    }
}
