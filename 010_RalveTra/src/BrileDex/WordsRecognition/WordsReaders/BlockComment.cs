using System;
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class BlockComment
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
                    if (content[startPos + 1] == '*')
                    {
                        int counter = 0;
                        for (int i = startPos + 1; i < contentLength; i++)
                        {
                            counter++;
                            c = content[i];
                            if (c == '\r' || c == '\n')
                            {
                                if (c == '\r' && i + 1 < contentLength && content[i + 1] == '\n')
                                {
                                    i++;
                                }

                                linesAdvanced++;
                                colsAdvanced = 0;
                                counter = 0;
                            }
                            else if (content[i] == '/' && content[i-1] == '*')
                            {
                                if (i > startPos + 2)
                                {
                                    // The text between the markers becomes the word, and startPos
                                    // is left on the closing '/'. colsAdvanced is 2 + counter + 2,
                                    // where counter counts the characters examined since the
                                    // opening '*' or since the last line break.
                                    output = content.Substring(startPos + 2, i - startPos -2 -1);
                                    wordsList.Add(WordData.Define(output, EWordType.Comment, startPos, lineNo, colNo));
                                    colsAdvanced += 2 + counter + 2;
                                    startPos = i;
                                    return true;
                                }
                            }
                        }
    
                        if (output == "") throw new Exception("End of block comment not found!");
                    }
                }
            }

            return false;
        }

    }
}
