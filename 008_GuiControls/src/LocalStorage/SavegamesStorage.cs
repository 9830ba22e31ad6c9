/*
 * Save-game file access that places every subfolder under the configured saves folder and
 * otherwise delegates to Root. Its files live at
 * LocalApplicationData/LocalFolderForApplication/saves folder/subfolder.
 */
using System.IO;

namespace LocalStorage
{
    public static class SavegamesStorage
    {
        public static MemoryStream LoadDataStream(string filename, string subfolderName)
        {
            return Root.LoadDataStream(filename, GetAsSavegameFolder(subfolderName));
        }

        public static string LoadData(string filename, string subfolderName)
        {
            return Root.LoadData(filename, GetAsSavegameFolder(subfolderName));
        }

        public static void SaveDataStream(string filename, string subfolderName, MemoryStream data)
        {
            Root.SaveDataStream(filename, GetAsSavegameFolder(subfolderName), data);
        }

        public static void SaveData(string filename, string subfolderName, string data)
        {
            Root.SaveData(filename, GetAsSavegameFolder(subfolderName), data);
        }

        public static bool FileExists(string filename, string subfolderName)
        {
            return Root.FileExists(filename, GetAsSavegameFolder(subfolderName));
        }

        public static void FileDelete(string filename, string subfolderName)
        {
            Root.FileDelete(filename, GetAsSavegameFolder(subfolderName));
        }

        public static void FolderDelete(string subfolderName)
        {
            Root.FolderDelete(GetAsSavegameFolder(subfolderName));
        }

        /// <summary>
        /// Prefixes a subfolder with the configured saves folder; for example, slot1 becomes saves
        /// folder/slot1.
        /// </summary>
        private static string GetAsSavegameFolder(string folderName)
        {
            return Path.Combine(SysConfig.FilesNFolders.RomingFolderForSaves, folderName);
        }

        /// <summary>
        /// Creates the saves folder if needed and returns its full path.
        /// </summary>
        public static string GetSavegamesFolderForBrowsing()
        {
            var result = Directory.CreateDirectory(Path.Combine(Root.PathToLocalApplicationData, Root.LocalFolderForApplication, SysConfig.FilesNFolders.RomingFolderForSaves)).FullName;
            return result;
        }

        public static string EnsureWorkingFolder()
        {
            // Path.Combine ignores the empty name, so this is the same folder that
            // GetSavegamesFolderForBrowsing returns.
            var result = Directory.CreateDirectory(Path.Combine(Root.PathToLocalApplicationData, Root.LocalFolderForApplication, GetAsSavegameFolder(""))).FullName;
            return result;
        }
    }
}
