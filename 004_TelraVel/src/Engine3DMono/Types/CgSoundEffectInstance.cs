/*
 * Wraps one MonoGame SoundEffectInstance so callers can play, pause, resume and stop a sound, loop
 * it and set its volume without touching MonoGame directly; every member forwards straight to the
 * wrapped instance.
 */
using Microsoft.Xna.Framework.Audio;

namespace Engine3DMono.Types
{
    /// <summary>
    /// One playing copy of a sound, over MonoGame's SoundEffectInstance.
    /// </summary>
    internal class CgSoundEffectInstance
    {
        private readonly SoundEffectInstance _instance;

        public CgSoundEffectInstance(SoundEffectInstance instance)
        {
            _instance = instance;
        }

        public bool IsLooped
        {
            get => _instance.IsLooped;
            set => _instance.IsLooped = value;
        }

        public float Volume
        {
            get => _instance.Volume;
            set => _instance.Volume = value;
        }

        public SoundState State => _instance.State;

        public bool IsDisposed => _instance.IsDisposed;

        public void Play()
        {
            _instance.Play();
        }

        public void Pause()
        {
            _instance.Pause();
        }

        public void Resume()
        {
            _instance.Resume();
        }

        public void Stop()
        {
            _instance.Stop();
        }

        public void Stop(bool immediate)
        {
            // Passes the immediate flag unchanged to MonoGame's own Stop overload.
            _instance.Stop(immediate);
        }

        public void Dispose()
        {
            // Disposes the wrapped MonoGame instance, after which IsDisposed reports true.
            _instance.Dispose();
        }
    }
}
