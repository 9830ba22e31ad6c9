/*
 * Reads one brace-delimited block from raw text into a CodeFlow, starting at a given index.
 * TryRead returns the index unchanged unless the character there is the block start; otherwise
 * ReadBlock appends a BlockStart part and walks the text, tracking line and column through ref
 * parameters. At each character that is not a space, dot or line break, it tries a fixed chain of
 * sub-readers. Each returns the index after what it consumed, or the same index when it does not
 * apply, and a nested block recurses through TryRead. The index after the block's own closing
 * brace is returned, and running out of text throws CCParsingException.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
    public static class CodeBlock
    {
        /// <summary>
        /// Only c is compared; text and position are not used.
        /// </summary>
        static bool IsStart(ref string text, char c, int position)
        {
            return c == Deffinitions.NON_OPERATORS.BLOCK_START;
        }

        static bool IsStop(ref string text, char c, int position)
        {
            return c == Deffinitions.NON_OPERATORS.BLOCK_STOP;
        }

        static int ReadBlock(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
        {
            // This handle is passed to LogCompletedAndUpdate only when the closing brace is found.
            var finger = CallsStack.Instance.Log("Reading code block...", ct, threadId);

            cv.AppendLineContent(CodePart.Define(Deffinitions.NON_OPERATORS.BLOCK_START.ToString(), CodePartType.BlockStart, position, lineNumber, column));
            column++;

            for (int i = position + 1; i < text.Length; i++)
            {
                var saveItemPos = i;
                var c = text[i];

                if (c == '\r' || c == '\n')
                {
                    // A CR followed by LF counts as one line break; i is moved onto the LF.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }

                    lineNumber++;
                    column = 1;
                } else if(c == Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE)
                {
                    cv.AppendLineContent(CodePart.Define( ".", CodePartType.DotSeparator, position, lineNumber, column));
                    column++;
                }
                else if ( c == ' ')
                {
                    column++;
                }
                else
                {

                    // Each reader returns the index after what it consumed. When that differs from
                    // saveItemPos, i is stepped back by one because the loop's i++ follows, so the
                    // next turn starts exactly at the returned index. Reading "abc" at i = 10
                    // returns 13, i becomes 12, and the loop moves to 13. The comment reader is
                    // tried first, so comment markers are consumed before the string, numeric and
                    // operator readers can see them.
                    i = CommentBlock.TryRead(ref text, i, cv, ref lineNumber, ref column, ct,threadId);
                    if (saveItemPos != i)
                    {
                        i--;
                        continue;
                    }

                        i = StringLiteral.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        i = NumericValue.TryRead(ref text, i, cv, ref lineNumber, ref column,ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        i = SquareBlock.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }


                        i = Operator.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        i = FunctionOrVariableName.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        i = Grouping.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        //nested CodeBlock
                        i = CodeBlock.TryRead(ref text, i, cv, ref lineNumber, ref column,ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        i = NamedParameterEnd.TryRead(ref text, i, cv, ref lineNumber, ref column, ct, threadId);
                        if (saveItemPos != i)
                        {
                            i--;
                            continue;
                        }

                        // Reached only when no reader claimed the character. Nested blocks consume
                        // their own closing braces, so this brace is this block's stop, and the
                        // index after it is returned.
                        if (IsStop(ref text, c, i))
                        {
                            cv.AppendLineContent(CodePart.Define(Deffinitions.NON_OPERATORS.BLOCK_STOP.ToString(), CodePartType.BlockStop, position, lineNumber, column));
                        column++;
                            CallsStack.Instance.LogCompletedAndUpdate(finger, "Reading code block (code block)", ct, threadId);
                            return i + 1;
                        }

                        // A character that UnknownCodeBlockParser.IsStart accepts at this point
                        // makes the whole block fail.
                        if (UnknownCodeBlockParser.IsStart(ref text, c, i, cv))
                        {
                          column++;
                          throw new CCParsingException("Incorrectly formatted code block!");
                        }

                        // Any other character is passed over with only the column advanced, so it
                        // adds no part.
                        column++;
                    }


            }


            // The text ended before this block's closing brace.
            throw new CCParsingException("Incorrectly formatted code block!");
        }

        /// <summary>
        /// position must lie inside text, since text[position] is read before any check.
        /// </summary>
        public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
        {
            var c = text[position];
            if (!IsStart(ref text, c, position))
                return position;

            return ReadBlock(ref text,position, cv, ref lineNumber, ref column,ct, threadId);
        }
    }
}
