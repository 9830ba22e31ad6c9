/*
 * Caches the music track and the puzzle and flyer sound effects with Main.MainCM ahead of
 * playback, one CacheSound call per sound file named in Configuration.Sounds.
 */
using GameData;
using GameScriptHandler;
using static GameScriptHandler.Modules.CM;
using SysConfig;
using Modules = GameScriptHandler.Modules;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class SoundsCache
    {
        public static void Load()
        {
            // MUSIC_1 is cached here; the home screen starts background music on its first load.
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.MUSIC_1);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_PIECE_PICKUP);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_PIECE_JOINED);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_PIECE_DROP);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUND_PUZZLE_SAVED);
            Modules.CM.CacheSound(Main.MainCM, Configuration.Sounds.SOUNT_GOOD_NEWS_FLYER);
        }
    }
}
