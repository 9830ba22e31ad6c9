using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Scrollbar
    {
        public static string ColorsetName = "tintable";
        public static int ScrollbarWidth = 72;
        public static Color Tint = Color.White;
    }
}
