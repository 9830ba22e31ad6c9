using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CaligineBase.IOBase;
using GuiCommons;
using GuiCommons.Exceptions;
using AlvavioBase;

namespace AlvavioReader
{
    public static class AlvavioReader
    {
        #region Declarations
        #region Constant
        /// <summary>
        /// Path segments ending in this mark archives; the test is a case-sensitive EndsWith.
        /// </summary>
        private const string ALVAVIO_EXTENSION = ".alvavio";
        public const string XNB_EXTENSION = ".xnb"; 
        private const char MY_PATH_SEPARATOR = '/';

        /// <summary>
        /// Credentials that ContainsExact and ContainsAny pass to ReadHeader, so their name lookups
        /// go through the access-code check with these values.
        /// </summary>
        private const string HARDCODED_SERIAL = "";
        private const string HARDCODED_PASS = "";
        private const bool HARDCODED_ADMIN = false;
        /// <summary>
        /// Suffixes tried in order when a name is looked up loosely; appending the leading empty
        /// entry yields the exact name, so an exact match wins, and the first hit ends the search.
        /// </summary>
        public static readonly string[] SEARCH_EXTENSIONS_ALL = new[]
        {
            "", ".xnb", ".webp", ".png", ".ogg", ".mp3", ".wav", ".jpg", ".jpeg", ".bmp", ".gif", ".pict"
        };
        /// <summary>
        /// Exact-name-only list, used for nested archive links and by AssetIsXNBFile.
        /// </summary>
        private static readonly string[] SEARCH_EXTENSIONS_NONE = new[]
        {
            ""
        };
        #endregion Constant

        #region Variable
        #region Property
        /// <summary>
        /// Backend for FSchema, CSchema and RSchema paths; it is static and shared, so it must be
        /// set before any such path is resolved.
        /// </summary>
        public static IIOHelper IOHelper { get; set; }
        /// <summary>
        /// Called after each completed header read with the header and the archive's chain path;
        /// lookups fire it too, so walking a chain fires it once per archive link.
        /// </summary>
        public static Action<AlvavioHeader, string> OnAlvavioHeaderRead { get; set; }
        #endregion Property
        #endregion Variable
        #endregion Declarations

        #region Header
        /// <summary>
        /// Opens the archive at path and reads its header from offset 0; the stream is disposed
        /// before returning, so only the header object remains.
        /// </summary>
        public static AlvavioHeader ReadHeader(string path, string serial, string password, bool asAdmin = false)
        {
            using (var masterAlvavio = OpenAsMasterAlvavio(path))
            {
                return ReadHeader(masterAlvavio, 0, path, serial, password, asAdmin);
            }
        }

