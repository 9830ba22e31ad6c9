using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class Checkbox
    {
        public static Color FancyTint = Color.White;
        public static string IconCheckmarkIcon = "Icon:Checkmark";
        public static string IconNoIcon = "Icon:NoIcon";
    }
}
