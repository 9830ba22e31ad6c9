using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class DialogTitle
    {
        public static string Font = "DEFAULT";
        public static Color TextColor = Color.White;
    }
}
