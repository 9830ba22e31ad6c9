/*
 * Reads an address written between colons, accepted only when the opening ':' is directly followed
 * by a letter or digit. A backslash escapes the next character, so ":a\:b:" yields "a:b". After
 * the closing ':' is found, each backslash that is not the last character is dropped and the
 * character after it kept, so a doubled backslash leaves one. The result is added as a
 * StringLiteral word, startPos is left on the closing ':', and colsAdvanced is the full width, 4
 * for ":ab:". A line break before the closing ':' throws, and reaching the end of the text returns
 * false.
 */
using System;
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class FileAddress
    {
        internal static bool Read(ref List<WordData> wordsList, string content, int contentLength, char c, ref int startPos, int lineNo, int colNo, out int linesAdvanced, out int colsAdvanced)
        {
            var output = "";
            linesAdvanced = 0;
            colsAdvanced = 0;
            var length = 0;
            var length_out = 0;

            if (c == ':')
            {
                if (!(contentLength > startPos + 1 && char.IsLetterOrDigit(content[startPos + 1])))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }


            for (int i = startPos + 1; i < contentLength; i++)
            {
                length++;
                c = content[i];
                if (c == '\r' || c == '\n')
                {
                    if (i > startPos + 1) throw new Exception("Malformatted file address!");
                    return false;
                }
                else if (c == '\\')
                {
                    i++;
                    length++;
                    continue;
                }
                else if (c == ':')
                {
                    output = content.Substring(startPos + 1, i - 1 - startPos);
                    length_out = output.Length;
                    for (int r = 0; r < length_out; r++)
                    {
                        c = output[r];
                        if (c == '\\')
                            if (r + 1 < length_out)
                            {
                                output = output.Substring(0, r) + output.Substring(r + 1);
                                length_out = output.Length;
                            }
                    }
                    wordsList.Add(WordData.Define(output, EWordType.StringLiteral, startPos, lineNo, colNo));
                    colsAdvanced = length + 1;
                    startPos = i;
                    return true;
                }
            }

            return false;
        }

    }
}
