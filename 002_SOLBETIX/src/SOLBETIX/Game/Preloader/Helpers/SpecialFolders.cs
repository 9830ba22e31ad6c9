/*
 * Defines three named special folders, images-root, sounds-root and datafiles-root, each pointing
 * at the folder set in the matching Configuration section.
 */
using GameData;

namespace SOLBETIX.Game.Preloader.Helpers
{
    static class SpecialFolders
    {
        public static void Load()
        {
            GameData.IO.SpecialFolders.Define("images-root", Configuration.Graphics.GAME_IMAGES_FOLDER);
            GameData.IO.SpecialFolders.Define("sounds-root", Configuration.Sounds.GAME_SOUNDS_FOLDER);
            GameData.IO.SpecialFolders.Define("datafiles-root", Configuration.Files.GAME_DATA_FILES_FOLDER);
        }
    }
}
