/*
 * Font asset paths, each built under Game.LOAD_ALVAVIO. Every property is an expression body that
 * re-reads that root on each access, so setting Game.LOAD_ALVAVIO before fonts load sends every
 * font path to the new archive. Each Noto family lists four files in the same order: SemiBold,
 * SemiBold italic, Black and Black italic.
 */
namespace SOLBETIX.Configuration {
    public static class Fonts {
        /// <summary>
        /// Unlike the entries below, this path has no file extension.
        /// </summary>
        public static string BASIC_FONT => Game.LOAD_ALVAVIO + "/" + "fonts/basic_font";

        public static string SERIF_RS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSerif-SemiBold.ttf";
        public static string SERIF_RI => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSerif-SemiBoldItalic.ttf";
        public static string SERIF_BS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSerif-Black.ttf";
        public static string SERIF_BI => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSerif-BlackItalic.ttf";

        public static string SANS_RS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSans-SemiBold.ttf";
        public static string SANS_RI => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSans-SemiBoldItalic.ttf";
        public static string SANS_BS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSans-Black.ttf";
        public static string SANS_BI => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSans-BlackItalic.ttf";

        public static string SANS_DISPLAY_RS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSansDisplay-SemiBold.ttf";
        public static string SANS_DISPLAY_RI => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSansDisplay-SemiBoldItalic.ttf";
        public static string SANS_DISPLAY_BS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSansDisplay-Black.ttf";
        public static string SANS_DISPLAY_BI => Game.LOAD_ALVAVIO + "/" + "fonts/NotoSansDisplay-BlackItalic.ttf";

        /// <summary>
        /// The mono family has only a regular file.
        /// </summary>
        public static string MONO_RS => Game.LOAD_ALVAVIO + "/" + "fonts/NotoMono-Regular.ttf";
    }
}
