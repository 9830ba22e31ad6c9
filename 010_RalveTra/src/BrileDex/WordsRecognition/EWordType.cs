namespace BrileDex.WordsRecognition
{
    /// <summary>
    /// The type of a <see cref="Word"/>
    /// </summary>
    public enum EWordType
    {
        /// <summary>
        /// Members take implicit values from 0, so inserting or reordering members changes their
        /// numeric values.
        /// </summary>
        Comment,
        Directive,
        Word,
        NumericValue,
        StringLiteral,
        FileAddress,
        LineBreak,
        Symbol,
        AggregatedSymbol
    }
}
