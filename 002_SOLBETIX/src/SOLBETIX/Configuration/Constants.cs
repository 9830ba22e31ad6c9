namespace SOLBETIX.Configuration
{
    /// <summary>
    /// The size of the virtual screen the game is laid out on.
    /// </summary>
    public static class Constants
    {
        public const int SCREEN_WIDTH = 1920;
        public const int SCREEN_HEIGHT = 1080;
    }
}
