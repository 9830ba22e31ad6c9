namespace SysConfig.Gui
{
    public static class ModalBackground
    {
        /// <summary>
        /// The GUI colour that dims what lies under a modal window.
        /// </summary>
        public static string BuiltInGuiColor = "ColorBlack";
    }
}
