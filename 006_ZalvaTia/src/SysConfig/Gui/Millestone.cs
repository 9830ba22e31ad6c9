namespace SysConfig.Gui
{
    public static class Millestone
    {
        public static int Border = 2;
    }
}
