/*
 * Shows a full-screen low-resolution background sprite at z-index 0 on the background layer, then
 * queues a synchronous script call to the welcome screen's Clear; Clear here removes the sprite.
 */
using GameScriptHandler.Modules;
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Translators;
using GuiCommons.LinkableAction;
using SOLBETIX.Game.WelcomeScreen.Views;
using SOLBETIX.Game.LoadingScreen.Views;

namespace SOLBETIX.Game.LoadingScreen.Views;

internal static class Background
{
   private const string SPRITEID_BACKGROUND = "HOME_SCREEN_BACKGROUND";

   public static void Load()
   {
        Sprites.FromStretchedImage(SPRITEID_BACKGROUND, SysConfig.Main.MainCM, SOLBETIX.Configuration.Graphics.LOW_REZ_BACKGROUND_1, 1920, 1080, 0, 0);

        // Clear is wrapped in a list action because QueueSyncCall receives the aggregate action.
        var clearLA = LinkedAction.FromAction(SOLBETIX.Game.WelcomeScreen.Controller.Clear);
        var aggregateLA = LinkedAction.FromList([]);
        aggregateLA.LinkedActionsList.Add(clearLA);

       Sprites.SetZIndex(SPRITEID_BACKGROUND, 0);
       Sprites.Layer(SPRITEID_BACKGROUND, "background_sprites");
       Scripts.QueueSyncCall(aggregateLA);
   }

   public static void Clear()
   {
       Sprites.Remove(SPRITEID_BACKGROUND);
   }
}
