/*
 * Caches sound effects and songs by backslash-normalised file path, loading each through an
 * XNBContentManager on first request. Sounds come from an XNB asset when one exists and otherwise
 * from a raw stream, with OGG and MP3 decoded first; songs must exist as XNB. The Get methods load
 * on a miss, so callers can skip the Load calls. Unload disposes everything cached.
 */
using System.Collections.Concurrent;
using System.IO;
using GuiCommons.Exceptions;
using Engine3DMono.Types;
using Engine3DMono.StreamReaders;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Engine3DMono.Content
{
   internal class CmwSoundAndMusic
   {
      private readonly ConcurrentDictionary<string, CgSoundEffect> _sounds = new ConcurrentDictionary<string, CgSoundEffect>();
      private readonly ConcurrentDictionary<string, Song> _musics = new ConcurrentDictionary<string, Song>();

      #region Public

      public void LoadSound(string file, XNBContentManager contentManager)
      {
         file = file.Replace('/', '\\');
         // A path already cached is not reloaded, so a second call does nothing.
         if (_sounds.ContainsKey(file)) return;
         CgSoundEffect sound;
         string rootDir = Path.Combine(contentManager.RootDirectory, file);
         string xnbExtension;
         // The extension reported here is appended to the path in both branches, choosing either
         // the XNB asset or the raw resource file.
         if (Readers.Accessor.ExistsAsXNB(rootDir, out xnbExtension))
         {
            sound = new CgSoundEffect(contentManager.Load<SoundEffect>(file + xnbExtension));
         }
         else
         {
            string resourceName = rootDir + xnbExtension;
            string ext = Path.GetExtension(resourceName).ToLowerInvariant();
            if (ext == ".ogg" || ext == ".mp3")
            {
               // OGG and MP3 are decoded first, and the result is rewound so CgSoundEffect reads
               // it from its start.
               var stream = Readers.DecodePlatformSpecific(Readers.Accessor.Read(resourceName), ext);
               stream.Position = 0;
               sound= CgSoundEffect.FromStream(stream, ESoundType.MonogameSound, Path.GetFileName(file));
            }
            else
            {
               sound= CgSoundEffect.FromStream(Readers.Accessor.Read(resourceName), ESoundType.MonogameSound, Path.GetFileName(file));
            }
         }

         // Another thread may have added the key since the check at the top; removing it first
         // lets this sound win the TryAdd.
         if (_sounds.ContainsKey(file))
         {
            CgSoundEffect lokalRef;
            _sounds.TryRemove(file, out lokalRef);
         }

         _sounds.TryAdd(file, sound);
      }

      public void LoadMusic(string file, XNBContentManager contentManager)
      {
         file = file.Replace('/', '\\');
         if (_musics.ContainsKey(file)) return;
         Song song;
         string rootDir = Path.Combine(contentManager.RootDirectory, file);
         string xnbExtension;
         if (Readers.Accessor.ExistsAsXNB(rootDir, out xnbExtension))
         {
            song = contentManager.Load<Song>(file + xnbExtension);
         }
         else
         {
            // Music that is not XNB is rejected with an exception rather than read from a stream.
            throw new UnexpectedConditionException("Currently music can only be loaded as XNB!");
         }

         if (_musics.ContainsKey(file))
         {
            Song lokalRef;
            _musics.TryRemove(file, out lokalRef);
         }

         _musics.TryAdd(file, song);
      }

      internal CgSoundEffect GetSound(string file, XNBContentManager contentManager)
      {
         file = file.Replace('/', '\\');
         // A miss triggers LoadSound first, so the indexer below finds the entry once loading
         // succeeds.
         if (!_sounds.ContainsKey(file)) LoadSound(file, contentManager);

         return _sounds[file];
      }

      internal Song GetMusic(string file, XNBContentManager contentManager)
      {
         file = file.Replace('/', '\\');
         if (!_musics.ContainsKey(file)) LoadMusic(file, contentManager);

         return _musics[file];
      }
      #endregion

      internal void Unload()
      {
         // Each cached item is disposed before the dictionaries are cleared.
         foreach (CgSoundEffect sound in _sounds.Values)
         {
            sound.Dispose();
         }
         _sounds.Clear();
         foreach (Song song in _musics.Values)
         {
            song.Dispose();
         }
         _musics.Clear();
      }
   }
}
