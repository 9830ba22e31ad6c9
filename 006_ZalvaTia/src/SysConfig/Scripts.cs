using GuiCommons.LinkableAction;

namespace SysConfig
{
    /// <summary>
    /// What the game runs on keys and the mouse wheel: BrileDex calls, or the Alt linked actions.
    /// </summary>
    public static class Scripts
    {
        public static string OnEscOnce = "";
        public static string OnEscTwice = "";
        public static string OnFullscreenToggled = "";
        public static string OnKeyPress = "";
        public static string OnKeyCharPress = "";
        public static string OnFKeyPress = "";
        public static string OnKeyNonCharSpecialPress = "";
        public static string OnMouseWheelUp = "";
        public static string OnMouseWheelDown = "";
        public static string OnScreenshotSaved = "";

        public static LinkedAction OnKeyPressAlt;
        public static LinkedAction OnKeyCharPressAlt;
        public static LinkedAction OnFKeyPressAlt;
        public static LinkedAction OnKeyNonCharSpecialPressAlt;
        public static LinkedAction OnMouseWheelUpAlt;
        public static LinkedAction OnMouseWheelDownAlt;
    }
}
