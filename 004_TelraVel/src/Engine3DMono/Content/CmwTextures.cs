/*
 * Caches textures as CgTextureProxy objects keyed by backslash-normalised path. It builds them
 * from XNB assets through the content manager, raw or WebP files, caller streams, base64 strings
 * or raw pixel data. Each creator removes any previous entry before TryAdd so the new texture
 * takes its place. Lookups return the proxy or its render texture, or null for unknown or null
 * names.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using GuiCommons.Exceptions;
using GuiCommons.Types;
using Engine3DMono.Types;
using Engine3DMono.StreamReaders;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Engine3DMono.Content
{
   internal class CmwTextures
   {
      private readonly ConcurrentDictionary<string, CgTextureProxy> _textures = new ConcurrentDictionary<string, CgTextureProxy>();

      /// <summary>
      /// Returns a snapshot of the normalised keys, so later loads do not change the array.
      /// </summary>
      public string[] GetTextureSerializableDate()
      {
         return _textures.Keys.ToArray();
      }

      public void LoadTexture(string file, XNBContentManager contentManager)
      {
         // GetTexture normalises the path itself, so an existing texture is found whichever
         // separator the caller used.
         if (GetTexture(file) != null) return;

         file = file.Replace('/', '\\');
         CgTextureProxy texture;
         string rootDir = Path.Combine(contentManager.RootDirectory, file);
         string xnbExtension;
         // As for sounds, the extension from ExistsAsXNB is appended in both branches, picking
         // either the XNB asset or the raw file; WebP data is decoded before the proxy is built.
         if (Readers.Accessor.ExistsAsXNB(rootDir, out xnbExtension))
         {
            texture = new CgTextureProxy(contentManager.Load<Texture2D>(file + xnbExtension));
         }
         else
         {
            string resourceName = rootDir + xnbExtension;
            String ext = Path.GetExtension(resourceName).ToLowerInvariant();
            if (ext == ".webp")
            {
               texture = CgTextureProxy.FromStream(Readers.GDevice, Readers.DecodePlatformSpecific(Readers.Accessor.Read(resourceName), ext), ETextureType.StaticWebP, Path.GetFileName(file));
            }
            else
            {
               texture = CgTextureProxy.FromStream(Readers.GDevice, Readers.Accessor.Read(resourceName), ETextureType.StaticTexture2D, Path.GetFileName(file));
            }
         }

         if (_textures.ContainsKey(file))
         {
            CgTextureProxy oldTexture;
            _textures.TryRemove(file, out oldTexture);
         }

         _textures.TryAdd(file, texture);
      }

      public void CreateTextureFromStream(string resourceId, System.IO.Stream stream)
      {
         resourceId = resourceId.Replace('/', '\\');
         // An existing texture under this id is unloaded, and therefore disposed, before the
         // replacement is created.
         if (GetTexture(resourceId) != null)
         {
            UnloadTexture(resourceId);
         }

         CgTextureProxy texture = CgTextureProxy.FromStream(Readers.GDevice, stream, ETextureType.StaticTexture2D, Path.GetFileName(resourceId));
         if (_textures.ContainsKey(resourceId))
         {
            CgTextureProxy oldTexture;
            _textures.TryRemove(resourceId, out oldTexture);
         }

         _textures.TryAdd(resourceId, texture);
      }

      public void CreateFakeTexture(string file, int width, int height, Byte[] data)
      {
         file = file.Replace('/', '\\');
         if (GetTexture(file) != null)
         {
            UnloadTexture(file);
         }

         Texture2D tex2D = new Texture2D(Readers.GDevice, width, height);
         // An empty array leaves the new texture's contents unset. Otherwise SetData needs one
         // byte per channel of the default Color format, four per pixel, so a 2×2 texture takes 16
         // bytes. A null array throws at the Length check.
         if (data.Length > 0)
         {
            tex2D.SetData(data);
         }
         CgTextureProxy texture = new CgTextureProxy(tex2D)
         {
            TextureType = ETextureType.StaticTexture2D
         };
         if (_textures.ContainsKey(file))
         {
            CgTextureProxy oldTexture;
            _textures.TryRemove(file, out oldTexture);
         }

         _textures.TryAdd(file, texture);
      }

      public void LoadTextureFromBase64Data(string file, string base64Data)
      {
         if (file == null) return;
         file = file.Replace('/', '\\');
         file = file.Replace('/', '\\');
         CgTextureProxy texture;
         // Invalid base64 throws a FormatException before the cache is touched.
         Byte[] imageData = System.Convert.FromBase64String(base64Data);
         using (MemoryStream stream = new MemoryStream())
         {
            stream.Position = 0;
            stream.Write(imageData, 0, imageData.Length);
            stream.Flush();
            // The stream is rewound after writing so FromStream reads the image from its first
            // byte.
            stream.Position = 0;
            texture = CgTextureProxy.FromStream(Readers.GDevice, stream, ETextureType.StaticTexture2D, Path.GetFileName(file));
         }

         if (_textures.ContainsKey(file))
         {
            CgTextureProxy oldTexture;
            _textures.TryRemove(file, out oldTexture);
         }

         _textures.TryAdd(file, texture);
      }

      public Rectangle GetTextureDetails(string file)
      {
         CgTextureProxy texture = GetTexture(file);
         if (texture == null)
         {
            // A path with no cached texture throws NotImplementedException.
            throw new NotImplementedException();
         }
         return texture.GetTextureDetails();
      }

      internal CgTextureProxy GetTexture(string file)
      {
         if (file == null) return null;
         file = file.Replace('/', '\\');
         return _textures.TryGetValue(file, out var returnValue) ? returnValue : null;
      }

      internal Texture2D GetRenderTexture(string file)
      {
         if (file == null) return null;
         file = file.Replace('/', '\\');
         // Returns the proxy's render texture, which is what ContentManagerWrapper.GetTexture
         // hands out.
         return _textures.TryGetValue(file, out var returnValue) ? returnValue.GetRenderTexture() : null;
      }

      internal void Unload()
      {
         foreach(CgTextureProxy texture in _textures.Values)
         {
            texture.Dispose();
         }
         _textures.Clear();
      }

      internal void UnloadTexture(string file)
      {
         if (file == null) return;
         file = file.Replace('/', '\\');
         // Unknown paths are ignored; a found texture is removed from the cache and then disposed.
         if (!_textures.ContainsKey(file)) return;
         _textures.TryRemove(file, out var lokalRef);
         lokalRef.Dispose();
      }
   }
}
