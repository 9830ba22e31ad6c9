using GuiCommons.LinkableAction;

namespace SysConfig
{
    public static class Main
    {
        /// <summary>
        /// The folder the program reads its content from.
        /// </summary>
        public static string DataFolder = "";

        /// <summary>
        /// The content manager the game loads its textures and sounds into.
        /// </summary>
        public static string MainCM = "main";

        public static string WindowTitle = "";

        /// <summary>
        /// The BrileDex call the empty screen runs when it starts, when ScreenStartLinkedActionAlt is not set.
        /// </summary>
        public static string ScreenStartLinkedAction = "";

        public static LinkedAction ScreenStartLinkedActionAlt;
    }
}
