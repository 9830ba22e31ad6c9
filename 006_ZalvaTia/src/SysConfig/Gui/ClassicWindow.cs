using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class ClassicWindow
    {
        public static int Border = 4;
        public static int Margins = 4;
        public static Color FaceTint = Color.White;
        public static Color BorderTint = Color.White;
        public static Color TrueColor = Color.Black;
    }
}
