/*
 * Maps resource operations straight onto file system calls after turning every backslash in a path
 * into a forward slash. Opening shares read access and throws on a missing file, creating makes
 * the file or truncates an existing one, and the existence checks tell files apart from folders.
 */
using System.IO;

namespace CaligineBase.IOBase
{
    /// <summary>
    /// Resources as files of the file system. Paths may use '\' or '/' as separators on any system.
    /// </summary>
    public class FileSystemIOHelper : IIOHelper
    {
        public Stream OpenResource(string path)
        {
            return new FileStream(ToFileSystemPath(path), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public Stream CreateResource(string path)
        {
            return new FileStream(ToFileSystemPath(path), FileMode.Create, FileAccess.ReadWrite);
        }

        public void DeleteResource(string path)
        {
            File.Delete(ToFileSystemPath(path));
        }

        public bool ResourceExists(string path)
        {
            return File.Exists(ToFileSystemPath(path));
        }

        public bool FolderExists(string path)
        {
            return Directory.Exists(ToFileSystemPath(path));
        }

        private static string ToFileSystemPath(string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
