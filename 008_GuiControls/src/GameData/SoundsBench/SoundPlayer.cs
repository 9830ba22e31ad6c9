/*
 * Thin static facade over the engine proxy singleton: every method forwards its arguments
 * unchanged to the matching AdvSound call and, except Play, returns that call's boolean result.
 * The channel name is the only handle, so pausing, muting, stopping, querying or disposing a sound
 * needs the same channel string it was played on.
 */
namespace GameData.SoundsBench
{
    /// <summary>
    /// Plays the benches' sounds, one sound a channel, through the engine.
    /// </summary>
    public static class SoundPlayer
    {
        public static void Play(string channel, string cm, string resourceId, float volume, bool loop)
        {
            Engine3DProxy.Singleton.Instance.AdvSound_Play(channel, cm, resourceId, volume, loop);
        }

        public static bool TrySetVolume(string channel, float volume)
        {
            return Engine3DProxy.Singleton.Instance.AdvSound_TrySetVolume(channel, volume);
        }

        public static bool IsEnded(string channel)
        {
            return Engine3DProxy.Singleton.Instance.AdvSound_IsEnded(channel);
        }

        public static bool Dispose(string channel)
        {
            return Engine3DProxy.Singleton.Instance.AdvSound_Dispose(channel);
        }

        public static bool TryForceStop(string channel)
        {
            return Engine3DProxy.Singleton.Instance.AdvSound_TryForceStop(channel);
        }

        public static bool TryMute(string channel, bool muted, float normalVolume)
        {
            return Engine3DProxy.Singleton.Instance.AdvSound_TryMute(channel, muted, normalVolume);
        }

        public static bool TryPause(string channel, bool paused)
        {
            return Engine3DProxy.Singleton.Instance.AdvSound_TryPause(channel, paused);
        }
    }
}
