using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Button
    {
        public static string Font = "DEFAULT";
        public static Color TextColor = Color.White;
        public static int StandardButtonHeight = 75;
        public static int StandardButtonWidth = 300;
    }
}
