namespace IOBase {
    /// <summary>
    /// Provides layer of indirect lookup path, thus thus allowing relocation of content
    /// </summary>
    public interface IPathRouter {
        /// <summary>
        /// Returns real path based on the sought path.
        /// </summary>
        /// <param name="apparentPath">sought path to file or folder</param>
        /// <returns>An fully relocated path to the target file or folder</returns>
        string GetRealFullPath(string apparentPath);
    }
}
