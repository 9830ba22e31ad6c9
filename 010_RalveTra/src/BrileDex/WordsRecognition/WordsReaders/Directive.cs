/*
 * Reads a '#' directive up to the end of its line and adds the text between the '#' and the line
 * break as a Directive word. A CR LF pair is consumed as one break, startPos is left on its last
 * character, and one line is reported. A '#' with no line break after it returns false and is left
 * to the later readers.
 */
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class Directive
    {
        internal static bool Read(ref List<WordData> wordsList, string content, int contentLength, char c, ref int startPos, int lineNo, int colNo, out int linesAdvanced, out int colsAdvanced)
        {
            var output = "";
            linesAdvanced = 0;
            colsAdvanced = 0;
            if (c == '#')
            {
                for (int i = startPos + 1; i < contentLength; i++)
                {
                    c = content[i];
                    if (c == '\r' || c == '\n')
                    {
                        output = content.Substring(startPos + 1, i - startPos - 1);
                        if (c == '\r' && i + 1 < contentLength && content[i + 1] == '\n')
                        {
                            i++;
                        }
                        wordsList.Add(WordData.Define(output, EWordType.Directive, startPos, lineNo, colNo));
                        startPos = i;
                        linesAdvanced++;
                        colsAdvanced = 0;
                        return true;
                    }
                }

            }

            return false;
        }

    }
}
