using System.Collections.Concurrent;
using System.IO;
using AlvavioReader;
using GuiCommons.Exceptions;

namespace GameData.IO
{
    /// <summary>
    /// Named folders for "specialfolder://name/rest" addresses, e.g. images-root -> xxx_yyy.alvavio/images/.
    /// </summary>
    public static class SpecialFolders
    {
        private static readonly ConcurrentDictionary<string, string> _folders = new ConcurrentDictionary<string, string>();

        public static void Define(string name, string path)
        {
            _folders[name] = path;
        }

        /// <summary>
        /// Resolves "name/rest" to the defined folder followed by rest. A relative folder is relative to the data
        /// folder (RSchema), a rooted one is a plain file path (FSchema).
        /// </summary>
        public static string SolveSpecialFolder(string path, out ESchema schema)
        {
            int separator = path.IndexOfAny(new[] { '/', '\\' });
            string name = separator < 0 ? path : path.Substring(0, separator);
            string rest = separator < 0 ? string.Empty : path.Substring(separator + 1);

            if (!_folders.TryGetValue(name, out string folder))
            {
                throw new UnknowEnumMemberException("Unknown special folder: \"" + name + "\"!");
            }

            string resolved;
            if (folder.Length == 0 || folder.EndsWith("/") || folder.EndsWith("\\"))
            {
                resolved = folder + rest;
            }
            else
            {
                resolved = folder + "/" + rest;
            }

            schema = Path.IsPathRooted(resolved) ? ESchema.FSchema : ESchema.RSchema;
            return resolved;
        }
    }
}
