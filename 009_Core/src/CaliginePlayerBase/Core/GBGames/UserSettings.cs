namespace CaliginePlayerBase.Core.GBGames
{
    /// <summary>
    /// The player's settings the game class keeps in step with the engine.
    /// </summary>
    public class UserSettings
    {
        public double VolumeMusic { get; set; } = 1.0;
        public double VolumeSound { get; set; } = 1.0;
        public bool Mute { get; set; }
        public bool FullScreen { get; set; }
        public string LicenseHash { get; set; } = "";
    }
}
