using GuiCommons;
using GuiCommons.Exceptions;

namespace SOLBETIX.PlatformSpecific
{
    /// <summary>
    /// Turns generic keys and window codes into platform-specific ones, using the OS name reported
    /// by the running game.
    /// </summary>
    public static class Accessor
    {
        /// <summary>
        /// This method maps a generic text key to a platform-specific
        /// text key by appending the OS name at the end. For example, when
        /// we pass "GameDesignersInfoText" we get this name on an Windows system:
        /// 
        ///     "GameDesignersInfoText.Windows"
        /// 
        /// </summary>
        /// <param name="genericKey">
        /// A generic string for which we want a platform-specific one.
        /// </param>
        /// <returns>
        /// A platform-specific string, as calculated by this method.
        /// </returns>
        public static string GetTranslationId(string genericKey)
        {
            var osName = Singleton.Instance.Game.GetOSName();
            return genericKey + "." + osName;
        }

        /// <summary>
        /// Framed Windows window requires larger message boxes, compared to
        /// Android window, i.e. title bar, etc. So the original size of the
        /// window (expected by the GameDesigner) for the Android platform
        /// will not suffice for Windows systems.
        /// </summary>
        /// <param name="windowCode">
        /// The code of the window for which we want to get the
        /// platform-specific size. This code comes from the
        /// SoftwareWindow.Name property (and must have
        /// acorresponding record in the GameDesignerWindows
        /// data file).
        /// </param>
        /// <returns>
        /// The code of the platform-specific size for the given
        /// window. This code cames from the GameDesignerWindows
        /// data file.
        /// </returns>
        public static string GetWindowSizeCode(string windowCode)
        {
            // Only "msgboxHelp" has a platform-specific size. Any other code throws instead of
            // falling back to a default.
            if (windowCode != "msgboxHelp")
                throw new UnknowEnumMemberException("Unknown window code: " + windowCode);

            var osName = Singleton.Instance.Game.GetOSName();
            // All desktop OS names share "larger". An OS name not listed here throws, so
            // supporting a new platform means adding a case.
            switch (osName)
            {
                case "Android":
                    return "large";
                case "Windows":
                case "Linux":
                case "MacOS":
                    return "larger";
                default:
                    throw new UnknowEnumMemberException("Unknown OS code: " + osName);
            }
        }
    }
}
