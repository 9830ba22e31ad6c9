/*
 * Settable text and link values that start as empty strings. Callers read whatever was assigned
 * last, or an empty string if nothing was assigned.
 */
namespace SOLBETIX.Configuration {
    public static class Strings {
        public static string WHILE_LOADING_AT_STARTUP__MAIN_TEXT_TEMPLATE { get; set; } = "";

        public static string EXE_VERSION_NUMBER { get; set; } = "";

        public static string EXE_PLATFORM { get; set; } = "";

        public static string URL_HOME_SITE { get; set; } = "";

        public static string URL_TWITTER_ACCOUNT { get; set; } = "";
        public static string URL_FACEBOOK_ACCOUNT { get; set; } = "";
        public static string URL_INSTAGRAM_ACCOUNT { get; set; } = "";
        /// <summary>
        /// URL_OTHER_1_TITLE below goes with this link.
        /// </summary>
        public static string URL_OTHER_1_ACCOUNT { get; set; } = "";
        public static string URL_OTHER_1_TITLE { get; set; } = "";
    }
}
