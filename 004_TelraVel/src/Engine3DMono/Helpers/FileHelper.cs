/*
 * Reads files through the stream accessor registered in Readers, returning text, a raw stream, or
 * gzip-compressed UTF-8 text, and checks whether a file exists. Readers.SetStreamAccessor must be
 * called before any of these methods.
 */
using Engine3DMono.StreamReaders;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Engine3DMono.Helpers
{
    public static class FileHelper
    {
        public static string DoReadFile(string filename)
        {
            using (var fileStream = Readers.Accessor.Read(filename))
            {
                using (var reader = new StreamReader(fileStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// The stream is returned open, and the caller owns and must dispose it.
        /// </summary>
        public static Stream DoReadFileStream(string filename)
        {
            var stream = Readers.Accessor.Read(filename);
            return stream;
        }

        public static string DoReadZippedFile(string filename)
        {
            using (Stream compressedStream = Readers.Accessor.Read(filename))
            {
                using (var decompressedStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                {
                    using (var decompressedFileStream = new MemoryStream())
                    {
                        // The whole decompressed content is buffered in memory before it is
                        // decoded as UTF-8.
                        decompressedStream.CopyTo(decompressedFileStream);
                        return Encoding.UTF8.GetString(decompressedFileStream.ToArray());
                    }
                }
            }
        }

        public static bool FileExists(string filename)
        {
            return Readers.Accessor.Exists(filename);
        }
    }
}
