/*
 * Settable archive roots that the other configuration classes build their paths from on each read.
 */
namespace SOLBETIX.Configuration {
    public static class Game {
        public static string ROOT_ALVAVIO { get; set; } = "xxx_yyy.alvavio";

        public static string LOAD_ALVAVIO { get; set; } = "load_xxx.alvavio";
    }
}
