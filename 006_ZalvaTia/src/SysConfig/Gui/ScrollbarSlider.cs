using GuiCommons.Types;

namespace SysConfig.Gui
{
    public static class ScrollbarSlider
    {
        public static string ColorsetName = "tintable";
        public static Color Tint = Color.White;
    }
}
