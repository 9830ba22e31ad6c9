using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Cursor
    {
        public static int CursorSize = 36;
        public static int CursorPointShiftH = 15;
        public static int CursorPointShiftV = 10;
        public static Color CursorTint = Color.White;
        public static Color CursorClickerTint = Color.White;
        public static string IconCursor = "Icon:Cursor";
        public static string IconCursorClicker = "Icon:CursorClicker";
    }
}
