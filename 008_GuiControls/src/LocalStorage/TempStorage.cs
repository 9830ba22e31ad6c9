/*
 * Temporary-file access that prefixes every subfolder with the configured temp data folder and
 * delegates to Root. As in Root, checking whether a file exists creates its folder.
 */
using System.IO;

namespace LocalStorage
{
    public static class TempStorage
    {
        public static bool FileExists(string filename, string subfolderName)
        {
            return Root.FileExists(filename, GetAsTempFolder(subfolderName));
        }

        public static bool FolderExists(string subfolderName)
        {
            return Root.FolderExists(GetAsTempFolder(subfolderName));
        }

        public static Stream OpenAsReadOnlyStream(string filename, string subfolderName)
        {
            return Root.OpenAsReadOnlyStream(filename, GetAsTempFolder(subfolderName));
        }

        public static Stream CreateAsWritableStream(string filename, string subfolderName)
        {
            return Root.CreateAsWritableStream(filename, GetAsTempFolder(subfolderName));
        }

        public static void FileDelete(string filename, string subfolderName)
        {
            Root.FileDelete(filename, GetAsTempFolder(subfolderName));
        }

        /// <summary>
        /// For example, subfolder x maps to temp folder/x, and an empty name maps to the temp
        /// folder itself.
        /// </summary>
        private static string GetAsTempFolder(string folderName)
        {
            return Path.Combine(SysConfig.FilesNFolders.RomingFolderForTempData, folderName);
        }
    }
}
