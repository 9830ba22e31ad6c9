using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Label
    {
        public static string Font = "DEFAULT";
        public static Color TextColor = Color.White;
        public static Color TextColorDisabled = Color.DimGray;
    }
}
