/*
 * Shared UI colours, kept as settable static properties that the static constructor fills once
 * from hex strings through ColorHelper.ConvertFromHex. The setters are public, so any code may
 * overwrite a value later, and every reader sees the change. A few entries stay as hex text or as
 * a texture name, for callers that take a string rather than a Color.
 */
namespace SOLBETIX.Configuration {
    using GuiCommons.Types;

    public static class Colors {
        /// <summary>
        /// Runs once, before the first use of any Colors member, so every value read here is set by
        /// then.
        /// </summary>
        static Colors() {
            LoadingScreenText = ColorHelper.ConvertFromHex("#FFBF00");
            LoadingScreenSwipeBar = ColorHelper.ConvertFromHex("#FFBF00");
            LoadingScreenPreliminaryBackground = ColorHelper.ConvertFromHex("#000B1B");

            WrongButtonTint = ColorHelper.ConvertFromHex("#FF7F7F");
            WrongButtonTextColor = ColorHelper.ConvertFromHex("#FFDBDB");

            DefaultButtonTint = ColorHelper.ConvertFromHex("#FFFFFF");
            DefaultButtonTextColor = ColorHelper.ConvertFromHex("#FFFFFF");

            ToolbarLabelTextColor = ColorHelper.ConvertFromHex("#D89E00");
            ToolbarLabelTextColorHex = "#FF00FF";

            WhiteTextColorHex = "#FFFFFF";

            // This is a texture name, not a colour value.
            ActiveDifficultyTexture = "ColorRed";
        }

    public static Color WrongButtonTint { get; set; }

    public static Color WrongButtonTextColor { get; set; }

    public static Color DefaultButtonTint { get; set; }

        public static Color DefaultButtonTextColor { get; set; }

        public static Color LoadingScreenText { get; set; }

        public static Color LoadingScreenSwipeBar { get; set; }

        public static Color LoadingScreenPreliminaryBackground { get; set; }

        public static Color ToolbarLabelTextColor { get; set; }

        /// <summary>
        /// The static constructor does not set this one, so it keeps its type's default until some
        /// caller assigns it.
        /// </summary>
        public static Color DifficultySeparatorColor { get; set; }

        public static string ToolbarLabelTextColorHex { get; set; }

        public static string WhiteTextColorHex { get; set; }
      
        public static string ActiveDifficultyTexture { get; set; }
    }
}
