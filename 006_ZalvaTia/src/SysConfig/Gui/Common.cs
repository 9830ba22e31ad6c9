using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Common
    {
        public const int MIN_WIDTH = 8;
        public const int MIN_HEIGHT = 8;

        public static int Border = 4;
        public static int Padding = 8;
        public static int Margins = 4;
        public static int ControlSpacing = 24;
        public static string DefaultFont = "DEFAULT";
        public static string ColorBlack = "ColorBlack";
        public static string ColorSet = "red";
        public static Color FaceTint = Color.White;
        public static Color FaceTintDisabled = Color.DimGray;
        public static Color BorderTint = Color.White;
        public static Color TrueColor = Color.White;
    }
}
