/*
 * Maps the game's storage operations onto the local storage helpers for the root folder, savegames
 * and screenshots. Writes and deletes turn IO and access-denied exceptions into a false result,
 * while any other exception still reaches the caller. Loading reports a missing file through its
 * return value, with an empty string or a null stream as the out value.
 */
using System;
using System.IO;
using GameData;
using LocalStorage;

namespace GameDataOps
{
    /// <summary>
    /// The game's files in local storage: savegames go to the savegames folder, under a subfolder.
    /// Writing and deleting return false when the file system refuses.
    /// </summary>
    public class SaveAndLoad2 : IGameDataOps2
    {
        public string GetLocalStorageFolder()
        {
            // An empty name asks for the storage root itself.
            return Root.EnsureFolder("");
        }

        public string GetSavegamesFolder()
        {
            return SavegamesStorage.GetSavegamesFolderForBrowsing();
        }

        public string GetScreenshotsFolder()
        {
            return ScreenshotsStorage.GetScreenshotsFolderForBrowsing();
        }

        public bool Save(string filename, string subfolder, string data)
        {
            // Only IOException and UnauthorizedAccessException are caught; anything else thrown by
            // the storage call propagates.
            try
            {
                SavegamesStorage.SaveData(filename, subfolder, data);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public bool SaveStream(string filename, string subfolder, MemoryStream stream)
        {
            try
            {
                SavegamesStorage.SaveDataStream(filename, subfolder, stream);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public bool Load(string filename, string subfolder, out string data)
        {
            // Existence is checked first, so a missing file gives false and an empty string
            // without calling LoadData.
            if (!SavegamesStorage.FileExists(filename, subfolder))
            {
                data = string.Empty;
                return false;
            }

            data = SavegamesStorage.LoadData(filename, subfolder);
            return true;
        }

        public bool LoadStream(string filename, string subfolder, out MemoryStream stream)
        {
            // Success is judged only by a non-null stream; no existence check is made here, unlike
            // Load.
            stream = SavegamesStorage.LoadDataStream(filename, subfolder);
            return stream != null;
        }

        public bool Exists(string filename, string subfolder)
        {
            return SavegamesStorage.FileExists(filename, subfolder);
        }

        public bool Delete(string filename, string subfolder)
        {
            try
            {
                SavegamesStorage.FileDelete(filename, subfolder);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes a whole savegame subfolder; file system refusals come back as false, as in
        /// Delete.
        /// </summary>
        public bool DeleteSubfolder(string subfolder)
        {
            try
            {
                SavegamesStorage.FolderDelete(subfolder);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
