/*
 * Recognises the NAMED_PARAMTER_END marker at a position and records it as a NamedParamterEnd
 * part. TryRead returns the position unchanged when the marker is absent. Otherwise ReadBlock has
 * Deffinitions.ReadKeyword append the part and report where reading stopped.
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
    public static class NamedParameterEnd
    {
        static bool IsStart(ref string text, char c, int position)
        {
            // The test uses the text at position through IsItThere; c is not consulted.
            return Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.NAMED_PARAMTER_END);
        }
      
        static int ReadBlock(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column,
            CancellationToken ct, string threadId)
        {
            #region Log
            var logKey = CallsStack.Instance.Log("Reading named parameter...", ct, threadId);
            #endregion

            // The returned index becomes the caller's new position. If it equals the start,
            // nothing was read even though IsStart matched, and parsing fails.
            int lastIndexOf = Deffinitions.ReadKeyword(ref text, position, cv, ref lineNumber, ref column,
                Deffinitions.NON_OPERATORS.NAMED_PARAMTER_END, CodePartType.NamedParamterEnd);
            if (lastIndexOf != position)
            {
                #region Log
                CallsStack.Instance.LogCompletedAndUpdate(logKey, "Reading named parameter (named parameter)",
                    ct, threadId);
                #endregion
                return lastIndexOf;
            }

            throw new CCParsingException("Incorrectly formatted named parameter!");
        }

        public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct,
            string threadId)
        {
            char c = text[position];

            #region named parameters
            if (!IsStart(ref text, c, position))
            {
                return position;
            }

            return ReadBlock(ref text, position, cv, ref lineNumber, ref column, ct, threadId);
            #endregion
        }
    }
}
