/*
 * Keeps a set of named content managers, created on first use, and routes texture, font, sound and
 * music requests to the manager named in each call. Fonts go through the manager named by FontsCM,
 * and GUI textures go through GuiCM after their asset names are mapped through the two GUI lookup
 * tables. Saved state leaves through GetSerializableData and returns through SetSerializableData,
 * which registers managers at once but defers texture loading until ReloadTextures runs. Sound
 * effect instances share one key-indexed map capped at 24 entries, and each sound volume is scaled
 * by a master level, clamped to 0..1 and forced to zero while muted.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Engine3DMono.StreamReaders.Readers;
using Engine3DMono.Types;
using GuiCommons;
using GuiCommons.Serialization;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Engine3DMono.Content
{
    public class MyContentManager
    {
        Texture2D _pixel;
        /// <summary>
        /// Maps GUI asset names to texture ids in the GuiCM manager; GetGuiTexture reads it, and
        /// UnloadAll replaces it with an empty map.
        /// </summary>
        public ConcurrentDictionary<string, string> GuiTexturesTextures { get; set; } = new ConcurrentDictionary<string, string>();
        public ConcurrentDictionary<string, string> GuiButtonsTextures { get; set; } = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Names of the managers that font calls and GUI texture calls go to; they must hold a
        /// value before those calls, since Get uses them as dictionary keys.
        /// </summary>
        public string FontsCM { get; set; }
        public string GuiCM { get; set; }
        #region Managing Content Managers

        /// <summary>
        /// Cap on entries in _soundInstances; a new key is refused once the map still holds this
        /// many entries after pruning.
        /// </summary>
        private const int MAX_SOUND_INSTANCES = 24;
        private bool _muted;
        /// <summary>
        /// Master levels in 0..1 that multiply each per-call volume, so a call with volume 1 plays
        /// at 0.33 by default.
        /// </summary>
        private float _masterMusicVolume = 0.33f;
        private float _masterSoundVolume = 0.33f;
        /// <summary>
        /// Channel or instance id mapped to its effect instance; the AdvSound_ methods and
        /// PlaySound share it, so the same key reaches the same slot from both.
        /// </summary>
        readonly ConcurrentDictionary<string, CgSoundEffectInstance> _soundInstances = new ConcurrentDictionary<string, CgSoundEffectInstance>();

        private ConcurrentDictionary<string, ContentManagerWrapper>
            _contentManagers = new ConcurrentDictionary<string, ContentManagerWrapper>();

        internal MyContentManager() { }
        private List<CMData> _list;
        private bool _needsReload;
        /// <summary>
        /// Snapshots each registered manager's name, root folder and texture list in the shape
        /// SetSerializableData takes back.
        /// </summary>
        public List<CMData> GetSerializableData() {

            var listData = new List<CMData>();

            CMData data;
            foreach (var name in _contentManagers.Keys) {
                data = new CMData {
                    Name = name,
                    RootFolder = _contentManagers[name].RootFolder,
                    Textures = _contentManagers[name].GetTextureSerializableDate()
                };
                listData.Add(data);
            }

            return listData;
        }

        /// <summary>
        /// Registers each manager right away but only records the list; textures stay unloaded and
        /// IsReady stays false until ReloadTextures runs.
        /// </summary>
        public void SetSerializableData(List<CMData> list) {
            //Load content managers
            foreach (var it in list) {
                RegisterContentManager(it.Name, it.RootFolder);
            }

            //Textures are loaded later by ReloadTextures
            _list = list;
            _needsReload = true;
        }

        public IServiceProvider ServiceProvider { get; set; }
        public void SetPixelTexture(object pixel) {
            _pixel = (Texture2D)pixel;
        }

        public Texture2D GetPixelTexture() {
            return _pixel;
        }

        /// <summary>
        /// Get creates the wrapper if the name is new, so this both registers a manager and
        /// re-roots an existing one.
        /// </summary>
        public void RegisterContentManager(string managerName, string rootFolder) {
            var contentManagerWrapper = Get(managerName);
            contentManagerWrapper.RootFolder = rootFolder;
        }

        /// <summary>
        /// Unloads the manager, drops it, then registers the name again with the same root, leaving
        /// an empty wrapper in its place; anything loaded before must be loaded again.
        /// </summary>
        public void UnregisterContentManager(string managerName) {
            //Store old data
            var old = Get(managerName);
            var oldRootFolder = old.RootFolder;

            //Unload the content manager
            old.Unload();

            //Free the dictionary
            _contentManagers.TryRemove(managerName, out _);

            //Reload the content manager
            RegisterContentManager(managerName, oldRootFolder);
        }

        public bool IsRegisteresContentManager(string managerName) {
            return _contentManagers.ContainsKey(managerName);
        }

        public string GetContentManagerRoot(string managerName) {
            return Get(managerName).RootFolder;
        }


        /// <summary>
        /// Unloads every wrapper, then swaps in new empty maps, so later calls by name start from
        /// fresh wrappers with no root folder set.
        /// </summary>
        public void UnloadAll() {
            //dispose of the textures
            foreach (var key in _contentManagers.Keys) {
                if (_contentManagers.TryGetValue(key, out var value)) {
                    value.Unload();
                }
            }

            //dispose of the content managers
            _contentManagers =
                new ConcurrentDictionary<string, ContentManagerWrapper>();
            GuiTexturesTextures = new ConcurrentDictionary<string, string>();
            GuiButtonsTextures = new ConcurrentDictionary<string, string>();
        }


        public void LoadFont(string fontName, string fontFile, int size, float scale, string space, bool mustSimulateOutline, EFontType fontType, int defaultCharacter) {
            Get(FontsCM).LoadFont(fontName, fontFile, size, scale, space, mustSimulateOutline, fontType, defaultCharacter);
        }

        public void RegisterRedirect(string fontName, string baseName) {
            Get(FontsCM).RegisterRedirect(fontName, baseName);
        }
        #endregion

        #region Load Resources
        /// <summary>
        /// Acts once after each SetSerializableData: it loads every saved texture into its manager
        /// by name, then marks the content as ready.
        /// </summary>
        public void ReloadTextures() {
            if (!_needsReload) {
                return;
            }

            //Load Textures
            var list = _list;
            foreach (var it in list) {
                for (int i = 0; i < it.Textures.Length; i++) {
                    LoadTexture(it.Name, it.Textures[i]);
                }
            }
            _needsReload = false;
        }


        public bool IsReady => !_needsReload;

        public void LoadTexture(string managerName, string resourceId) {
            Get(managerName).LoadTexture(resourceId);
        }

        public void CreateFakeTexture(string managerName, string resourceId, int width, int height, byte[] data) {
            Get(managerName).CreateFakeTexture(resourceId, width, height, data);
        }

        public void CreateTextureFromStream(string managerName, string resourceId, Stream stream) {
            Get(managerName).CreateTextureFromStream(resourceId, stream);
        }

        public void LoadTextureFromBase64Data(string managerName, string resourceId, string base64Data) {
            Get(managerName).LoadTextureFromBase64Data(resourceId, base64Data);
        }

        public void LoadSound(string managerName, string resourceId) {
            Get(managerName).LoadSound(resourceId);
        }

        public void LoadMusic(string managerName, string resourceId) {
            Get(managerName).LoadMusic(resourceId);
        }
        #endregion

        #region Managing Sound
        /// <summary>
        /// An existing channel's instance is stopped and replaced, while a new channel is added
        /// only if the map has room after stopped, disposed or null entries are pruned; otherwise
        /// the call returns without playing.
        /// </summary>
        public void AdvSound_Play(string channel, string managerName, string resourceId, float volume, bool loop) {
            var sfx = Get(managerName).GetSound(resourceId);
            CgSoundEffectInstance sfxi;

            if (_soundInstances.TryGetValue(channel, out sfxi)) {
                sfxi.Stop();
                sfxi = sfx.CreateInstance();
                _soundInstances[channel] = sfxi;
            }
            else {
                sfxi = sfx.CreateInstance();
                RemoveStoppedSounds();
                if (_soundInstances.Count >= MAX_SOUND_INSTANCES) {
                    return;
                }

                _soundInstances.TryAdd(channel, sfxi);
            }

            sfxi.IsLooped = loop;


            // Example: volume 2 with master 0.33 gives 0.66; volume 4 gives 1.32, clamped to 1;
            // negative results become 0.
            float realVolume = volume * _masterSoundVolume;
            if (realVolume < 0) realVolume = 0;
            if (realVolume > 1) realVolume = 1;

            sfxi.Volume = realVolume;

            if (_muted) {
                sfxi.Volume = 0.0f;
            }
            sfxi.Play();
        }

        /// <summary>
        /// Returns true whether or not the channel exists; unknown channels are left alone.
        /// </summary>
        public bool AdvSound_TryPause(string channel, bool pause) {
            if (_soundInstances.TryGetValue(channel, out var sfxi)) {
                if (pause)
                    sfxi.Pause();
                else
                    sfxi.Resume();
            }

            return true;
        }

        /// <summary>
        /// Unmuting sets normalVolume times the master level, clamped as in playback, rather than
        /// restoring a remembered value.
        /// </summary>
        public bool AdvSound_TryMute(string channel, bool muted, float normalVolume) {
            if (_soundInstances.TryGetValue(channel, out var sfxi)) {
                if (muted) {
                    sfxi.Volume = 0;
                    return true;
                }

                var realVolume = normalVolume * _masterSoundVolume;
                if (realVolume < 0) realVolume = 0;
                if (realVolume > 1) realVolume = 1;
                sfxi.Volume = realVolume;
            }

            return true;
        }

        public bool AdvSound_TrySetVolume(string channel, float volume) {
            if (_soundInstances.TryGetValue(channel, out var sfxi)) {
                var realVolume = volume * _masterSoundVolume;
                if (realVolume < 0) realVolume = 0;
                if (realVolume > 1) realVolume = 1;
                sfxi.Volume = realVolume;
            }

            return true;
        }

        /// <summary>
        /// A channel not in the map counts as ended, so pruned or disposed channels read as
        /// finished.
        /// </summary>
        public bool AdvSound_IsEnded(string channel) {
            return
                !_soundInstances.TryGetValue(channel, out var instance)
                    ? true
                    : instance.State == SoundState.Stopped;
        }

        public bool AdvSound_TryForceStop(string channel) {
            if (_soundInstances.TryGetValue(channel, out var instance)) {
                if (instance.State != SoundState.Stopped) {
                    instance.Stop(true);
                }
            }
            return true;
        }

        /// <summary>
        /// Stops the instance first if it is still playing, disposes it unless already disposed,
        /// and frees the channel slot whenever the key is present.
        /// </summary>
        public bool AdvSound_Dispose(string channel) {
            if (_soundInstances.TryGetValue(channel, out var instance)) {
                if (instance?.IsDisposed == false && instance.State != SoundState.Stopped) {
                    instance.Stop(true);
                    instance.Dispose();
                }
                else if (instance?.IsDisposed==false) {
                    instance.Dispose();
                }

                _soundInstances.TryRemove(channel, out _);
            }
            return true;
        }

        #endregion

        #region Play / Stop Background Music
        /// <summary>
        /// Music goes through MediaPlayer, not the channel map: the track repeats, its volume is
        /// the given volume times the music master level, and mute is only applied here, never
        /// cleared.
        /// </summary>
        public void PlayMusic(string managerName, string resourceId, float volume) {
            MediaPlayer.Play(Get(managerName).GetMusic(resourceId));
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = volume * _masterMusicVolume;
            if (_muted) {
                MediaPlayer.IsMuted = true;
            }

            MediaPlayer.MediaStateChanged += MediaPlayer_MediaStateChanged;
        }

        private void MediaPlayer_MediaStateChanged(object sender, EventArgs e) {
        }

        public void StopMusic() {
            MediaPlayer.Stop();
        }
        #endregion

        #region Play / Stop Sound
        /// <summary>
        /// A fresh GUID-based id gives each call its own slot, so it never replaces another sound;
        /// the id is not returned.
        /// </summary>
        public void PlaySound(string managerName, string resourceId, float volume) {
            var instanceId = "flyer_ir_tip__" + Guid.NewGuid();
            PlaySound(managerName, resourceId, volume, false, instanceId);
        }

        /// <summary>
        /// Same flow as AdvSound_Play keyed by instanceId: a known id is stopped and replaced by a
        /// new instance, while a new id must fit under MAX_SOUND_INSTANCES after pruning or the
        /// sound is skipped.
        /// </summary>
        public void PlaySound(string managerName, string resourceId, float volume, bool loop, string instanceId) {
            var sfx = Get(managerName).GetSound(resourceId);

            if (_soundInstances.TryGetValue(instanceId, out var sfxi)) {
                sfxi.Stop();
                sfxi = sfx.CreateInstance();
                _soundInstances[instanceId] = sfxi;
                sfxi.IsLooped = loop;
                float realVolume = volume * _masterSoundVolume;
                if (realVolume < 0) realVolume = 0;
                if (realVolume > 1) realVolume = 1;
                sfxi.Volume = realVolume;
                if (_muted) {
                    sfxi.Volume = 0.0f;
                }
                sfxi.Play();
                return;
            }

            sfxi = sfx.CreateInstance();
            RemoveStoppedSounds();
            if (_soundInstances.Count >= MAX_SOUND_INSTANCES) {
                return;
            }

            _soundInstances.TryAdd(instanceId, sfxi);

            sfxi.IsLooped = loop;


            float realVolume2 = volume * _masterSoundVolume;
            if (realVolume2 < 0) realVolume2 = 0;
            if (realVolume2 > 1) realVolume2 = 1;

            sfxi.Volume = realVolume2;

            if (_muted) {
                sfxi.Volume = 0.0f;
            }
            sfxi.Play();
        }

        /// <summary>
        /// Copies the keys first so entries can be removed during the scan; null, disposed or
        /// stopped instances are dropped, freeing slots for new sounds.
        /// </summary>
        private void RemoveStoppedSounds() {
            //Remove stopped sounds if needed
            foreach (var key in _soundInstances.Keys.ToArray()) {
                if (_soundInstances.TryGetValue(key, out var value)) {
                    if (value == null || value.IsDisposed || value.State == SoundState.Stopped) {
                        _soundInstances.TryRemove(key, out _);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the entry before stopping, so an unknown id does nothing and the slot is freed
        /// even for a looping sound.
        /// </summary>
        public void StopSound(string instanceId) {
            if (!_soundInstances.TryRemove(instanceId, out var sfxi)) {
                return;
            }

            sfxi.Stop();
        }
        #endregion

        #region Music / Sound Master Volume

        /// <summary>
        /// Keeps the current track's relative level while changing the master: with
        /// MediaPlayer.Volume 0.165 and master 0.33 the track factor is 0.5, so SetMusicVolume(80)
        /// sets master 0.8 and volume 0.4. A zero master uses a factor of 1 because the old factor
        /// cannot be recovered.
        /// </summary>
        public void SetMusicVolume(int volume) {
            var oldVolume = MediaPlayer.Volume;
            float oldMasterVolume;
            if (_masterMusicVolume != 0f) {
                oldMasterVolume = oldVolume / _masterMusicVolume;
            }
            else {
                oldMasterVolume = 1f;
            }

            _masterMusicVolume = 1f * volume / 100f;
            MediaPlayer.Volume = oldMasterVolume * _masterMusicVolume;
        }

        /// <summary>
        /// Converts back to a percentage, truncating and clamping to 0..100.
        /// </summary>
        public int GetMusicVolume() {
            var v = (int)(_masterMusicVolume * 100);
            if (v > 100) v = 100;
            if (v < 0) v = 0;
            return v;
        }

        /// <summary>
        /// Takes a percentage, so 50 becomes 0.5; instances already playing keep their volume until
        /// a later play or volume call.
        /// </summary>
        public void SetSoundVolume(int volume) {
            _masterSoundVolume = 1f * volume / 100f;
        }

        public int GetSoundVolume() {
            var v = (int)(_masterSoundVolume * 100);
            if (v > 100) v = 100;
            if (v < 0) v = 0;
            return v;
        }

        /// <summary>
        /// MediaPlayer mutes at once, while sound effects read _muted only when they start playing,
        /// so instances already playing keep sounding.
        /// </summary>
        public void ToggleMuted() {
            _muted = !_muted;
            MediaPlayer.IsMuted = _muted;
        }

        public void Mute(bool mute) {
            _muted = mute;
            MediaPlayer.IsMuted = _muted;
        }

        public bool IsMuted => _muted;

        #endregion

        #region Internal - For Lib

        /// <summary>
        /// Lazily creates a wrapper for an unknown name using the current ServiceProvider and the
        /// configured data folder, leaving RootFolder for RegisterContentManager to set. Every call
        /// by manager name goes through here, so an unregistered or misspelled name yields a new
        /// empty manager instead of an error.
        /// </summary>
        private ContentManagerWrapper Get(string name) {

            if (!_contentManagers.TryGetValue(name, out var contentManager)) {

                var dataFolder = SysConfig.Main.DataFolder;
                contentManager = new ContentManagerWrapper(ServiceProvider, dataFolder);
                _contentManagers.TryAdd(name, contentManager);
            }

            return contentManager;
        }

        internal float GetFontScale(string fontName) {
            return Get(FontsCM).GetFontScale(fontName);
        }

        internal string GetFontSpace(string fontName) {
            return Get(FontsCM).GetFontSpace(fontName);
        }

        internal ICgFont GetFont(string fontName) {
            return Get(FontsCM).GetFont(fontName);
        }

        /// <summary>
        /// Translates the asset name through GuiButtonsTextures; a name with no entry passes null
        /// to the GuiCM wrapper's GetTexture.
        /// </summary>
        internal Texture2D GetGuiButtonsTexture(string assetName) {
            var r = Get(GuiCM);
            if (!GuiButtonsTextures.TryGetValue(assetName, out var original))
                original = null;

            return r.GetTexture(original);
        }

        internal Texture2D GetGuiTexture(string assetName) {
            var r = Get(GuiCM);

            if (!GuiTexturesTextures.TryGetValue(assetName, out var original))
                original = null;

            return r.GetTexture(original);
        }

        internal Texture2D GetGuiTexturesTexture(string assetName) {
            return GetGuiTexture(assetName);
        }

        #endregion

        #region Textures

        public Texture2D GetTexture(string contentManager, string textureId) {
            return Get(contentManager).GetTexture(textureId);
        }

        public Rectangle GetTextureDetails(string contentManager, string textureId) {
#pragma warning disable CS0618 // Type or member is obsolete
            return Get(contentManager).GetTextureDetails(textureId);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        public void UnloadTexture(string contentManager, string textureId) {
            Get(contentManager).UnloadTexture(textureId);
        }
        #endregion
    }

    /// <summary>
    /// Content manager that reads assets through Accessor.Read on RootDirectory combined with the
    /// asset name, instead of the base class's own stream opening.
    /// </summary>
    class XNBContentManager : ContentManager
    {
        public XNBContentManager(IServiceProvider serviceProvider) : base(serviceProvider) { }

        protected override Stream OpenStream(string assetName) {
            var path = Path.Combine(RootDirectory, assetName);
            return Accessor.Read(path);
        }
    }
}
