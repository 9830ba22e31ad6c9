/*
 * Sets of constant drawing dimensions and text-outline flags, one set per class, with Normal at
 * 1920x1080.
 */
namespace SysConfig.Resolution {
    public static class Alt1 {
        /// <summary>
        /// Sums to a width of 1755 pixels.
        /// </summary>
        public const int DRAWING_WIDTH = 1280 + 200 + 275; //2400 for 1920
        public const int DRAWING_HEIGHT = 988; //1350 for 1920

        public const bool DOUBLE_TEXT_OUTLINE = false;
    }

    public static class Alt2 {
        public const int DRAWING_WIDTH = 1280;
        /// <summary>
        /// Scales the width by 1080/1920 = 0.5625 to keep a 16:9 ratio, evaluated at compile time
        /// as a float and then cast to int.
        /// </summary>
        public const int DRAWING_HEIGHT = (int)(1.0f * 1080 / 1920 * 1280); //720 for classic

        public const bool DOUBLE_TEXT_OUTLINE = true;
    }

    public static class Alt3 {
        public const int DRAWING_WIDTH = 1170;
        /// <summary>
        /// 0.5625 * 1170 gives 658.125, which the int cast truncates to 658.
        /// </summary>
        public const int DRAWING_HEIGHT = (int)(1.0f * 1080 / 1920 * 1170); //658.125 for classic

        public const bool DOUBLE_TEXT_OUTLINE = true;
    }

    public static class Normal {
        public const double DRAWING_SCALE = 1.0f;
        public const int DRAWING_WIDTH = 1920;
        public const int DRAWING_HEIGHT = 1080;
        public const bool DOUBLE_TEXT_OUTLINE = false;
    }
}
