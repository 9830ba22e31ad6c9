namespace SOLBETIX.Configuration {
    public static class Graphics {
        public static string GAME_IMAGES_FOLDER => Game.ROOT_ALVAVIO + "/" + "images/";

        /// <summary>
        /// These follow Game.LOAD_ALVAVIO at the time of access, while GAME_IMAGES_FOLDER follows
        /// Game.ROOT_ALVAVIO.
        /// </summary>
        public static string LOW_REZ_BACKGROUND_1 => Game.LOAD_ALVAVIO + "/" + "background_lores";
        public static string PIXEL_WHITE => Game.LOAD_ALVAVIO + "/" + "white";
        public static string TEXTURE_GUI_TEXTURES => Game.LOAD_ALVAVIO + "/" + "textures";
        public static string TEXTURE_GUI_ICONS => Game.LOAD_ALVAVIO + "/" + "icons";
        public static string TEXTURE_GUI_ICONS_2 => Game.LOAD_ALVAVIO + "/" + "icons2";
        public static string TEXTURE_CLASSIC_SKIN => Game.LOAD_ALVAVIO + "/" + "classic_buttons";
        public static string STANDARD_TIP_TEXTURE => Game.LOAD_ALVAVIO + "/" + "hint";

        /// <summary>
        /// These are const values, so they ignore the Game roots and are compiled into every caller
        /// that uses them.
        /// </summary>
        public const string WELCOME_SCREEN_ZOOM = "specialfolder://images-root/misc/welcome_screen.jpg";
        public const string PUZZLE_BACKGROUND_LIGHT = "specialfolder://images-root/misc/background_light_lores.png";
        public const string PUZZLE_BACKGROUND_DARK = "specialfolder://images-root/misc/background_dark_lores.png";
        public const string NEWLY_REVEALED_PUZZLE = "specialfolder://images-root/misc/new.png";

        /// <summary>
        /// As const ints, these are also copied into callers at compile time, so changing them
        /// needs the callers rebuilt.
        /// </summary>
        public const int STANDARD_TIP_TEXTURE_HEIGHT = 450;
        public const int STANDARD_TIP_LIFETIME = 11360;
    }
}
