/*
 * Registers the classic skin sheet as classicFaces and names colour sets on it by two numbers
 * each, mostly in pairs of a colour and its _DISABLED variant. Other settings pick these sets by
 * name: Translatables makes red the default colour set and uses tintable for the scrollbar and its
 * slider.
 */
using GameData;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GameScriptHandler;
using static GameScriptHandler.Modules.CM;
using GameScriptHandler.Modules.DirectUI;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class SkinClassic
    {
        public static void Load()
        {
            // The sheet has to be registered before any RegisterColorset call, since each one
            // names classicFaces.
            Initialization.RegisterColorsetSheet("classicFaces", Configuration.Graphics.TEXTURE_CLASSIC_SKIN);

            Initialization.RegisterColorset("classicFaces", "red", 0, 1);
            // disabled stands alone, unlike the colour-specific _DISABLED sets that follow.
            Initialization.RegisterColorset("classicFaces", "disabled", 1, 0);
            Initialization.RegisterColorset("classicFaces", "brown", 3, 0);
            Initialization.RegisterColorset("classicFaces", "brown_DISABLED", 3, 1);
            Initialization.RegisterColorset("classicFaces", "burgundy", 3, 2);
            Initialization.RegisterColorset("classicFaces", "burgundy_DISABLED", 3, 1);
            Initialization.RegisterColorset("classicFaces", "azure", 2, 1);
            Initialization.RegisterColorset("classicFaces", "azure_DISABLED", 2, 3);
            Initialization.RegisterColorset("classicFaces", "magenta", 0, 2);
            Initialization.RegisterColorset("classicFaces", "magenta_DISABLED", 0, 3);
            Initialization.RegisterColorset("classicFaces", "gold", 1, 1);
            Initialization.RegisterColorset("classicFaces", "gold_DISABLED", 3, 3);
            Initialization.RegisterColorset("classicFaces", "green", 2, 0);
            Initialization.RegisterColorset("classicFaces", "green_DISABLED", 2, 2);
            Initialization.RegisterColorset("classicFaces", "blue", 1, 2);
            Initialization.RegisterColorset("classicFaces", "blue_DISABLED", 1, 3);
            Initialization.RegisterColorset("classicFaces", "pink", 4, 0);
            Initialization.RegisterColorset("classicFaces", "pink_DISABLED", 4, 1);
            Initialization.RegisterColorset("classicFaces", "indigo", 4, 2);
            Initialization.RegisterColorset("classicFaces", "indigo_DISABLED", 4, 3);
            // The tintable pair is the one Translatables assigns, together with a tint colour, to
            // the scrollbar and the scrollbar slider.
            Initialization.RegisterColorset("classicFaces", "tintable", 1, 4);
            Initialization.RegisterColorset("classicFaces", "tintable_DISABLED", 0, 4);
        }
    }
}
