/*
 * Constant string identifiers for three screens, usable where a compile-time constant is required.
 */
namespace SysConfig.Gui {
    public static class Screens {
        public const string GOODBYE = "goodbye";
        public const string CUSTOM = "custom";
        public const string EMPTY = "empty";
    }
}
