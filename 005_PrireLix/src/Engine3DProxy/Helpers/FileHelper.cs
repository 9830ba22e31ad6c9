/*
 * Forwards file access to Engine3DMono.Helpers.FileHelper: reading a whole file as text or as a
 * Stream, reading a zipped file as text, and checking whether a file exists.
 */
using System.IO;

namespace Engine3DProxy.Helpers
{
    public class FileHelper
    {
        public static string DoReadFile(string filename)
        {
            return Engine3DMono.Helpers.FileHelper.DoReadFile(filename);
        }

        public static Stream DoReadFileStream(string filename)
        {
            return Engine3DMono.Helpers.FileHelper.DoReadFileStream(filename);
        }

        public static string DoReadZippedFile(string filename)
        {
            return Engine3DMono.Helpers.FileHelper.DoReadZippedFile(filename);
        }

        public static bool FileExists(string filename)
        {
            return Engine3DMono.Helpers.FileHelper.FileExists(filename);
        }
    }
}
