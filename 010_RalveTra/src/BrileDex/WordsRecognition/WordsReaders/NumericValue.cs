/*
 * Reads a number made of digits, at most one decimal separator, and a suffix letter 'n', 'f' or
 * 'd' that is accepted only after a digit. The loop starts at startPos, so the first character is
 * examined inside the loop as well. Any other character ends the number; length then includes that
 * character, which is why colsAdvanced is length - 1. For "12.5f;" read from 0, length reaches 6,
 * "12.5f" is added, colsAdvanced is 5, and startPos ends on 4. A second separator makes the read
 * fail and leaves the characters to the later readers, and a second suffix letter throws.
 */
using BrileDex.Diagnostics;
using static RalveTra.Deffinitions;
using System;
using System.Collections.Generic;

namespace BrileDex.WordsRecognition.WordsReaders
{
    internal class NumericValue
    {
        internal static bool Read(ref List<WordData> wordsList, string content, int contentLength, char c, ref int startPos, int lineNo, int colNo, out int linesAdvanced, out int colsAdvanced)
        {
            var output = "";
            linesAdvanced = 0;
            colsAdvanced = 0;
            var length = 0;
            if (!char.IsDigit(c) && c != NON_OPERATORS.NUMBER_DECIMALS_SEPARATOR)
                return false;
            var decimals_separ_counter = 0;
            var number_suffix = 0;
            var digit_counter = 0;
            if (c == NON_OPERATORS.NUMBER_DECIMALS_SEPARATOR)
                decimals_separ_counter++;

            for (int i = startPos; i < contentLength; i++)
            {
                length++;
                c = content[i];
                if (char.IsDigit(c))
                {
                    digit_counter++;
                    continue;
                }
                else if (c == NON_OPERATORS.NUMBER_DECIMALS_SEPARATOR)
                {
                    if (decimals_separ_counter > 0)
                        return false;
                    decimals_separ_counter++;
                }
                else if (c == 'n' || c == 'f' || c == 'd')
                {
                    if (digit_counter == 0)
                        return false;

                    if (number_suffix > 0)
                        throw new Exception("Malformatted numeric value");
                    number_suffix++;
                }
                else
                {
                    if (digit_counter == 0)
                        return false;

                    output = content.Substring(startPos, i - startPos);
                    wordsList.Add(WordData.Define(output, EWordType.NumericValue, startPos, lineNo, colNo));
                    colsAdvanced = length - 1;
                    startPos = i - 1;
                    return true;
                }
            }

            // When the text ends inside the number, length holds no terminator, so colsAdvanced is
            // length itself and startPos is set to the last character.
            if (digit_counter > 0)
            {
                output = content.Substring(startPos, contentLength - startPos);
                wordsList.Add(WordData.Define(output, EWordType.NumericValue, startPos, lineNo, colNo));
                colsAdvanced = length;
                startPos = contentLength - 1;
                return true;
            }

            throw new Exception("Malformatted numeric value (unexpected and of steem)");
        }

    }
}
