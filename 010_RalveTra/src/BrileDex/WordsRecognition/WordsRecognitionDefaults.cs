/*
 * The numbers that line and column counting start from, both 1; the fields are static but not
 * readonly, so any code can change them.
 */
namespace BrileDex.WordsRecognition
{
    public class WordsRecognitionDefaults
    {
        public static int FIRST_LINE_INDEX = 1;
        public static int FIRST_COLUMN_INDEX = 1;
    }
}
