/*
 * Reads a word that starts with a letter, '_' or '@' and continues with letters, digits, '_' or
 * '@', using char's Unicode letter tests. startPos is left on the word's last character, and
 * colsAdvanced is the word's width. In "ab1+" read from index 0, "ab1" is added, colsAdvanced is
 * 3, and startPos ends on 2. A word running to the end of the text takes the rest of it.
 */
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class Name
    {
        internal static bool Read(ref List<WordData> wordsList, string content, int contentLength, char c, ref int startPos, int lineNo, int colNo, out int linesAdvanced, out int colsAdvanced)
        {
            var output = "";
            linesAdvanced = 0;
            colsAdvanced = 0;
            var length = 0;
            if (!char.IsLetter(c) && c != '_' && c != '@') return false;

            for (int i = startPos + 1; i < contentLength; i++)
            {
                c = content[i];
                if (char.IsLetterOrDigit(c) || c == '_' || c == '@')
                {
                    length++;
                    continue;
                }
                else
                {
                    output = content.Substring(startPos, i - startPos);
                    wordsList.Add(WordData.Define(output, EWordType.Word, startPos, lineNo, colNo));
                    colsAdvanced = length + 1;
                    startPos = i - 1;
                    return true;
                }
            }

            output = content.Substring(startPos);
            wordsList.Add(WordData.Define(output, EWordType.Word, startPos, lineNo, colNo));
            colsAdvanced = length + 1;
            startPos = contentLength - 1;

            return true;
        }
    }
}
