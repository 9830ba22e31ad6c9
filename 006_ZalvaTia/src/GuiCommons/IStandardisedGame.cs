/*
 * Declares what the shared GUI code asks of the host game: platform queries, exiting and full
 * screen, settings, URLs, screenshots, debug, app notifications and translation. An implementation
 * is stored in Singleton.Game, so GUI code reaches the running game through that property and not
 * through the game type itself.
 */
namespace GuiCommons
{
    /// <summary>
    /// What the engine's parts ask of the running game.
    /// </summary>
    public interface IStandardisedGame
    {
        bool IsMouseOS();
        bool OSHasWindows();
        string GetOSName();
        void DoExit();
        void Exit();
        void ToggleFullScreen();
        bool IsFullScreen { get; }
        void SyncSettings();
        void OpenUrl(string url);
        void TakeScreenshot();
        string TakeBase64Screenshot(int width, int height);
        void ToggleDebug();
        void NotifyApp(string notificationCode);
        string GetAppSetting(string settingName);
        string GetLauncherSettings();
        void SetLauncherSettings(string launcherSettingsData);
        string GetLicenseHash();
        bool HandlesSystemKeys { get; set; }
        int InternalVersion { get; }
        bool IsControlledByApp();
        string Translate(string toTranslate);
        bool CanTranslate(string toTranslate);
    }
}
