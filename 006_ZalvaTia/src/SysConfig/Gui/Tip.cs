using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Tip
    {
        public static int FaceMargin = 4;
        public static string Font = "DEFAULT";
        public static Color Tint = Color.White;
    }
}
