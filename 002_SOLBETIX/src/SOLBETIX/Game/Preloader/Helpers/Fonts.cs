/*
 * Registers the game's fonts in groups, each Load method adding the names one kind of view uses.
 * All fonts except the basic DEFAULT one go through Register as dynamic fonts from a TrueType file
 * at a fixed size; apart from file and size, the outline flag is the only thing that varies
 * between them. LoadDeveloper registers nothing itself and only points the developer tracer and
 * the debug log at the DEBUGGER name.
 */
using GameScriptHandler.Modules.DirectUI;

namespace SOLBETIX.Game.Preloader.Helpers
{
    /// <summary>
    /// Registers the fonts the game's views name. Font names are not case
    /// sensitive ("Label", "label" and "LABEL" are one font). A name ending
    /// in "_RSO" is drawn with a simulated outline.
    /// </summary>
    static class Fonts
    {
        public static void LoadBasicFont()
        {
            // DEFAULT is the one font registered through RegisterFont rather than the dynamic
            // path, so it takes no size or outline flag.
            Initialization.RegisterFont("DEFAULT", Configuration.Fonts.BASIC_FONT, 1f, " ");
        }

        public static void LoadAllDisplayTitle()
        {
            Register("DisplaySupraTitle", Configuration.Fonts.SANS_DISPLAY_BS, 96, false);
            Register("DisplayTitle", Configuration.Fonts.SANS_DISPLAY_RS, 56, false);
            // Unlike the tooltip, label and button pairs, the outlined title is larger than its
            // plain counterpart, 64 against 56.
            Register("DisplayTitle_RSO", Configuration.Fonts.SANS_DISPLAY_RS, 64, true);
            Register("DisplaySubTitle_RSO", Configuration.Fonts.SANS_DISPLAY_RS, 44, true);
        }

        public static void LoadAllTooltip()
        {
            Register("TOOLTIP", Configuration.Fonts.SANS_RS, 28, false);
            // The plain and outlined tooltip fonts share file and size and differ only in the
            // outline flag.
            Register("TOOLTIP_RSO", Configuration.Fonts.SANS_RS, 28, true);
        }

        public static void LoadAllLabel()
        {
            Register("LABEL", Configuration.Fonts.SANS_RS, 32, false);
            Register("LABEL_RSO", Configuration.Fonts.SANS_RS, 32, true);
            Register("LabelTitle", Configuration.Fonts.SERIF_BS, 48, false);
            Register("LabelNote", Configuration.Fonts.SANS_RI, 28, false);
            Register("LabelSubNote", Configuration.Fonts.SANS_RI, 24, false);
            Register("LABELNOTE_BIO", Configuration.Fonts.SERIF_RI, 28, false);
        }

        public static void LoadAllButton()
        {
            Register("BUTTON", Configuration.Fonts.SANS_BS, 36, false);
            Register("BUTTON_RSO", Configuration.Fonts.SANS_BS, 36, true);
        }

        public static void LoadDialogTitle()
        {
            Register("DIALOGTITLE_RSO", Configuration.Fonts.SANS_DISPLAY_BS, 48, true);
        }

        public static void LoadAllDebugger()
        {
            Register("DEBUGGER", Configuration.Fonts.MONO_RS, 24, false);
            Register("DEBUGGERTITLE", Configuration.Fonts.MONO_RS, 32, false);
            Register("DEBUGGERNOTE", Configuration.Fonts.MONO_RS, 18, false);
        }

        /// <summary>
        /// The developer panel and the debug log write with the debugger font.
        /// </summary>
        public static void LoadDeveloper()
        {
            // Both settings name DEBUGGER, the font that LoadAllDebugger registers.
            GameData.Singleton.Instance.GameData.Developer.TracerFont = "DEBUGGER";
            GameScriptHandler.Modules.Sys.Debugger.SetLogFont("DEBUGGER");
        }

        private static void Register(string fontName, string ttfFile, int size, bool outlined)
        {
            // Every dynamic font passes the same scale of 1f and the same two trailing arguments;
            // only the name, file, size and outline flag vary.
            Initialization.RegisterDynamicFont(fontName, ttfFile, size, 1f, " ", outlined, ' ');
        }
    }
}
