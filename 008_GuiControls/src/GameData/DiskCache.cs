using System.Collections.Generic;
using System.IO;

namespace GameData
{
    /// <summary>
    /// Keeps .alvavio archive files in memory. The key is the archive whose header was read (an outermost
    /// archive, or one nested in it); the table of contents' positions are offsets in the outermost archive
    /// file, so the whole outermost file is what is kept.
    /// </summary>
    public class DiskCache
    {
        private const string ALVAVIO_EXTENSION = ".alvavio";

        private readonly object _lock = new object();
        private readonly Dictionary<string, MemoryStream> _byKey = new Dictionary<string, MemoryStream>();
        private readonly Dictionary<string, MemoryStream> _byArchiveFile = new Dictionary<string, MemoryStream>();

        /// <summary>
        /// The whole outermost archive file holding the archive named by the key; read from disk on the first recall.
        /// </summary>
        public void RecallFileDataStreams(string key, out Stream stream)
        {
            lock (_lock)
            {
                if (!_byKey.TryGetValue(key, out MemoryStream data))
                {
                    string archiveFile = GetOutermostArchiveFile(key);

                    if (!_byArchiveFile.TryGetValue(archiveFile, out data))
                    {
                        data = new MemoryStream();

                        using (Stream file = AlvavioReader.AlvavioReader.ReadFile(archiveFile))
                        {
                            file.CopyTo(data);
                        }

                        _byArchiveFile.Add(archiveFile, data);
                    }

                    _byKey.Add(key, data);
                }

                stream = data;
            }
        }

        /// <summary>
        /// The path up to the first .alvavio that is a file (a folder named x.alvavio is read as a folder).
        /// </summary>
        private static string GetOutermostArchiveFile(string key)
        {
            string[] parts = key.Replace('\\', '/').Split('/');
            string path = string.Empty;

            for (int i = 0; i < parts.Length; i++)
            {
                path = i == 0 ? parts[i] : path + "/" + parts[i];

                if (parts[i].EndsWith(ALVAVIO_EXTENSION) && !AlvavioReader.AlvavioReader.AdvFolderExists(path))
                {
                    return path;
                }
            }

            return key;
        }
    }
}
