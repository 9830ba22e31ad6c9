/*
 * Wraps another IStreamAccessor with an index of archive entries. SetStreamAccessor registers
 * OnAlvavioHeaderRead as AlvavioReader's static callback, so every header the reader parses adds
 * its TOC entries to _mapping. Exists, ExistsAsXNB and Read route the name and look it up in the
 * index first; on a hit they serve the entry as a slice of a buffer recalled from GameData's
 * DiskCache, and otherwise they forward to the wrapped accessor. SetStreamAccessor must run before
 * the other calls, because Accessor starts null.
 */
using System.IO;

namespace SmartStreamAccessor
{
    public class SmartStreamAccessor : IOBase.IStreamAccessor
    {
        public IOBase.IStreamAccessor Accessor { get; private set; }

        public void SetStreamAccessor(IOBase.IStreamAccessor accessor)
        {
            Accessor = accessor;
            // The callback is one static delegate, so this replaces any earlier one, and the
            // accessor set last is the one that receives header reads.
            AlvavioReader.AlvavioReader.OnAlvavioHeaderRead = OnAlvavioHeaderRead;
        }

        public bool Exists(string assetName)
        {
            var name = assetName.Replace('/', '\\');
            name = AlvavioReader.StreamAccessor.GetFullPath(name);
            if (_mapping.TryGetValue(name, out var mapping))
            {
                return mapping.Exists;
            }

            return Accessor.Exists(name);
        }

        public bool ExistsAsXNB(string assetName, out string addedExtension)
        {
            var name = assetName.Replace('/', '\\');
            name = AlvavioReader.StreamAccessor.GetFullPath(name);
            // The resolved path is normalized the same way index keys are in OnAlvavioHeaderRead,
            // so both sides compare equal; the routed name is kept in assetName2 for the fallback.
            var schema = AlvavioReader.AlvavioReader.GetSchema(name, out var path);
            var assetName2 = name;
            name = Path.GetFullPath(path);
            if (name.StartsWith("/") || name.StartsWith("\\"))
            {
                name = name.Substring(1);
            }

            name = name.Replace('/', '\\');

            addedExtension = "";
            var extensions = AlvavioReader.AlvavioReader.SEARCH_EXTENSIONS_ALL;
            for (var i = 0; i < extensions.Length; i++)
            {
                var key = name + extensions[i];
                if (_mapping.TryGetValue(key, out var mapping))
                {
                    addedExtension = extensions[i];
                    // The first suffix found decides, so an indexed entry with another suffix
                    // answers false without asking the wrapped accessor; this comparison is
                    // ordinal, unlike the case-insensitive IsXNB.
                    return extensions[i] == AlvavioReader.AlvavioReader.XNB_EXTENSION;
                }
            }

            return Accessor.ExistsAsXNB(assetName2, out addedExtension);
        }

        public Stream Read(string assetName)
        {
            var name = assetName.Replace('/', '\\');
            name = AlvavioReader.StreamAccessor.GetFullPath(name);
            name = name.Replace('/', '\\');
            // On a hit this returns a read-only MemoryStream over the recalled stream's own buffer
            // without copying it; the TOC offset and length index that buffer, and the cast throws
            // if the recalled stream is not a MemoryStream.
            if (_mapping.TryGetValue(name, out var mapping))
            {
                var diskCacheFileDataStreamsKey = mapping.DiskCacheFileDataStreamsKey;
                GameData.Singleton.Instance.GameData.DiskCache.RecallFileDataStreams(
                    diskCacheFileDataStreamsKey, out var stream);
                var inFileLen = mapping.InFileDataStreamsLength;
                var inFilePos = mapping.StartPosInFileDataStreams;
                return new MemoryStream(((MemoryStream) stream).GetBuffer(), inFilePos, inFileLen, false,
                    true);
            }

            // Where backslash is not a path separator, GetExtension can return a dot segment from
            // a folder, such as ".v\file"; a backslash after its first character marks that case,
            // and the name then counts as having no extension.
            var extension = Path.GetExtension(name);
            var lastSlashPos = extension?.LastIndexOf("\\");
            if (lastSlashPos.HasValue)
            {
                if (lastSlashPos.GetValueOrDefault() > 0)
                {
                    extension = "";
                }
            }

            // A name without an extension tries each suffix, the exact name first.
            if (string.IsNullOrEmpty(extension))
            {
                var extensions = AlvavioReader.AlvavioReader.SEARCH_EXTENSIONS_ALL;
                for (var i = 0; i < extensions.Length; i++)
                {
                    var key = name + extensions[i];
                    if (_mapping.TryGetValue(key, out mapping))
                    {
                        var diskCacheFileDataStreamsKeyIs = mapping.DiskCacheFileDataStreamsKey;
                        GameData.Singleton.Instance.GameData.DiskCache.RecallFileDataStreams(
                            diskCacheFileDataStreamsKeyIs, out var streamIs);
                        var inFileLenIs = mapping.InFileDataStreamsLength;
                        var inFilePosIs = mapping.StartPosInFileDataStreams;
                        return new MemoryStream(((MemoryStream) streamIs).GetBuffer(), inFilePosIs, inFileLenIs,
                            false,
                            true);
                    }
                }
            }

            // Unmatched names are forwarded with backslashes already swapped in.
            var accessor = Accessor;
            return accessor.Read(name);
        }

        /// <summary>
        /// Indexes every TOC entry of a header that was just read. Each key is the archive name
        /// joined with the entry name, made full by Path.GetFullPath, with backslashes and no
        /// leading separator; the archive name is also stored as the DiskCache key that Read uses.
        /// The first entry already in the index ends the whole method, so the rest of that header
        /// is not visited, and a header read again adds nothing.
        /// </summary>
        public void OnAlvavioHeaderRead(AlvavioBase.AlvavioHeader alvavioHeader, string alvavioFullName)
        {
            // The chain walks report archive names with a trailing slash, and removing it keeps
            // the keys and the DiskCache key the same.
            if (alvavioFullName.EndsWith("/"))
                alvavioFullName = alvavioFullName.Substring(0, alvavioFullName.Length - 1);

            for (var i = 0; i < alvavioHeader.TOC.Count; i++)
            {
                var vItem = alvavioHeader.TOC[i];
                var resultingName = Path.GetFullPath(Path.Combine(alvavioFullName, vItem.FileName)).Replace('/', '\\');
                if (resultingName.StartsWith("/") || resultingName.StartsWith("\\"))
                {
                    resultingName = resultingName.Substring(1);
                }

                if (_mapping.TryGetValue(resultingName, out var _))
                {
                    return;
                }

                // Offset and length are narrowed to int, the type of MemoryStream's buffer
                // constructor; StartPos is absolute within the outer archive.
                var item = new Structure.StreamMapping
                {
                    DiskCacheFileDataStreamsKey = alvavioFullName,
                    Exists = true,
                    InFileDataStreamsLength = (int) vItem.Length,
                    FileExtension = Path.GetExtension(vItem.FileName),
                    StartPosInFileDataStreams = (int) vItem.StartPos
                };
                item.IsXNB = string.Equals(item.FileExtension, AlvavioReader.AlvavioReader.XNB_EXTENSION, System.StringComparison.InvariantCultureIgnoreCase);
                _mapping.Add(resultingName, item);
            }
        }

        /// <summary>
        /// Index from normalized full entry path to its location, filled only by
        /// OnAlvavioHeaderRead.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, Structure.StreamMapping> _mapping =
            new System.Collections.Generic.Dictionary<string, Structure.StreamMapping>();
    }
}
