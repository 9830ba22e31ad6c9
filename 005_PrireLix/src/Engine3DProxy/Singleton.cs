using System;
using System.IO;
using GuiCommons;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Graphics;

namespace Engine3DProxy
{
    /// <summary>
    /// The engine as the rest of the program sees it: content managers, textures, sounds and fonts.
    /// Each call hands on to the MonoGame side (Engine3DMono).
    /// </summary>
    public class Singleton
    {
        /// <summary>
        /// The names InitContentManagers gives the fonts and GUI managers; FontsCM and GuiCM are
        /// set to these.
        /// </summary>
        private const string FONTS_CM = "fonts";
        private const string GUI_CM = "gui";

        public static Singleton Instance { get; } = new Singleton();

        private Singleton()
        {
        }

        /// <summary>
        /// Every member of this class goes through this one MonoGame-side manager.
        /// </summary>
        private static Engine3DMono.Content.MyContentManager ContentManager => Engine3DMono.Singleton.Instance.ContentManager;

        #region Setup

        public IServiceProvider ServiceProvider
        {
            // Stored on the MonoGame-side manager; this class keeps no copy.
            get => ContentManager.ServiceProvider;
            set => ContentManager.ServiceProvider = value;
        }

        /// <summary>
        /// The sprite batch everything draws with (a MonoGame SpriteBatch).
        /// </summary>
        public object SpriteBatch
        {
            get => Engine3DMono.Singleton.Instance.SpriteBatch;
            // Anything other than a SpriteBatch or null throws InvalidCastException here.
            set => Engine3DMono.Singleton.Instance.SpriteBatch = (SpriteBatch)value;
        }

        /// <summary>
        /// The 1 x 1 white texture that plain colours are drawn with.
        /// </summary>
        public void SetPixelTexture(object pixel)
        {
            // The object is handed on as it is; its type is not checked here.
            ContentManager.SetPixelTexture(pixel);
        }

        /// <summary>
        /// Sets up the content managers the fonts and the GUI sheets are loaded into, both rooted at the data folder.
        /// </summary>
        public void InitContentManagers()
        {
            // Both managers use SysConfig.Main.DataFolder as their root and differ only by name.
            ContentManager.FontsCM = FONTS_CM;
            ContentManager.GuiCM = GUI_CM;
            ContentManager.RegisterContentManager(FONTS_CM, SysConfig.Main.DataFolder);
            ContentManager.RegisterContentManager(GUI_CM, SysConfig.Main.DataFolder);
        }

        public bool IsReady => ContentManager.IsReady;

        public void ReloadTextures()
        {
            ContentManager.ReloadTextures();
        }

        public void UnloadAll()
        {
            ContentManager.UnloadAll();
        }

        public void RegisterContentManager(string managerName, string rootFolder)
        {
            ContentManager.RegisterContentManager(managerName, rootFolder);
        }

        public void UnregisterContentManager(string managerName)
        {
            ContentManager.UnregisterContentManager(managerName);
        }

        #endregion

        #region Skin sheets

        /// <summary>
        /// Registers the sheet of GUI textures and colours named assetName (its parts are in TextureRectangles) and loads it.
        /// </summary>
        public void SetTexturesSheet(string assetName, string resourceFile)
        {
            // Drawing looks the sheet up by assetName through GetGuiTexturesTexture. GuiCM is only
            // set in InitContentManagers here, so call that first.
            ContentManager.GuiTexturesTextures[assetName] = resourceFile;
            ContentManager.LoadTexture(ContentManager.GuiCM, resourceFile);
        }

        /// <summary>
        /// Registers the sheet of colour sets named assetName (its parts are in ButtonRectangles) and loads it.
        /// </summary>
        public void SetColorsetSheet(string assetName, string resourceFile)
        {
            // Button frames and faces find this sheet by assetName through GetGuiButtonsTexture.
            // Like SetTexturesSheet, this loads into GuiCM, so InitContentManagers must come
            // first.
            ContentManager.GuiButtonsTextures[assetName] = resourceFile;
            ContentManager.LoadTexture(ContentManager.GuiCM, resourceFile);
        }

        #endregion

        #region Textures

        public void LoadTexture(string managerName, string resourceId)
        {
            ContentManager.LoadTexture(managerName, resourceId);
        }

        public void CreateTextureFromStream(string managerName, string resourceId, Stream stream)
        {
            ContentManager.CreateTextureFromStream(managerName, resourceId, stream);
        }

        public void LoadTextureFromBase64Data(string managerName, string resourceId, string base64Data)
        {
            ContentManager.LoadTextureFromBase64Data(managerName, resourceId, base64Data);
        }

