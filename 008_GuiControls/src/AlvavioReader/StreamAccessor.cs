/*
 * Implements IStreamAccessor over AlvavioReader: each asset name is first mapped through the
 * active PathRouter. Read and Exists then find the first suffix that matches and use that full
 * name. If nothing matches, the suffix is empty and the plain name is used.
 */
using System.IO;

namespace AlvavioReader
{
    public class StreamAccessor : IOBase.IStreamAccessor
    {
        public bool ExistsAsXNB(string assetName, out string addedExtension)
        {
            var path = GetFullPath(assetName);
            return AlvavioReader.AssetExistsAsAnyAndIsXNBFile(path, out addedExtension);
        }

        public Stream Read(string assetName)
        {
            var path = GetFullPath(assetName);
            AlvavioReader.AssetExistsAsAny(path, out var ext);
            return AlvavioReader.ReadFile(path + ext);
        }

        public bool Exists(string assetName)
        {
            var path = GetFullPath(assetName);
            AlvavioReader.AssetExistsAsAny(path, out var ext);
            return AlvavioReader.FileExists(path + ext);
        }

        public static string GetFullPath(string assetName) => PathRouter.Instance.ActiveRouter.GetRealFullPath(assetName);
    }
}
