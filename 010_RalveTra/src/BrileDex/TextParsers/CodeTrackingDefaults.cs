/*
 * Defines one-based starting line and column indices for text tracking.
 */
namespace BrileDex.TextParsers
{
    internal static class CodeTrackingDefaults
    {
        public const int FIRST_LINE_INDEX = 1;
        public const int FIRST_COLUMN_INDEX = 1;
    }
}
