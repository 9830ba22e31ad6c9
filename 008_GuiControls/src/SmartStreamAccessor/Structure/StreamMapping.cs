/*
 * Location of one archive entry inside a DiskCache buffer, plus its extension and flags, as
 * indexed by SmartStreamAccessor.
 */
namespace SmartStreamAccessor.Structure
{
    public class StreamMapping
    {
        public string DiskCacheFileDataStreamsKey { get; set; }

        public int StartPosInFileDataStreams { get; set; }

        public int InFileDataStreamsLength { get; set; }

        public bool IsXNB { get; set; }

        public string FileExtension { get; set; }

        public bool Exists { get; set; } = true;
    }
}
