/*
 * Gives the engine one content entry point that owns a single XNBContentManager and passes it to
 * three caches for textures, fonts and audio. Each public method forwards to the matching cache.
 * RootFolder sets the directory that those caches combine with relative file paths. Unload
 * unloads, disposes and drops the content manager, then empties the caches, so the wrapper cannot
 * load through the manager afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using GuiCommons;
using GuiCommons.Exceptions;
using GuiCommons.Types;
using Engine3DMono.StreamReaders;
using Engine3DMono.Types;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended.BitmapFonts;
using SpriteFontPlus;

namespace Engine3DMono.Content
{
   internal class ContentManagerWrapper
   {
      #region fields
      /// <summary>
      /// Not readonly because Unload sets it to null; it is passed to the caches as a method
      /// argument.
      /// </summary>
      private XNBContentManager   _contentManager;
      private readonly CmwFonts             _cmwFonts = new CmwFonts();
      private readonly CmwTextures          _cmwTextures = new CmwTextures();
      private readonly CmwSoundAndMusic     _cmwSoundAndMusic = new CmwSoundAndMusic();
      #endregion

      #region cntor

      /// <summary>
      /// The service provider goes to the content manager, and the root folder is applied at once
      /// through RootFolder.
      /// </summary>
      public ContentManagerWrapper(IServiceProvider ServiceProvider, string rootFolder)
      {
         _contentManager = new XNBContentManager(ServiceProvider);
         RootFolder = rootFolder;
      }
      #endregion

      #region props
      /// <summary>
      /// Reads and writes the content manager's RootDirectory directly, so a change affects all
      /// later loads.
      /// </summary>
      public string RootFolder
      {
         get { return _contentManager.RootDirectory; }
         set { _contentManager.RootDirectory = value; }
      }
      #endregion

      #region Public

      #region Textures
      public void LoadTexture(string file)
      {
         _cmwTextures.LoadTexture(file, _contentManager);
      }

      public void CreateFakeTexture(string file, int width, int height, Byte[] data)
      {
         _cmwTextures.CreateFakeTexture(file, width, height, data);
      }

      public void CreateTextureFromStream(string resourceId, Stream stream)
      {
         _cmwTextures.CreateTextureFromStream(resourceId, stream);
      }

      public void LoadTextureFromBase64Data(string file, string base64Data)
      {
         _cmwTextures.LoadTextureFromBase64Data(file, base64Data);
      }

      public Rectangle GetTextureDetails(string file)
      {
         return _cmwTextures.GetTextureDetails(file);
      }

      /// <summary>
      /// Hands out the Texture2D used for rendering rather than the proxy, or null when the path is
      /// not cached.
      /// </summary>
      internal Texture2D GetTexture(string file)
      {
         return _cmwTextures.GetRenderTexture(file);
      }

      internal void UnloadTexture(string file)
      {
         _cmwTextures.UnloadTexture(file);
      }

      public string[] GetTextureSerializableDate()
      {
         return _cmwTextures.GetTextureSerializableDate();
      }
      #endregion

      #region SoundEffects and music

      public void LoadSound(string file)
      {
         _cmwSoundAndMusic.LoadSound(file, _contentManager);
      }

      public void LoadMusic(string file)
      {
         _cmwSoundAndMusic.LoadMusic(file, _contentManager);
      }

      /// <summary>
      /// Loads the sound on first request, so calling LoadSound beforehand is optional.
      /// </summary>
      internal CgSoundEffect GetSound(string file)
      {
         return _cmwSoundAndMusic.GetSound(file, _contentManager);
      }

      internal Song GetMusic(string file)
      {
         return _cmwSoundAndMusic.GetMusic(file, _contentManager);
      }

      #endregion

      #region fonts

      /// <summary>
      /// Passes the shared content manager along; EFontType decides which loader CmwFonts uses.
      /// </summary>
      public void LoadFont(string fontName, string file, int size, float scale, string space, bool mustSimulateOutline, EFontType fontType, int defaultCharacter)
      {
         _cmwFonts.LoadFont(fontName, file, size, scale, space, mustSimulateOutline, fontType, defaultCharacter, _contentManager);
      }

      public void RegisterRedirect(string fontName, string baseName)
      {
         _cmwFonts.RegisterRedirect(fontName, baseName);
      }

      internal float GetFontScale(string fontName)
      {
         return _cmwFonts.GetFontScale(fontName);
      }

      internal string GetFontSpace(string fontName)
      {
         return _cmwFonts.GetFontSpace(fontName);
      }

      internal ICgFont GetFont(string fontName)
      {
         return _cmwFonts.GetFont(fontName);
      }

      #endregion

      public void Unload()
      {
         // The content manager is unloaded before the caches dispose their own objects; after
         // this, loads that reach the null manager fail.
         _contentManager.Unload();
         _contentManager.Dispose();
         _contentManager = null;
         _cmwFonts.Unload();
         _cmwTextures.Unload();
         _cmwSoundAndMusic.Unload();
      }
      #endregion
   }
}
