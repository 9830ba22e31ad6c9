using System.Globalization;

namespace SysConfig
{
    public static class Localization
    {
        public static string CultureCode = "en-US";
        public static CultureInfo CultureInfo => CultureInfo.GetCultureInfo(CultureCode);
        public static string TimeOfDayFormat = "{0:D2}:{1:D2}";
    }
}
