
namespace GameScriptHandler.Modules.Soundsbench
{
    /// <summary>
    /// Global sound settings
    /// </summary>
    public static class SoundSettings
    {
        /// <summary>
        /// Gets the global sound volume (value 0-1, 0 is muted)
        /// </summary>
        public static float GetVolume()
        {
            // The engine keeps volume as an int percentage. The 1f forces float division, so 50
            // gives 0.5 instead of integer 0.
            return 1f*Engine3DProxy.Singleton.Instance.GetSoundVolume()/100;
        }

        /// <summary>
        /// Sets the global sound volume (value 0-1, 0 is muted)
        /// </summary>
        public static void SetVolume(float volume0to1)
        {
            // The cast truncates toward zero. For example 0.999 becomes 99 and 0.555 becomes 55.
            // The value is not clamped here.
            Engine3DProxy.Singleton.Instance.SetSoundVolume((int)(100 * volume0to1));
            // Settings are synced before the benches are told, so benches see the new engine
            // volume.
            GuiCommons.Singleton.Instance.Game.SyncSettings();
            // Each bench recomputes its output from the new system volume.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.SystemVolumeChangedAll();
        }

        /// <summary>
        /// Gets the global sound muted status (true/false)
        /// </summary>
        public static bool GetIsMute()
        {
            return Engine3DProxy.Singleton.Instance.IsMuted;
        }

        /// <summary>
        /// Sets the global mute/unmute all sounds of the game (true/false)
        /// </summary>
        public static void SetIsMute(bool mute)
        {
            // ToggleMuted only flips the state, so the current state is compared first. Benches
            // are notified only on a real change.
            if (Engine3DProxy.Singleton.Instance.IsMuted != mute)
            {
                Engine3DProxy.Singleton.Instance.ToggleMuted();
                GameData.Singleton.Instance.GameData.SoundsbenchManager.SystemMuteChangedAll(mute);
            }
            // Runs even when the mute state did not change.
            GuiCommons.Singleton.Instance.Game.SyncSettings();
        }

        /// <summary>
        /// Gets the game fullscreen status (true/false)
        /// </summary>
        public static bool GetIsFullScreen()
        {
            return GuiCommons.Singleton.Instance.Game.IsFullScreen;
        }

        /// <summary>
        /// Sets the game fullscreen status (true/false)
        /// </summary>
        public static void SetFullScreen(bool fullScreen)
        {
            // ToggleFullScreen only flips, so it is called only when the requested state differs.
            if (GuiCommons.Singleton.Instance.Game.IsFullScreen != fullScreen)
            {
                GuiCommons.Singleton.Instance.Game.ToggleFullScreen();
            }
            // Runs even when nothing was toggled.
            GuiCommons.Singleton.Instance.Game.SyncSettings();
        }

    }
}
