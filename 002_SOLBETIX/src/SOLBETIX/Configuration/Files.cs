/*
 * Paths of data files. GAME_DATA_FILES_FOLDER is rebuilt from Game.ROOT_ALVAVIO on each read, so
 * it follows later changes to that root.
 */
namespace SOLBETIX.Configuration {
    public static class Files {
        public static string LANGUAGE_FILE = "specialfolder://datafiles-root/system_language.json";
        public static string GAME_DATA_FILES_FOLDER => Game.ROOT_ALVAVIO + "/data/";
        public static string DIFFICULTY_LEVELS_DATA_FILE = "specialfolder://datafiles-root/difficulty_levels.json";
    }
}
