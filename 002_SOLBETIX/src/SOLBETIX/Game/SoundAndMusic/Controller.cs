/*
 * Holds the player's music and sound-effect switches and volume percentages in static fields,
 * loads them from the profile settings on first use and copies them back on Write. Each method
 * that touches audio follows one pattern: it remembers the active soundsbench, activates the
 * "music" or "soundFX" bench if needed, acts on it, then reactivates the previous bench so the
 * caller's context is kept. Toggling music adds or stops the background channel, while toggling
 * effects zeroes or restores the effects bench volume; both then refresh the matching toolbar
 * icon. Each played effect gets its own numbered channel name.
 */
using System;
using System.Collections.Generic;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using GuiCommons.Types;


namespace SOLBETIX.Game.SoundAndMusic
{
	  public static class Controller
		{
        private const string BENCH_MUSIC = "music";
        private const string BENCH_SOUNDFX = "soundFX";

        /// <summary>
        /// These defaults apply until Read loads the profile; volumes are percentages, scaled by
        /// 0.01 when applied to a bench.
        /// </summary>
        private static bool _isMusicOn = true;
        private static int _musicVolume = 33;
        private static bool _iSoundFXOn = true;
        private static int _soundFXVolume = 33;
        /// <summary>
        /// Counter for effect channel names; it starts at the minimum, so the first played effect
        /// uses MinValue + 1.
        /// </summary>
        private static int _soundFXNumber = System.Int32.MinValue;

        /// <summary>
        /// Once this is set, the fields are the working copy, and later changes to the profile made
        /// elsewhere are not read again.
        /// </summary>
        private static bool _read = false;


        /// <summary>
        /// Every public method except Write calls this first, so the profile is read at most once,
        /// on the first access.
        /// </summary>
        public static void Read()
        {
            if (_read)
                return;

            // The profile stores muted flags, so they are inverted into on flags.
            _isMusicOn = !Data.DataManager.Instance.ProfileSettingsData.MusicMuted;
            _musicVolume = Data.DataManager.Instance.ProfileSettingsData.MusicVolume;

            _iSoundFXOn = !Data.DataManager.Instance.ProfileSettingsData.SoundEffectsMuted;
            _soundFXVolume = Data.DataManager.Instance.ProfileSettingsData.SoundEffectsVolume;

            _read = true;
        }


        /// <summary>
        /// Copies the cached values into the profile data without calling Read; if Read never ran,
        /// the defaults are written.
        /// </summary>
        public static void Write()
        {
            Data.DataManager.Instance.ProfileSettingsData.MusicMuted = !_isMusicOn;
            Data.DataManager.Instance.ProfileSettingsData.MusicVolume = _musicVolume;

            Data.DataManager.Instance.ProfileSettingsData.SoundEffectsMuted = !_iSoundFXOn;
            Data.DataManager.Instance.ProfileSettingsData.SoundEffectsVolume = _soundFXVolume;
        }


        //=================================================================================================================
        // Music
        //=================================================================================================================

        public static void ToggleMusicOnOff()
        {
            Read();

            // The flag is flipped first, and its new value picks PlayBackgroundMusic or
            // StopBackgroundMusic, neither of which checks it.
            _isMusicOn = !_isMusicOn;

            if (_isMusicOn)
                Calls.CallNow(PlayBackgroundMusic);
            else
                Calls.CallNow(StopBackgroundMusic);
        }


        public static bool IsMusicOn()
        {
            Read();

            return _isMusicOn;
        }


        /// <summary>
        /// Usable as a linked action; unlike PlayBackgroundMusic it respects the music switch and
        /// does not refresh the toolbar icon.
        /// </summary>
        public static void StartPlayingBackgroundMusic(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Read();

            if (!_isMusicOn)
                return;

            // The active bench is remembered so it can be reactivated after the music bench has
            // been used.
            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_MUSIC);
			 
            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_MUSIC);
			 
            // A stored volume of 33 becomes a bench volume of 0.33.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(.01f*_musicVolume);
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.AddSound("BackgroundMusicChannel", SysConfig.Main.MainCM, SOLBETIX.Configuration.Sounds.MUSIC_1, 1.0f, true, 0, (string)null, 0);
			 
