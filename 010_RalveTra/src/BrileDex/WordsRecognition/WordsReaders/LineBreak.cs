/*
 * Turns a CR, an LF or a CR LF pair into one LineBreak word whose text is always "\r". For a pair,
 * startPos is left on the LF, which is also the position recorded for the word. It reports one
 * line and zero columns, so the caller restarts its column count.
 */
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class LineBreak
    {
        internal static bool Read(ref List<WordData> wordsList, string content, int contentLength, char c, ref int startPos, int lineNo, int colNo, out int linesAdvanced, out int colsAdvanced)
        {
            linesAdvanced = 0;
            colsAdvanced = 0;
            if (c == '\r' || c == '\n')
            {
                if (c == '\r' && startPos + 1 < contentLength && content[startPos + 1] == '\n')
                {
                    startPos++;
                }

                wordsList.Add(WordData.Define("\r", EWordType.LineBreak, startPos, lineNo, colNo));
                linesAdvanced++;
                colsAdvanced = 0;
                return true;
            }
            return false;
        }
    }
}
