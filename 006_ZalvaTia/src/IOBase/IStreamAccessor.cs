using System.IO;

namespace IOBase {
    /// <summary>
    /// Provides stream API that allows file access
    /// </summary>
    public interface IStreamAccessor {
        /// <summary>
        /// Gets stream for the file located on global strata
        /// </summary>
        /// <param name="assetName">File location</param>
        /// <returns>Steam for the support for the file</returns>
        Stream Read(string assetName);

        /// <summary>
        /// Evaluates file existence on the global strata
        /// </summary>
        /// <param name="assetName">Name of the file</param>
        /// <returns>True for file exists; false otherwise</returns>
        bool Exists(string assetName);

        /// <summary>
        /// Evaluates file existence on the global strata
        /// </summary>
        /// <param name="assetName">Name of the file</param>
        /// <param name="addedExtension">Extension for the file if file exists; empty string otherwise</param>
        /// <returns>True for file exists; false otherwise</returns>
        bool ExistsAsXNB(string assetName, out string addedExtension);
    }

}
