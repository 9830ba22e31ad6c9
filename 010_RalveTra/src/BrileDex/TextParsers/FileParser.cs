/*
 * Turns script source text into a CodeFlow of typed parts and then runs its analysis. Parse walks
 * the text once, handling line breaks, spaces and dots itself and offering every other position to
 * a fixed chain of TryRead readers. Each reader either returns the position unchanged, meaning no
 * match, or appends parts to the shared CodeFlow and returns the index after what it consumed,
 * updating lineNumber and column through ref. The first reader that advances wins, so the order of
 * the chain decides how text that several readers could take is classified.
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
    public static class FileParser
    {
        /// <summary>
        /// Parse given string according to BrileDex rules.
        /// </summary>
        /// <param name="content">String to parse.</param>
        public static CodeFlow Parse(string content, CancellationToken ct, string threadId)
        {
            // Tabs become four spaces, so each counts as four columns. Content must be non-empty,
            // because the first character is read before the loop condition is checked.
            content = content.Replace('\t'.ToString(), "    ");
            int position = 0;
            int lineNumber = 1;
            int column = 1;
            var cv = new CodeFlow();

            char c;
            do
            {
                c = content[position];

                if (c == '\r' || c == '\n')
                {
                    // A "\r\n" pair counts as a single line break.
                    if (c == '\r' && position + 1 < content.Length && content[position + 1] == '\n')
                        position++;
                    lineNumber++;
                    column = 1;
                    position++;
                    continue;
                }
                else if (c == ' ')
                {
                    column++;
                    position++;
                    continue;
                }
                else if (c == Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE)
                {
                    // A dot becomes its own DotSeparator part here, before any reader sees it.
                    cv.AppendLineContent(CodePart.Define(
                        ".", CodePartType.DotSeparator, position, lineNumber, column
                        ));

                    column++;
                    position++;
                    continue;
                }

                int positionOut;
                // Comments are tried first and string literals second, so text consumed by either
                // is never offered to the later readers.
                positionOut = CommentBlock.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = StringLiteral.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = WellKnownAttribute.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                // Numbers are tried before names. FunctionOrVariableName would reject a digit as
                // the first character anyway.
                positionOut = NumericValue.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = SquareBlock.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = Operator.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = FunctionOrVariableName.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    //Function name
                    position = positionOut;
                    continue;
                }

                positionOut = Grouping.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = CodeBlock.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                positionOut = NamedParameterEnd.TryRead(ref content, position, cv, ref lineNumber, ref column, ct, threadId);
                if (position != positionOut)
                {
                    position = positionOut;
                    continue;
                }

                //Last chance: Script code.
                if (UnknownCodeBlockParser.IsStartInModule(ref content, c, position, cv))
                {
                    //Error
                    int charsBefore = 100;
                    // No reader matched, and UnknownCodeBlockParser.IsStartInModule reports code
                    // at this character, so parsing stops with up to 100 characters of context on
                    // each side. For example, at position 30 in a 50-character text, before holds
                    // characters 0 to 29 and after holds the 19 characters from 31 to the end.
                    if (position < charsBefore)
                        charsBefore = position;
                    int fromPosition = position - charsBefore;
                    string before = content.Substring(fromPosition, charsBefore);
                    int charsAfter = 100;
                    if (content.Length - position - 1 < charsAfter)
                        charsAfter = content.Length - position - 1;
                    int afterFromPosition = position + 1;
                    string after = content.Substring(afterFromPosition, charsAfter);
                    throw new System.FormatException(
                        $"Unexpected character '{c}' in \r\n [...]{before}  ==> {c} <== {after}[...] "
                        );
                }

                // Any other unmatched character is skipped and moves the column on by one.
                column++;
                position++;
            }
            while (position < content.Length);

            // Analysis runs once, over the complete CodeFlow, after every part has been appended.
            cv.Analyse(ct, threadId);

            return cv;
        }
    }
}
