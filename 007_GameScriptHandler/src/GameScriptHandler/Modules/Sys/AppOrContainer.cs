using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons;
using GuiCommons.Types;
using GuiControls;

namespace GameScriptHandler.Modules.Sys
{
    /// <summary>
    /// GUI control functions in the briledex scripting
    /// </summary>
    public static class AppOrContainer
    {
        /// <summary>
        /// Checks if the game is controlled by its launcher
        /// Launcher control mostlikely has total control, including close the game,
        /// while some functions may not be available, e.g.: fullscreen resolution control
        /// </summary>
        public static bool IsControlledByApp()
        {
            // The launcher may control the whole game, and some functions, such as fullscreen
            // resolution control, may not be available under it.
            return GuiCommons.Singleton.Instance.Game.IsControlledByApp();
        }
        /// <summary>
        /// Notify the controling app a notification such as "RAISE" to request app to raise the game
        /// </summary>
        public static void NotifyApp(string notificationCode)
        {
            // The code is passed through as given. Which codes are acted on depends on the
            // controlling app.
            GuiCommons.Singleton.Instance.Game.NotifyApp(notificationCode);
        }
        /// <summary>
        /// Retrieves the launcher settings (from appdata). Empty string if not app(launcher) was used, to run the game
        /// </summary>
        public static string GetLauncherSettings()
        {
            // Returns an empty string when no launcher started the game. Test for empty before
            // parsing.
            return GuiCommons.Singleton.Instance.Game.GetLauncherSettings();
        }

        /// <summary>
        /// Stores the launcher settings back to the local file (app data) 
        /// </summary>
        public static void SetLauncherSettings(string settingsData)
        {
            // Writes the given text back as is. Nothing is validated here.
            GuiCommons.Singleton.Instance.Game.SetLauncherSettings(settingsData);
        }
        /// <summary>
        /// Allows/disallowes the game engine processing the system keys.
        /// Using this no need in forms where its preferered not to let the engine
        /// process the system keys, such as login form with password with...
        /// </summary>
        /// <param name="engineHandlesKeys">True to let the engine process the system keys</param>
        public static void LetEngineHandleKeys(bool engineHandlesKeys)
        {
            // Stays in effect on the Game object until set again. After a form that turned it off
            // closes, set it back to true.
            GuiCommons.Singleton.Instance.Game.HandlesSystemKeys = engineHandlesKeys;
        }
        /// <summary>
        /// Checks if the engine can handle the system keys processing.
        /// </summary>
        public static bool GetEngineHandleKeys()
        {
            // Reports the current flag set by LetEngineHandleKeys.
            return GuiCommons.Singleton.Instance.Game.HandlesSystemKeys;
        }
        /// <summary>
        /// Gets the game engine internal version 
        /// </summary>
        public static int GetInternalVersion()
        {
            // The engine's own integer version, not a script or data version.
            return GuiCommons.Singleton.Instance.Game.InternalVersion;
        }
        /// <summary>
        /// Toggle fullscreen for the game
        /// </summary>
        public static void ToggleFullScreen()
        {
            // Flips the current state. SoundSettings.SetFullScreen compares the state first and
            // also syncs settings. This call does neither.
            GuiCommons.Singleton.Instance.Game.ToggleFullScreen();
        }
        /// <summary>
        /// Is the game running in fullscreen
        /// </summary>
        public static bool IsFullScreen()
        {
            return GuiCommons.Singleton.Instance.Game.IsFullScreen;
        }
        /// <summary>
        /// Toggle game engine extra debug capabilities
        /// </summary>
        public static void ToggleDebug()
        {
            // Flips the debug state each call. Calling it twice returns to the starting state.
            GuiCommons.Singleton.Instance.Game.ToggleDebug();
        }
        /// <summary>
        /// Take a screenshot of the game. This screenshot is stored by the game (in user's AppData under Caligine/Screenshot)
        /// </summary>
        public static void TakeScreenshot()
        {
            // Saves to a file. The base64 variant below returns the image instead.
            GuiCommons.Singleton.Instance.Game.TakeScreenshot();
        }

        /// <summary>
        /// Take a screenshot of the game. This screenshot returned as base64 (PNG based, full screen unless resolution values are provided)
        /// </summary>
        /// <param name="width">0 for full screen</param>
        /// <param name="height">0 for full screen</param>
        public static string TakeBase64Screenshot(int width, int height)
        {
            // Width and height of 0 mean full screen. The result is PNG data as a base64 string.
            return GuiCommons.Singleton.Instance.Game.TakeBase64Screenshot(width, height);
        }
    }
}
