using GameData;
using CaligineBindings;
using CaligineBindings.Data.GambitData;
using CaligineBindings.GameScriptsInterfaces;
using GameScriptHandler;
using GameScriptHandler.CodeActivation;
using GameScriptHandler.Constructs;
using GameScriptHandler.Modules.CM;
using SysConfig;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class SoundsCache
    {
        public static void Load()
        {
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.MUSIC_1);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_PIECE_PICKUP);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_PIECE_JOINED);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_PIECE_DROP);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_SAVED);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUNT_GOOD_NEWS_FLYER);
        }
    }
}