        /// <summary>
        /// The size of a loaded texture, as a rectangle at 0, 0.
        /// </summary>
        public Rectangle GetTextureDetails(string managerName, string resourceId)
        {
            return ContentManager.GetTextureDetails(managerName, resourceId);
        }

        public void UnloadTexture(string managerName, string resourceId)
        {
            ContentManager.UnloadTexture(managerName, resourceId);
        }

        #endregion

        #region Sounds and music

        public void LoadSound(string managerName, string resourceId)
        {
            ContentManager.LoadSound(managerName, resourceId);
        }

        public void LoadMusic(string managerName, string resourceId)
        {
            ContentManager.LoadMusic(managerName, resourceId);
        }

        public void PlaySound(string managerName, string resourceId, float volume)
        {
            ContentManager.PlaySound(managerName, resourceId, volume);
        }

        public void PlaySound(string managerName, string resourceId, float volume, bool loop, string instanceId)
        {
            // instanceId names this playing copy, so StopSound can end it later.
            ContentManager.PlaySound(managerName, resourceId, volume, loop, instanceId);
        }

        public void StopSound(string instanceId)
        {
            ContentManager.StopSound(instanceId);
        }

        public void AdvSound_Play(string channel, string managerName, string resourceId, float volume, bool loop)
        {
            // The AdvSound_ calls address a sound by channel name rather than by resource.
            ContentManager.AdvSound_Play(channel, managerName, resourceId, volume, loop);
        }

        public bool AdvSound_TryPause(string channel, bool pause)
        {
            return ContentManager.AdvSound_TryPause(channel, pause);
        }

        public bool AdvSound_TryMute(string channel, bool muted, float normalVolume)
        {
            return ContentManager.AdvSound_TryMute(channel, muted, normalVolume);
        }

        public bool AdvSound_TrySetVolume(string channel, float volume)
        {
            return ContentManager.AdvSound_TrySetVolume(channel, volume);
        }

        public bool AdvSound_IsEnded(string channel)
        {
            return ContentManager.AdvSound_IsEnded(channel);
        }

        public bool AdvSound_TryForceStop(string channel)
        {
            return ContentManager.AdvSound_TryForceStop(channel);
        }

        public bool AdvSound_Dispose(string channel)
        {
            return ContentManager.AdvSound_Dispose(channel);
        }

        /// <summary>
        /// The master sound volume, 0 to 100.
        /// </summary>
        public int GetSoundVolume()
        {
            return ContentManager.GetSoundVolume();
        }

        public void SetSoundVolume(int volume)
        {
            // Takes the same 0 to 100 scale as GetSoundVolume, not MonoGame's 0 to 1.
            ContentManager.SetSoundVolume(volume);
        }

        /// <summary>
        /// The master music volume, 0 to 100.
        /// </summary>
        public int GetMusicVolume()
        {
            return ContentManager.GetMusicVolume();
        }

        public bool IsMuted => ContentManager.IsMuted;

        public void ToggleMuted()
        {
            ContentManager.ToggleMuted();
        }

        #endregion

        #region Fonts

        /// <summary>
        /// Registers an image font: a bitmap font (BMFont) read through the fonts content manager.
        /// </summary>
        public void SetFont(string fontName, string fontFile, int size, float scale, string space, bool mustSimulateOutline)
        {
            // Defaults to a bitmap font.
            SetFont(fontName, fontFile, size, scale, space, mustSimulateOutline, EFontType.Bitmap);
        }

        /// <summary>
        /// Registers a font of the given kind; a dynamic (TrueType) font draws a space for a character it lacks.
        /// </summary>
        public void SetFont(string fontName, string fontFile, int size, float scale, string space, bool mustSimulateOutline, EFontType fontType)
        {
            // The space character converts to the int 32 for defaultCharacter.
            SetFont(fontName, fontFile, size, scale, space, mustSimulateOutline, fontType, ' ');
        }

        /// <summary>
        /// defaultCharacter is a character code, for example 32 for a space.
        /// </summary>
        public void SetFont(string fontName, string fontFile, int size, float scale, string space, bool mustSimulateOutline, EFontType fontType, int defaultCharacter)
        {
            ContentManager.LoadFont(fontName, fontFile, size, scale, space, mustSimulateOutline, fontType, defaultCharacter);
        }

        /// <summary>
        /// Makes fontName draw with the font registered as baseName.
        /// </summary>
        public void RegisterRedirect(string fontName, string baseName)
        {
            ContentManager.RegisterRedirect(fontName, baseName);
        }

        #endregion
    }
}
