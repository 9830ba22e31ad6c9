namespace AlvavioReader
{
    /// <summary>
    /// Routes every path to itself.
    /// </summary>
    public class NullRouter : IOBase.IPathRouter
    {
        public string GetRealFullPath(string apparentPath)
        {
            return apparentPath;
        }
    }
}
