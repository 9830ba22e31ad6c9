using GameData;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.ContentV2;
using GuiControls.Controls;

namespace GameScriptHandler.Modules.Soundsbench
{
    /// <summary>
    /// Basic functions relating sound benches and sound benches contents
    /// </summary>
    public static class AdvSound
    {
        /// <summary>
        /// Adds a new sound to be managed by this sounds bench.
        /// </summary>
        /// <param name="channel">Name of the channel where this sound will go. Each channel can only handle one sound at a time, so providing an existing channel name will stop the previous sound.</param>
        /// <param name="cm">Colorset(context) name.</param>
        /// <param name="resource">Resource, sounds are currently supported for MP3, WAV and OGG formats.</param>
        /// <param name="volume">Sound volume. Value is a float from 0 (muted) to 1 (full volume)</param>
        /// <param name="loop">True if the sound must be looped. False otherwise.</param>
        /// <param name="delayStart">A delay start for this sound. Value is in ms</param>
        /// <param name="linkedAction">Action to do once this sound is finished or stopped. Not usually done when the sound loops.</param>
        /// <param name="linkedActionDelay">A delay for the linked action after the sound is finished/stopped by the engine. Value is in ms.</param>
        public static void AddSound(
            string channel,
            string cm,
            string resource,
            float volume,
            bool loop,
            int delayStart,
            string linkedAction,
            int linkedActionDelay)
        {
            // Always targets the bench that is active at call time. Call Management.Activate first
            // to add a sound to a different bench.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.AddSound(channel, cm, resource, volume, loop, delayStart, linkedAction, linkedActionDelay);
        }

        /// <summary>
        /// Same as the overload above, but takes a LinkedAction object instead of its string form.
        /// Both forward unchanged to the active bench.
        /// </summary>
        public static void AddSound(
            string channel,
            string cm,
            string resource,
            float volume,
            bool loop,
            int delayStart,
            GuiCommons.LinkableAction.LinkedAction linkedAction,
            int linkedActionDelay)
        {
            // The active bench is looked up on every call, so switching benches between calls
            // redirects later sounds.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.AddSound(channel, cm, resource, volume, loop, delayStart, linkedAction, linkedActionDelay);
        }

        /// <summary>
        /// Pauses a sound.
        /// </summary>
        /// <param name="channel">Name of the channel where sound is located.</param>
        public static void PauseSound(string channel)
        {
            // Pause and resume share one bench call. The flag true pauses the channel.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.Pause(channel, true);
        }

        /// <summary>
        /// Resumes a sound.
        /// </summary>
        /// <param name="channel">Name of the channel where sound is located.</param>
        public static void ResumeSound(string channel)
        {
            // Passing false to the same Pause call resumes the channel.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.Pause(channel, false);
        }

        /// <summary>
        /// Stops a sound.
        /// </summary>
        /// <param name="channel">Name of the channel where sound is located.</param>
        /// <param name="fireLinkedAction">True if this sound should trigger its linked action.</param>
        public static void StopSound(string channel, bool fireLinkedAction)
        {
            // With fireLinkedAction false the sound stops without running the action given to
            // AddSound.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.Stop(channel, fireLinkedAction);
        }

        /// <summary>
        /// Sets the volume of the bench.
        /// </summary>
        /// <param name="volume">Sound volume. Number between 0 (muted) to 1 (full volume)</param>
        public static void SetBenchVolume(float volume)
        {
            // This is the volume of the active bench only. The global engine volume is set in
            // SoundSettings.SetVolume.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(volume);
        }

        /// <summary>
        /// Set muted status of the bench.
        /// </summary>
        /// <param name="mute">Mute. True for muted, false for normal status.</param>
        public static void SetMute(bool mute)
        {
            // Mutes only the active bench. The global mute lives in SoundSettings.SetIsMute.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchMute(mute);
        }
    }
}
