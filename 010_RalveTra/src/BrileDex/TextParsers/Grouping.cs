/*
 * Reads a parenthesised group and everything inside it into a CodeFlow. TryRead checks for
 * GROUP_START and hands over to ReadBlock. ReadBlock appends a GroupStart part and offers each
 * inner position to a chain of readers like the one in FileParser, recursing through TryRead for
 * nested groups. It stops when it finds a GROUP_STOP and appends a GroupStop part.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System;
using System.Threading;

namespace BrileDex.TextParsers
{
    /// <summary>
    /// Class that can parse and interpret the given string according to RalveTra rules.
    /// </summary>
    public static class Grouping
    {

        public static bool IsStart(ref string text, char c, int position)
        {
            return c == Deffinitions.NON_OPERATORS.GOUPING.GROUP_START;
        }
        static bool IsStop(ref string text, char c, int position)
        {
            return c == Deffinitions.NON_OPERATORS.GOUPING.GROUP_STOP;
        }

        /// <summary>
        /// Returns the index just after the closing GROUP_STOP. The caller must already have
        /// checked that text[position] is GROUP_START.
        /// </summary>
        public static int ReadBlock(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column,
            CancellationToken ct, string threadId)
        {
            #region Log
            var logKey = CallsStack.Instance.Log("Reading grouping...", ct, threadId);
            #endregion

            cv.AppendLineContent(CodePart.Define(
                    new String(Deffinitions.NON_OPERATORS.GOUPING.GROUP_START, 1), CodePartType.GroupStart, position, lineNumber, column
                    ));
            column++;

            for (int i = position + 1; i < text.Length; i++)
            {
                // l keeps the index this iteration started at, so each reader's result can be
                // compared with it.
                int l = i;
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    // A "\r\n" pair moves i past both characters and counts as one line.
                    if (c == '\r' && i+1< text.Length && text[i+1]=='\n')
                        i ++;
                    lineNumber++;
                    column = 1;
                    continue;
                }
                else if (c == ' ')
                {
                    column++;
                    continue;
                }
                else if (c == Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE)
                {
                    cv.AppendLineContent(CodePart.Define(
                        ".", CodePartType.DotSeparator, position, lineNumber, column
                        ));

                    column++;
                    continue;
                }

                // Each reader's return value is written to i, and when it moved, i is stepped back
                // by one so the loop's i++ lands exactly on the returned index. For example, a
                // reader called at 5 that returns 9 leaves i at 8, and the next iteration starts
                // at 9.
                i = CommentBlock.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }
                i = StringLiteral.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                i = NumericValue.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                i = SquareBlock.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                i = Operator.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                i = FunctionOrVariableName.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                // A nested group is read by recursion, so its closing character is consumed there
                // and cannot end this group.
                i = TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                i = NamedParameterEnd.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                if (l != i)
                {
                    i--;
                    continue;
                }

                // Reached only when no reader consumed the character.
                if (IsStop(ref text, c, i))
                {
                    cv.AppendLineContent(CodePart.Define(
                    new String(Deffinitions.NON_OPERATORS.GOUPING.GROUP_STOP, 1), CodePartType.GroupStop, position, lineNumber, column
                    ));
                    column++;
                    CallsStack.Instance.LogCompletedAndUpdate(logKey, "Reading grouping (grouping)",
                        ct, threadId);
                    return i + 1;
                }

                // A character that UnknownCodeBlockParser.IsStart reports as the start of code
                // aborts parsing inside a group; any other character is skipped.
                if (UnknownCodeBlockParser.IsStart(ref text, c, i, cv))
                {
                    column++;
                    throw new CCParsingException("Incorrectly formatted grouping!");
                }

                column++;
            }

            // Running out of text before a GROUP_STOP means the group was never closed.
            throw new CCParsingException("Incorrectly formatted grouping!");
        }

        /// <summary>
        /// Returns position unchanged when the character there is not GROUP_START.
        /// </summary>
        public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct,
            string threadId)
        {
            char c = text[position];

            #region Braces
            if (!IsStart(ref text, c, position))
            {
                return position;
            }

            return ReadBlock(ref text, position, cv, ref lineNumber, ref column, ct, threadId);
            #endregion
        }

    }
}
