/*
 * Reads a numeric literal that starts with a digit and appends it as one Value_Number part,
 * recording the line and column where it began. The token runs over letters, digits and
 * NUMBER_DECIMALS_SEPARATOR up to the first other character. The index of that character is
 * returned as the next position.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
    /// <summary>
    /// Class that can parse and interpret the given string according to RalveTra rules.
    /// </summary>
    public static class NumericValue
    {
        public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct,
            string threadId)
        {
            char c = text[position];

            if (!char.IsDigit(c))
            {
                return position;
            }
            #region Log
            var logKey = CallsStack.Instance.Log("Reading numeric value...", ct, threadId);
            #endregion

            // The start line and column are saved because the part is defined with them after
            // column has already been advanced in the loop.
            int positionOfColumn = column;
            int positionOfLineNumber = lineNumber;

            int lastCharPosition = position;
            // The scan starts at the first digit itself, and column is advanced once for each
            // character examined, including the one that ends the token.
            for (int i = position; i < text.Length; i++)
            {
                column++;

                c = text[i];
                lastCharPosition = i;

                // Letters count as part of the token, so any letters that follow the digits stay
                // inside the number text.
                if (!char.IsLetterOrDigit(c) && c != Deffinitions.NON_OPERATORS.NUMBER_DECIMALS_SEPARATOR)
                {
                    if (c == 'n' || c == 'f' || c == 'd')
                    {
                        string numericStringFloatingIn = text.Substring(position, i - position + 1);
                        cv.AppendLineContent(CodePart.Define(
                            numericStringFloatingIn, CodePartType.Value_Number, position, positionOfLineNumber, positionOfColumn
                            ));
                        #region Log
                        CallsStack.Instance.LogCompletedAndUpdate(logKey, $"Reading numeric value: \"{numericStringFloatingIn}\"",
                            ct, threadId);
                        #endregion
                        return i;
                    }

                    string numericString = text.Substring(position, i - position);
                    cv.AppendLineContent(CodePart.Define(
                        numericString, CodePartType.Value_Number, position, positionOfLineNumber, positionOfColumn
                        ));
                    #region Log
                    CallsStack.Instance.LogCompletedAndUpdate(logKey, $"Reading numeric value: \"{numericString}\"",
                        ct, threadId);
                    #endregion
                    return i;
                }
            }

            // With no terminating character the token runs to the end of the text. For "7x" at the
            // end, the part text is "7x", column becomes the start column plus 2, and the return
            // value is text.Length.
            string floHa = text.Substring(position);
            column = positionOfColumn + floHa.Length;
            lineNumber = positionOfLineNumber;
            cv.AppendLineContent(CodePart.Define(
                floHa, CodePartType.Value_Number, position, positionOfLineNumber, positionOfColumn
                ));
            #region Log
            CallsStack.Instance.LogCompletedAndUpdate(logKey, $"Reading numeric value: \"{floHa}\"",
                ct, threadId);
            #endregion
            return lastCharPosition + 1;
        }
    }
}
