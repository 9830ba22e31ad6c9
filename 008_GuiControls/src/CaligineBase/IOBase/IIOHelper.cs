using System.IO;

namespace CaligineBase.IOBase
{
    /// <summary>
    /// Opens, creates, deletes and finds the files and folders resources are read from.
    /// </summary>
    public interface IIOHelper
    {
        Stream OpenResource(string path);
        Stream CreateResource(string path);
        void DeleteResource(string path);
        bool ResourceExists(string path);
        bool FolderExists(string path);
    }
}
