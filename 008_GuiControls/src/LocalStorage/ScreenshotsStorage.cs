/*
 * Locates and creates screenshot files in the configured screenshots folder under the
 * application's local data folder. Files are numbered so existing ones are not overwritten, and
 * open streams are handed to the caller.
 */
using System;
using System.IO;

namespace LocalStorage
{
    public static class ScreenshotsStorage
    {
        /// <summary>
        /// Splits filenameBase at its first slash into a folder under the screenshots folder and a
        /// composite format name. It then counts up from count until formatting the name with that
        /// number gives a file that does not exist. Example: img{0}.png in folder shots, with count
        /// 3 and img3.png present, returns 4. A slash at position 0 is not treated as a separator.
        /// </summary>
        public static int GetAvailableScreenshotsSlot(string filenameBase, int count)
        {
            filenameBase = filenameBase.Replace("\\", "/");
            var index = filenameBase.IndexOf("/");
            string folder, name;
            if (index > 0)
            {
                folder = filenameBase.Substring(0, index);
                name = filenameBase.Substring(index + 1);
            }
            else
            {
                folder = "";
                name = filenameBase;
            }

            folder = GetAsScreenshotFolder(folder);
            Root.EnsureFolder(folder);
            var result = count;
            bool found = false;
            while (!found)
            {
                if (!Root.FileExists(string.Format(name, result), folder))
                    found = true;
                else
                    result++;
            }
            return result;
        }

        /// <summary>
        /// Any existing file with that name is deleted first. fullName receives the created path,
        /// and the caller must dispose the stream.
        /// </summary>
        public static Stream GetAsOpenStream(string filename, out string fullName)
        {
            var dirPath = Path.Combine(Root.PathToLocalApplicationData,
                Root.LocalFolderForApplication, SysConfig.FilesNFolders.RomingFolderForScreenshots);
            var dirPath2 = Directory.CreateDirectory(dirPath).FullName;
            fullName = Path.Combine(dirPath2, filename);
            if (File.Exists(fullName))
                File.Delete(fullName);
            return File.Create(fullName);
        }

        public static string GetScreenshotsFolderForBrowsing()
        {
            var result = Directory.CreateDirectory(Path.Combine(Root.PathToLocalApplicationData,
                Root.LocalFolderForApplication, SysConfig.FilesNFolders.RomingFolderForScreenshots)).FullName;
            return result;
        }

        private static string GetAsScreenshotFolder(string folderName)
        {
            return Path.Combine(SysConfig.FilesNFolders.RomingFolderForScreenshots, folderName);
        }
    }
}
