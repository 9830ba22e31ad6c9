namespace AlvavioReader
{
    /// <summary>
    /// How a resource address is read.
    /// </summary>
    public enum ESchema
    {
        /// <summary>A plain file path.</summary>
        FSchema,
        /// <summary>data://: in the data folder.</summary>
        CSchema,
        /// <summary>local://: in local storage.</summary>
        LSchema,
        /// <summary>specialfolder:// to a relative folder: relative to the data folder.</summary>
        RSchema
    }
}