            // The caller's bench is reactivated only if this method switched away from it.
            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);
        }


        /// <summary>
        /// Does the same bench work as StartPlayingBackgroundMusic, then refreshes the toolbar so
        /// the music icon matches the new state.
        /// </summary>
        private static void PlayBackgroundMusic(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_MUSIC);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_MUSIC);

            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(.01f * _musicVolume);
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.AddSound("BackgroundMusicChannel", SysConfig.Main.MainCM, SOLBETIX.Configuration.Sounds.MUSIC_1, 1.0f, true, 0, (string)null, 0);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);

            Calls.CallNow(SOLBETIX.Game.HomeScreen.Views.HorizontalToolbar.UpdateMusicIcon);
        }


        private static void StopBackgroundMusic(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_MUSIC);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_MUSIC);

            // The background channel is stopped by name while the music bench is active.
            GameScriptHandler.Modules.Soundsbench.AdvSound.StopSound("BackgroundMusicChannel", false);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);
			
				Calls.CallNow(SOLBETIX.Game.HomeScreen.Views.HorizontalToolbar.UpdateMusicIcon);
        }


        public static int GetMusicVolumePercentage()
        {
            Read();

            return _musicVolume;
        }


        /// <summary>
        /// The value is stored as given and applied to the music bench at once, whether music is on
        /// or off.
        /// </summary>
        public static void SetMusicVolumePercentage(int volume)
        {
            Read();

            _musicVolume = volume;

            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_MUSIC);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_MUSIC);

            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(.01f * _musicVolume);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);
        }



        //=================================================================================================================
        // Sound Effects
        //=================================================================================================================

        public static void ToggleSoundFXOnOff()
        {
            Read();

            // The effects flag is flipped first, and its new value decides between restoring and
            // zeroing the effects bench.
            _iSoundFXOn = !_iSoundFXOn;

            if (_iSoundFXOn)
                Calls.CallNow(ResumeSoundFX);
            else
                Calls.CallNow(StopSoundFX);
        }


        public static bool IsSoundFXOn()
        {
            Read();

            return _iSoundFXOn;
        }


        /// <summary>
        /// Restores the effects bench to the stored percentage, undoing the zero volume set by
        /// StopSoundFX.
        /// </summary>
        private static void ResumeSoundFX(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_SOUNDFX);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_SOUNDFX);

            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(.01f * _soundFXVolume);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);

            Calls.CallNow(SOLBETIX.Game.HomeScreen.Views.HorizontalToolbar.UpdateSoundFXIcon);
        }

        /// <summary>
        /// volumeRegularizer is passed as this sound's own volume to AddSound, while the bench
        /// volume carries the player's effects percentage.
        /// </summary>
        public static void PlaySoundFX(string soundFX, float volumeRegularizer = 1f)
        {
            Read();

            // While effects are off, nothing new is added, so muting blocks future sounds as well
            // as silencing the bench.
            if (!_iSoundFXOn)
                return;

            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_SOUNDFX);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_SOUNDFX);

            // Incrementing before use gives each call a new channel name; the first one is
            // BackgroundSoundFXChannel-2147483647.
            _soundFXNumber++;
            
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(.01f * _soundFXVolume);
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.AddSound("BackgroundSoundFXChannel" + _soundFXNumber.ToString(), SysConfig.Main.MainCM, soundFX, volumeRegularizer, false, 0, (string)null, 0);

            // When the counter reaches MaxValue - 1 it wraps to MinValue, so the next increment
            // can never overflow.
            if (_soundFXNumber > System.Int32.MaxValue - 2)
                _soundFXNumber = System.Int32.MinValue;

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);
        }


        /// <summary>
        /// Mutes effects by zeroing the bench volume rather than stopping channels; _soundFXVolume
        /// is kept for ResumeSoundFX.
        /// </summary>
        private static void StopSoundFX(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_SOUNDFX);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_SOUNDFX);

            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(0);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);

            Calls.CallNow(SOLBETIX.Game.HomeScreen.Views.HorizontalToolbar.UpdateSoundFXIcon);
        }


        public static int GetSoundFXVolumePercentage()
        {
            Read();

            return _soundFXVolume;
        }


        /// <summary>
        /// Works like the music setter on the effects bench; the new volume is applied immediately,
        /// whether effects are on or off.
        /// </summary>
        public static void SetSoundFXVolumePercentage(int volume)
        {
            Read();

            _soundFXVolume = volume;

            string currenBenchName = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            bool areBenchesDifferent = (currenBenchName != BENCH_SOUNDFX);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(BENCH_SOUNDFX);

            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Bench.SetBenchVolume(.01f * _soundFXVolume);

            if (areBenchesDifferent)
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(currenBenchName);
        }
	  }
}
