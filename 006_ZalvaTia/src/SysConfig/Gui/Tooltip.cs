using GuiCommons.Types;

namespace SysConfig.Gui
{
    /// <summary>
    /// The tooltip frame; its drawing methods and control state are names of the enum members.
    /// </summary>
    public static class Tooltip
    {
        public static string Font = "DEFAULT";
        public static Color TextColor = Color.White;
        public static int Margins = 4;
        public static string ColorSet = "";
        public static string ControlState = "Normal";
        public static string FrameDrawingMethod = "BuiltIn";
        public static string FrameDrawingMethodParameter = "ColorBlack";
        public static Color FrameTint = Color.White;
        public static string FaceDrawingMethod = "SolidColor";
        public static string FaceDrawingMethodParameter = "ColorBlack";
        public static Color FaceTint = Color.White;
        public static int BorderLeft = 4;
        public static int BorderTop = 4;
        public static int BorderRight = 4;
        public static int BorderBottom = 4;
        public static int PaddingLeft = 8;
        public static int PaddingTop = 0;
        public static int PaddingRight = 8;
        public static int PaddingBottom = 2;
    }
}
