/*
 * Reads a comment from "//" to the end of its line and adds the text after the marker, without the
 * line break, as a Comment word. A CR LF pair is consumed as one break, startPos is left on its
 * last character, and one line is reported. When the text ends before any line break, the rest is
 * taken and colsAdvanced is the comment's full width including the marker, 5 for "// hi". startPos
 * is then set to the last character, so the caller's loop ends.
 */
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class LineComment
    {
        internal static bool Read(ref List<WordData> wordsList, string content, int contentLength, char c, ref int startPos, int lineNo, int colNo, out int linesAdvanced, out int colsAdvanced)
        {
            var output = "";
            linesAdvanced = 0; 
            colsAdvanced = 0;
            if (c == '/')
            {
                if (startPos + 1 < contentLength)
                {
                    if (content[startPos + 1] == '/')
                    {
                        for (int i = startPos + 1; i < contentLength; i++)
                        {
                            c = content[i];
                            if (c == '\r' || c == '\n')
                            {
                                output = content.Substring(startPos + 2, i - startPos - 2);
                                if (c == '\r' && i + 1 < contentLength && content[i + 1] == '\n')
                                {
                                    i++;
                                }
                                wordsList.Add(WordData.Define(output, EWordType.Comment, startPos, lineNo, colNo));
                                linesAdvanced++;
                                colsAdvanced = 0;
                                startPos = i;
                                return true;
                            }
                        }
                        output = content.Substring(startPos + 2, contentLength - startPos - 2);
                        wordsList.Add(WordData.Define(output, EWordType.Comment, startPos, lineNo, colNo));
                        colsAdvanced = contentLength - startPos;
                        startPos = contentLength - 1;
                        return true;
                    }
                }
            }

            return false;
        }

    }
}
