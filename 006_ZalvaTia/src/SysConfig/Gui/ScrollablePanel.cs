namespace SysConfig.Gui
{
    public static class ScrollablePanel
    {
        public static int HSpacing = 8;
        public static int VSpacing = 8;
    }
}
