namespace SysConfig.Specialized
{
    public static class SystemDialogs
    {
        public static string ButtonOkText = "Ok";
        public static string ButtonYesText = "Yes";
        public static string ButtonNoText = "No";
    }
}
