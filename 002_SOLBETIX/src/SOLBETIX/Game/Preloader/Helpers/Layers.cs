/*
 * Configures the engine's screen layers. PrepareACleanScreen switches to the custom screen set
 * with a given action. Default_DefineLayers replaces the layer list with a fixed stack, each layer
 * tied to a capability and a number.
 */
using GameData;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GameScriptHandler;
using GameScriptHandler.Modules.DirectUI;
using static GameScriptHandler.Modules.CM;
using SysConfig;
using Modules = GameScriptHandler.Modules;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class Layers
    {
        #region CleanScreenSet

        /// <summary>
        /// Passes the linked action straight to ScreensAndLayers.Set with the set name custom,
        /// adding nothing of its own.
        /// </summary>
        public static void PrepareACleanScreen(LinkedAction linkedAction)
        {
            Modules.ScreensAndLayers.Set("custom", linkedAction);
        }

        #endregion

        #region DefaultLayersSet

        public static void Default_DefineLayers()
        {
            // The removal runs before any AddLayer, so the layers below are added to an emptied
            // set. Their numbers run from 0 for cursor_and_tooltip to 11 for background_sprites.
            Modules.ScreensAndLayers.RemoveAllLayers();
            Modules.ScreensAndLayers.AddLayer("cursor_and_tooltip", ELayerCapability.Sprites2D, 0);
            Modules.ScreensAndLayers.AddLayer("debug", ELayerCapability.DebugDialogger, 1);
            Modules.ScreensAndLayers.AddLayer("developer", ELayerCapability.Developer, 2);
            Modules.ScreensAndLayers.AddLayer("tips_and_flyers", ELayerCapability.TipsAndFlyers, 3);
            Modules.ScreensAndLayers.AddLayer("system_dialogs", ELayerCapability.SystemDialogs, 4);

            Modules.ScreensAndLayers.AddLayer("top_dialogs", ELayerCapability.CustomDialogs, 5);
            Modules.ScreensAndLayers.AddLayer("oups_sprites", ELayerCapability.CustomSprites, 6);

            Modules.ScreensAndLayers.AddLayer("top_gui", ELayerCapability.CustomDialogs, 6);
            Modules.ScreensAndLayers.AddLayer("dialogs", ELayerCapability.CustomDialogs, 7);
            Modules.ScreensAndLayers.AddLayer("top_sprites", ELayerCapability.CustomSprites, 8);

            Modules.ScreensAndLayers.AddLayer("gui", ELayerCapability.CustomDialogs, 9);
            Modules.ScreensAndLayers.AddLayer("sprites", ELayerCapability.CustomSprites, 10);

            Modules.ScreensAndLayers.AddLayer("background_sprites", ELayerCapability.CustomSprites, 11);
        }

        #endregion
    }
}