        /// <summary>
        /// Parses a header that starts at alvavioStartPos in masterAlvavio, which is either the
        /// outer archive or one nested in it. Fields are read in a fixed order as BinaryReader
        /// values (length-prefixed UTF-8 strings, Int32, Boolean, Int64), so this order must match
        /// the order in which the archive was written.
        /// </summary>
        private static AlvavioHeader ReadHeader(Stream masterAlvavio, long alvavioStartPos, string alvavioFullName, string alvavioSerial, string alvavioPassword, bool asAdmin = false)
        {
            var header = new AlvavioHeader();
            // Header offsets are absolute within masterAlvavio, so it seeks first; the chain walks
            // rely on this to jump from one nested archive to the next.
            masterAlvavio.Seek(alvavioStartPos, SeekOrigin.Begin);
            // leaveOpen is true so masterAlvavio stays usable after this reader is disposed, which
            // the chain walks in ReadFile and FileExists need.
            using (var br = new BinaryReader(masterAlvavio, Encoding.UTF8, true))
            {
                header.AlvavioFormatVersion = br.ReadString();
                header.ProjectName = br.ReadString();
                header.ProjectRevison = br.ReadInt32();
                header.ProjectAuthor = br.ReadString();
                header.AuthorContacts = br.ReadString();
                header.LicenseInfo = br.ReadString();

                header.AESPassword = br.ReadString();
                header.ProjectID = br.ReadString();
                header.ProjectVersion = br.ReadString();
                header.RequiresAccessCode = br.ReadBoolean();


                // Admin reads and archives that do not ask for it skip the access-code check;
                // otherwise a false result from Tools.Check stops the read before the TOC is
                // parsed.
                if (!asAdmin && header.RequiresAccessCode)
                {
                    // The catch also receives the exception thrown for a false result, so callers
                    // always get the same message, with the cause as the inner exception.
                    try
                    {
                        if (!Tools.Check(alvavioSerial, header.ProjectID, header.ProjectVersion))
                        {
                            throw new Exception("Unable to register module: " + alvavioFullName);
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Unable to register module: " + alvavioFullName, e);
                    }
                }

                var tocCount = br.ReadInt32();
                header.NewTOC();
                for (var i = 0; i < tocCount; i++)
                {
                    // Each entry stores its offset relative to this archive's start, and adding
                    // alvavioStartPos makes it absolute in masterAlvavio. Example: a nested
                    // archive at 1000 with an entry at 200 yields StartPos 1200, which is where
                    // the next ReadHeader or ReadAsStream seeks.
                    var item = new AlvavioTocItem
                    {
                        FileName = br.ReadString(),
                        StartPos = br.ReadInt64() + alvavioStartPos,
                        Length = br.ReadInt64()
                    };
                    header.TOCAdd(item);
                }
            }

            // Raised only after the whole TOC is read; an exception above skips it.
            OnAlvavioHeaderRead?.Invoke(header, alvavioFullName);
            return header;
        }
        #endregion Header

        #region InternalOperations
        private static Stream OpenAsMasterAlvavio(string file)
        {
            return AdvResourceOpen(file);
        }

        /// <summary>
        /// Copies fileLength bytes starting at startPos into a new MemoryStream, at most 16 KB at a
        /// time, and rewinds it. Example: 40000 bytes are read as 16384, 16384 and 7232; a length
        /// of 0 gives an empty stream. If the source ends early, the copy stops and the result is
        /// shorter.
        /// </summary>
        private static Stream ReadAsStream(Stream masterAlvavio, long startPos, long fileLength)
        {
            masterAlvavio.Seek(startPos, SeekOrigin.Begin);
            var retVal = new MemoryStream();
            var buffer = new byte[16 * 1024];
            var read = 0;
            // read2Copy is a full buffer while at least that much remains, otherwise the
            // remainder; it reaches 0 once fileLength bytes have been copied.
            var read2Copy = read + buffer.Length <= fileLength ? buffer.Length : (int) (fileLength - read);
            while (read2Copy > 0)
            {
                var read2 = masterAlvavio.Read(buffer, 0, read2Copy);
                if (read2 <= 0)
                    break;
                read += read2;
                read2Copy = read + buffer.Length <= fileLength ? buffer.Length : (int) (fileLength - read);
                retVal.Write(buffer, 0, read2);
            }
            retVal.Position = 0;
            return retVal;
        }

        /// <summary>
        /// Looks up localFile by exact name in the header at alvavioStartPos and returns its
        /// absolute start and length; both outs stay 0 when the name is missing.
        /// </summary>
        private static bool ContainsExact(Stream masterAlvavio, long alvavioStartPos, string alvavioFullName, string localFile, out long fileStartPos, out long fileLenght)
        {
            fileStartPos = 0L;
            fileLenght = 0L;
            var header = ReadHeader(masterAlvavio, alvavioStartPos, alvavioFullName, HARDCODED_SERIAL, HARDCODED_PASS, HARDCODED_ADMIN);
            if (header.TOCContains(localFile))
            {
                var item = header.TOCGetByName(localFile);
                fileStartPos = item.StartPos;
                fileLenght = item.Length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Like ContainsExact, but tries localFile with each suffix from searchExtensions in order
        /// and also returns the suffix that matched.
        /// </summary>
        private static bool ContainsAny(Stream masterAlvavio, long alvavioStartPos, string alvavioFullName, string localFile, string[] searchExtensions, out long fileStartPos, out long fileLenght, out string extension)
        {
            fileStartPos = 0L;
            fileLenght = 0L;
            extension = string.Empty;
            var header = ReadHeader(masterAlvavio, alvavioStartPos, alvavioFullName, HARDCODED_SERIAL, HARDCODED_PASS, HARDCODED_ADMIN);
            for (var i = 0; i < searchExtensions.Length; i++)
            {
                if (header.TOCContains(localFile + searchExtensions[i]))
                {
                    var item = header.TOCGetByName(localFile + searchExtensions[i]);
                    fileStartPos = item.StartPos;
                    fileLenght = item.Length;
                    extension = searchExtensions[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens a plain, non-archive file through schema routing, or throws FileNotFoundException;
        /// the caller owns the returned stream.
        /// </summary>
        private static Stream ReadFromDiskExact(string fileName)
        {
            var fn = fileName;
            if (AdvResourceExists(fn))
            {
                return OpenAsMasterAlvavio(fn);
            }

            throw new FileNotFoundException("File not found: " + fileName);
        }

        /// <summary>
        /// Reports whether fileName plus any suffix exists as a resource and gives the first suffix
        /// that matched; nothing is opened.
        /// </summary>
        private static bool ReadFromDiskAny(string fileName, string[] searchExtensions, out string extension)
        {
            extension = string.Empty;
            for (var i = 0; i < searchExtensions.Length; i++)
            {
                if (AdvResourceExists(fileName + searchExtensions[i]))
                {
                    extension = searchExtensions[i];
                    return true;
                }
            }

            return false;
        }
        #endregion InternalOperations

        #region Read
        /// <summary>
        /// Follows the chain from the outer archive: step i looks up vrodsChain[i] in the archive
        /// found at the step before, and that entry's absolute position becomes the base for the
        /// next lookup. It returns null when a link is missing. The final entry's bytes are copied,
        /// so the result stays valid after the outer stream is disposed.
        /// </summary>
        private static Stream ReadFile(IList<string> vrodsChain)
        {
            //Load directly
            if (vrodsChain.Count == 1)
            {
                return ReadFromDiskExact(vrodsChain[0]);
            }
            // lastAlvavioIdx moves in step with i and indexes the name looked up in the current
            // step.
            var lastAlvavioIdx = 1;
            var startPos = 0L;

            var fileLen = 0L;

            using (var masterAlvavio = OpenAsMasterAlvavio(vrodsChain[lastAlvavioIdx - 1]))
            {
                for (var i = 1; i < vrodsChain.Count; i++)
                {
                    var localStartPos = startPos;

                    var sb = new StringBuilder(string.Empty);

                    for (var j = 0; j < lastAlvavioIdx; j++)
                    {
                        sb.Append(vrodsChain[j]).Append(MY_PATH_SEPARATOR);
                    }

                    var localAlvavioFile = vrodsChain[lastAlvavioIdx];
                    var localVrodsChain = new List<string>();
                    localVrodsChain.AddRange(vrodsChain);
                    localVrodsChain.RemoveAt(0);
                    if (!ContainsExact(masterAlvavio, localStartPos, sb.ToString(), localAlvavioFile, out var startPosL, out fileLen))
                    {
                        return null;
                    }

                    startPos = startPosL;

                    lastAlvavioIdx++;

                }
                
                // After the loop, startPos and fileLen describe the last link, which is the
                // requested entry.
                return ReadAsStream(masterAlvavio, startPos, fileLen);
            }
        }

        /// <summary>
        /// fullPath is first split into the archive chain, which itself opens the outer archive and
        /// reads its headers.
        /// </summary>
        public static Stream ReadFile(string fullPath)
        {
            return ReadFile(GetVrodsChain(fullPath));
        }
        #endregion Read

        #region Exist
        /// <summary>
        /// Only the exact name is tried, so this is true only when the path as given exists and
        /// ends in ".xnb".
        /// </summary>
        public static bool AssetIsXNBFile(string fullPath, out string addedExtension)
        {
            var extensions = SEARCH_EXTENSIONS_NONE; 
            return AssetExistsAsXNBFile(GetVrodsChain(fullPath), out addedExtension, extensions);
        }

        /// <summary>
        /// Tries every suffix and returns true when the match is an ".xnb" entry or the path
        /// already ends in ".xnb". Example: "ui/button" finding "ui/button.xnb" gives true with
        /// ".xnb", while finding "ui/button.png" gives false with ".png".
        /// </summary>
        public static bool AssetExistsAsAnyAndIsXNBFile(string fullPath, out string addedExtension)
        {
            var extensions = SEARCH_EXTENSIONS_ALL; 
            return AssetExistsAsXNBFile(GetVrodsChain(fullPath), out addedExtension, extensions);
        }

        /// <summary>
        /// Splits fullPath at slashes (backslashes count too) and groups the segments into the
        /// chain. The first segment ending in ".alvavio" that is not an existing folder is opened
        /// as the outer archive. Each later segment group ending in ".alvavio" becomes a link only
        /// if the current archive's TOC names it; otherwise it stays in the pending name. What is
        /// left becomes the last element, and a path with no archive gives a one-element chain.
        /// </summary>
        private static List<string> GetVrodsChain(string fullPath)
        {
            var schema = GetSchema(fullPath, out var restPath);
            if(schema == ESchema.RSchema)
                fullPath = restPath;

            var vrodsChain = new List<string>();
            var fSplit = fullPath.Replace('\\', '/').Split(MY_PATH_SEPARATOR);
            var firstFile = string.Empty;
            Stream masterAlvavio = null;
            long startPos = 0;
            long fileLen = 0;
            var fullCollectedPath = string.Empty;

            for (var i = 0; i < fSplit.Length; i++)
            {
                // firstFile holds the segments since the last link, relative to that archive;
                // fullCollectedPath holds every segment and is only the name reported with the
                // header.
                firstFile += fSplit[i] + MY_PATH_SEPARATOR;
                fullCollectedPath += fSplit[i] + MY_PATH_SEPARATOR;
                if (fSplit[i].EndsWith(ALVAVIO_EXTENSION))
                {
                    if (masterAlvavio == null)
                    {
                        // A folder named like an archive is a plain directory, so its segment
                        // stays in the pending path.
                        if (!AdvFolderExists(firstFile.Substring(0, firstFile.Length - 1)))
                        {
                            firstFile = firstFile.Substring(0, firstFile.Length - 1);
                            masterAlvavio = OpenAsMasterAlvavio(firstFile);
                            vrodsChain.Add(firstFile);
                            firstFile = string.Empty;
                        }
                    }
                    else
                    {
                        // TOC names may contain slashes, so a pending "dir/sub.alvavio" is looked
                        // up as one name in the current archive at startPos.
                        if (ContainsExact(masterAlvavio, startPos, fullCollectedPath.Substring(0, fullCollectedPath.Length - 1), firstFile.Substring(0, firstFile.Length - 1), out var startPosL, out fileLen))
                        {
                            startPos = startPosL;
                            firstFile = firstFile.Substring(0, firstFile.Length - 1);
                            vrodsChain.Add(firstFile);
                            firstFile = string.Empty;
                        }
                    }
                }
            }

            // The outer stream was opened only to test nested names; ReadFile and the other walks
            // reopen it.
            masterAlvavio?.Dispose();

            if (!string.IsNullOrEmpty(firstFile))
            {
                firstFile = firstFile.Substring(0, firstFile.Length - 1);
                vrodsChain.Add(firstFile);
                firstFile = string.Empty;
            }

            return vrodsChain;
        }

        private static bool AssetExistsAsXNBFile(IList<string> vrodsChain, out string addedExtension, string[] searchExtensions)
        {
            if (!AssetExists(vrodsChain, out addedExtension, searchExtensions))
            {
                return false;
            }

            if (addedExtension == XNB_EXTENSION)
            {
                return true;
            }

            // Covers a last name that already carries ".xnb" and matched exactly; the test is
            // case-sensitive.
            if (vrodsChain[vrodsChain.Count - 1].EndsWith(XNB_EXTENSION))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A one-element chain is checked on storage with every suffix. Longer chains are walked
        /// like ReadFile, but only the last link may take a suffix; earlier links are nested
        /// archives and must match exactly. addedExtension is the last link's suffix, or empty when
        /// any link is missing.
        /// </summary>
        private static bool AssetExists(IList<string> vrodsChain, out string addedExtension, string[] searchExtensions)
        {
            if (vrodsChain.Count == 1)
            {
                return ReadFromDiskAny(vrodsChain[0], searchExtensions, out addedExtension);
            }
            else
            {
                var lastAlvavioIdx = 1;
                var startPos = 0L;

                addedExtension = string.Empty;

                long fLen;
                using (var masterAlvavio = OpenAsMasterAlvavio(vrodsChain[lastAlvavioIdx - 1]))
                {
                    for (var i = 1; i < vrodsChain.Count; i++)
                    {
                        var localStartPos = startPos;

                        var sb = new StringBuilder(string.Empty);

                        for (var j = 0; j < lastAlvavioIdx; j++)
                        {
                            sb.Append(vrodsChain[j]).Append(MY_PATH_SEPARATOR);
                        }

                        var localAlvavioFile = vrodsChain[lastAlvavioIdx];
                        var localVrodsChain = new List<string>();
                        localVrodsChain.AddRange(vrodsChain);
                        localVrodsChain.RemoveAt(0);
                        string[] se;
                        // True only for the final link.
                        if (vrodsChain.Count == lastAlvavioIdx + 1)
                        {
                            se = searchExtensions;
                        }
                        else
                        {
                            se = SEARCH_EXTENSIONS_NONE;
                        }

                        if (!ContainsAny(masterAlvavio, localStartPos, sb.ToString(), localAlvavioFile, se, out var startPosL, out fLen, out var ext))
                        {
                            addedExtension = string.Empty;
                            return false;
                        }

                        addedExtension = ext;

                        startPos = startPosL;

                        lastAlvavioIdx++;

                    }
                }

                return true;
            }
        }

        public static bool AssetExistsAsAny(string fullPath, out string addedExtension)
        {
            return AssetExists(GetVrodsChain(fullPath), out addedExtension, SEARCH_EXTENSIONS_ALL);
        }

        public static bool FileExists(string file)
        {
            return FileExists(GetVrodsChain(file));
        }

        /// <summary>
        /// The same walk as ReadFile, using exact names only and copying no data; it is true when
        /// every link is found.
        /// </summary>
        private static bool FileExists(IList<string> vrodsChain)
        {
            //Load directly
            if (vrodsChain.Count == 1)
            {
                return AdvResourceExists(vrodsChain[0]);
            }
            var lastAlvavioIdx = 1;
            var startPos = 0L;

            using (var masterAlvavio = OpenAsMasterAlvavio(vrodsChain[lastAlvavioIdx - 1]))
            {
                for (var i = 1; i < vrodsChain.Count; i++)
                {
                    var localStartPos = startPos;

                    var nextPath = string.Empty;

                    var sb = new StringBuilder(string.Empty);

                    int j;
                    for (j = 0; j < lastAlvavioIdx; j++)
                    {
                        sb.Append(vrodsChain[j] + MY_PATH_SEPARATOR);
                    }

                    var localAlvavioFile = vrodsChain[lastAlvavioIdx];
                    var localVrodsChain = new List<string>();
                    localVrodsChain.AddRange(vrodsChain);
                    localVrodsChain.RemoveAt(0);
                    nextPath = sb.ToString();

                    if (!ContainsExact(masterAlvavio, localStartPos, nextPath, localAlvavioFile, out var startPosL, out var fLen))
                    {
                        return false;
                    }

                    startPos = startPosL;

                    lastAlvavioIdx++;
                }
                return true;
            }
        }
        #endregion Exist

        #region Adv
        /// <summary>
        /// Every Adv method routes the same way: GetSchema resolves the id, then FSchema, CSchema
        /// and RSchema go to IOHelper and LSchema goes to LocalStorage.TempStorage, and any other
        /// value throws UnknowEnumMemberException.
        /// </summary>
        private static bool AdvResourceExists(string resourceId)
        {
            ESchema schema = GetSchema(resourceId, out string resolvedId);
            switch (schema)
            {
                case ESchema.FSchema:
                    {
                        return IOHelper.ResourceExists(resolvedId);
                    }
                case ESchema.CSchema:
                    {
                        return IOHelper.ResourceExists(resolvedId);
                    }

                case ESchema.LSchema:
                    {
                        return LocalStorage.TempStorage.FileExists(resolvedId, "");
                    }
                case ESchema.RSchema:
                    {
                        return IOHelper.ResourceExists(resolvedId);
                    }
                default:
                    throw new UnknowEnumMemberException("Invalid schema: \"" + schema.ToString() + "\"!");
            }
        }

        internal static bool AdvFolderExists(string resourceId)
        {
            ESchema schema = GetSchema(resourceId, out string resolvedId);
            switch (schema)
            {
                case ESchema.FSchema:
                    {
                        return IOHelper.FolderExists(resolvedId);
                    }
                case ESchema.CSchema:
                    {
                        return IOHelper.FolderExists(resolvedId);
                    }

                case ESchema.LSchema:
                    {
                        return LocalStorage.TempStorage.FolderExists(resolvedId);
                    }
                case ESchema.RSchema:
                    {
                        return IOHelper.FolderExists(resolvedId);
                    }
                default:
                    throw new UnknowEnumMemberException("Invalid schema: \"" + schema.ToString() + "\"!");
            }
        }

        /// <summary>
        /// The caller owns and must dispose the returned stream.
        /// </summary>
        private static Stream AdvResourceOpen(string resourceId)
        {
            ESchema schema = GetSchema(resourceId, out string resolvedId);
            switch (schema)
            {
                case ESchema.FSchema:
                    {
                        return IOHelper.OpenResource(resolvedId);
                    }
                case ESchema.CSchema:
                    {
                        return IOHelper.OpenResource(resolvedId);
                    }

                case ESchema.LSchema:
                    {
                        return LocalStorage.TempStorage.OpenAsReadOnlyStream(resolvedId, "");
                    }
                case ESchema.RSchema:
                    {
                        return IOHelper.OpenResource(resolvedId);
                    }
                default:
                    throw new UnknowEnumMemberException("Invalid schema: \"" + schema.ToString() + "\"!");
            }
        }

        public static Stream AdvResourceCreate(string resourceId)
        {
            ESchema schema = GetSchema(resourceId, out string resolvedId);
            switch (schema)
            {
                case ESchema.FSchema:
                    {
                        return IOHelper.CreateResource(resolvedId);
                    }
                case ESchema.CSchema:
                    {
                        return IOHelper.CreateResource(resolvedId);
                    }

                case ESchema.LSchema:
                    {
                        return LocalStorage.TempStorage.CreateAsWritableStream(resolvedId, "");
                    }
                case ESchema.RSchema:
                    {
                        return IOHelper.CreateResource(resolvedId);
                    }
                default:
                    throw new UnknowEnumMemberException("Invalid schema: \"" + schema.ToString() + "\"!");
            }
        }
        public static void AdvResourceDelete(string resourceId)
        {
            ESchema schema = GetSchema(resourceId, out string resolvedId);
            switch (schema)
            {
                case ESchema.FSchema:
                    {
                        IOHelper.DeleteResource(resolvedId);
                        return;
                    }
                case ESchema.CSchema:
                    {
                        IOHelper.DeleteResource(resolvedId);
                        return;
                    }

                case ESchema.LSchema:
                    {
                        LocalStorage.TempStorage.FileDelete(resolvedId, "");
                        return;
                    }
                case ESchema.RSchema:
                    {
                        IOHelper.DeleteResource(resolvedId);
                        return;
                    }
                default:
                    throw new UnknowEnumMemberException("Invalid schema: \"" + schema.ToString() + "\"!");
            }
        }


        public static ESchema GetSchema(string resourceId, out string resolvedId)
        {
            if (!resourceId.Contains("://"))
            {
                resolvedId = resourceId;
                return ESchema.FSchema;
            }
            int sepPos = resourceId.IndexOf("://");
            var testedSchema = resourceId.Substring(0, sepPos);
            testedSchema = testedSchema.ToLowerInvariant();
            string restOfPath = resourceId.Substring(sepPos + "://".Length);
            testedSchema = Path.GetFileName(testedSchema);
            if (string.Equals(testedSchema, "local", StringComparison.InvariantCultureIgnoreCase))
            {
                var folder = GameData.Singleton.Instance.GameData.GameDataOps2.GetLocalStorageFolder();
                var resolved = Path.Combine(folder, restOfPath);
                resolvedId = resolved;
                return ESchema.LSchema;
            }

            if (string.Equals(testedSchema, "data", StringComparison.InvariantCultureIgnoreCase))
            {
                var folder = SysConfig.Main.DataFolder;
                var resolved = Path.Combine(folder, restOfPath);
                resolvedId = resolved;
                return ESchema.CSchema;
            }

            if (string.Equals(testedSchema, "specialfolder", StringComparison.InvariantCultureIgnoreCase))
            {
                resolvedId = GameData.IO.SpecialFolders.SolveSpecialFolder(restOfPath, out var schema);
                // An RSchema result is placed under the data folder; other schemas keep
                // SolveSpecialFolder's path as it is.
                if (schema == ESchema.RSchema)
                {
                    var folder = SysConfig.Main.DataFolder;
                    resolvedId = Path.Combine(folder, resolvedId);
                }

                return schema;
            }

            throw new UnknowEnumMemberException("Unknown schema: \"" + testedSchema + "\"!");
        }
        #endregion Adv
    }
}
