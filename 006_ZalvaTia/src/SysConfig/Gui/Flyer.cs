namespace SysConfig.Gui
{
    public static class Flyer
    {
        public static int FaceMargin = 16;
        public static string Font = "DEFAULT";
    }
}
