namespace StdBezier2.Helpers.Path
{
    /// <summary>
    /// The file names by image format.
    /// </summary>
    public static class Accessor
    {
        public static readonly PathHelper Png = PathHelper.Instance;
        public static readonly PathHelper Webp = new PathHelper(".webp");
        public static readonly PathHelper Main = PathHelper.Instance;
    }
}
