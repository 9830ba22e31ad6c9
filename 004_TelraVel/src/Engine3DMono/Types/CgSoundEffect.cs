using System.IO;
using Microsoft.Xna.Framework.Audio;

namespace Engine3DMono.Types
{
    /// <summary>
    /// A sound as the content managers hold it, over MonoGame's SoundEffect.
    /// </summary>
    internal class CgSoundEffect
    {
        private readonly SoundEffect _soundEffect;

        public CgSoundEffect(SoundEffect soundEffect)
        {
            _soundEffect = soundEffect;
        }

        /// <summary>
        /// Reads a WAV stream (OGG and MP3 arrive already decoded to WAV by the platform decoder); every sound is a MonoGame one.
        /// </summary>
        public static CgSoundEffect FromStream(Stream stream, ESoundType soundType, string name)
        {
            // MonoGame's SoundEffect.FromStream expects WAV data.
            var soundEffect = SoundEffect.FromStream(stream);
            // The resource name goes onto the MonoGame sound, so the sound carries it.
            soundEffect.Name = name;
            return new CgSoundEffect(soundEffect);
        }

        /// <summary>
        /// Each call wraps a new SoundEffectInstance, so several copies of one sound can play at
        /// the same time.
        /// </summary>
        public CgSoundEffectInstance CreateInstance()
        {
            return new CgSoundEffectInstance(_soundEffect.CreateInstance());
        }

        public void Dispose()
        {
            _soundEffect.Dispose();
        }
    }
}
