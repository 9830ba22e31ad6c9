/*
 * Recognises a directive, a line comment or a group comment at a given index and appends it to a
 * CodeFlow as a Directive or Comment part. The return value is the index to continue from.
 * Returning the same index means nothing was read, which tells CodeBlock's reader chain to try its
 * next reader. The directive marker is tested first, then the line comment marker, then the group
 * comment marker. Line number and column are updated through ref parameters in the branches that
 * consume line breaks.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System.Threading;

namespace BrileDex.TextParsers
{
    public static class CommentBlock
    {
        public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, CancellationToken ct, string threadId)
        {
            if (!Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.COMMENTING.LINE_START) && 
                !Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.COMMENTING.DIRECTIVE_START)
                && !Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.COMMENTING.GROUP_START))
                    return position;

            var finger = CallsStack.Instance.Log("Reading comment line...", ct,threadId);

            var buffer = "";
            var length = text.Length;
            var lastEntry = text.Length - 1;
            var column_local = column;
            var lineNumber_local = lineNumber;

            // Runs to the first line break or to the last character of the text. The part keeps
            // the marker; at the last character it keeps that character too, and otherwise it
            // stops before the break. A CR LF pair is consumed as one break and the index after it
            // is returned, so the caller resumes on the next line. A directive starting on the
            // last character has nothing to scan and falls through to return position unchanged.
            if (Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.COMMENTING.DIRECTIVE_START))
            {
                for (int i = position + 1; i < length; i++)
                {
                    var c = text[i];

                    if (c == '\r' || c == '\n' || i == lastEntry)
                    {
                        if (i == lastEntry)
                        {
                            buffer = text.Substring(position);
                        }
                        else
                        {
                            
                            buffer = text.Substring(position, i - position);
                        }
                        cv.AppendLineContent(CodePart.Define(buffer, CodePartType.Directive, position, lineNumber, column));

                        if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        {
                            i++;
                        }

                        lineNumber++;
                        column = 1;
                        CallsStack.Instance.LogCompletedAndUpdate(finger, "Reading comment line: //" + buffer, ct, threadId);

                        return i + 1;
                    }
                }
            }
            else if (Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.COMMENTING.LINE_START))
            {
                // The text after the two-character marker, up to the line break, becomes the part.
                // The index of the break itself is returned, so the caller reads the break and
                // counts the line. If the text ends first, the rest of it is taken and text.Length
                // is returned.
                for (int i = position + 2; i < length; i++)
                {
                    var c = text[i];
                    
                    if (c == '\r' || c == '\n')
                    {
                        buffer = text.Substring(position + 2, i - position - 2);
                        cv.AppendLineContent(CodePart.Define(buffer, CodePartType.Comment, position, lineNumber, column));

                        CallsStack.Instance.LogCompletedAndUpdate(finger, "Reading comment line: //" + buffer, ct, threadId);
                        return i;
                    }
                }
                buffer = text.Substring(position + 2);
                cv.AppendLineContent(CodePart.Define(buffer, CodePartType.Comment, position, lineNumber, column));
                CallsStack.Instance.LogCompletedAndUpdate(finger, "Reading comment line: //" + buffer, ct,threadId);
                return text.Length;
            }
            else if (Deffinitions.IsItThere(text, position, Deffinitions.NON_OPERATORS.COMMENTING.GROUP_START))
            {
                // The part's text starts two characters after position and ends just before the
                // stop marker, and i + 2 is returned to step over that marker. With the start
                // marker at 0 and the stop marker found at 6, the text is characters 2 to 5 and 8
                // is returned. The part keeps the line and column saved at entry, while the ref
                // values follow the line breaks inside. Without a stop marker, position is
                // returned unchanged.
                column = column + Deffinitions.NON_OPERATORS.COMMENTING.GROUP_START.Length;
                for (int i = position + 3; i < text.Length; ++i)
                {
                    column++;
                    var c = text[i];

                    if (c == '\r' || c == '\n')
                    {
                        if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        {
                            i++;
                        }

                        lineNumber++;
                        column = 0;
                    }
                    else if (Deffinitions.IsItThere(text, i, Deffinitions.NON_OPERATORS.COMMENTING.GROUP_STOP))
                    {
                        buffer = text.Substring(position + 2, i - position - 2);
                        cv.AppendLineContent(CodePart.Define(buffer, CodePartType.Comment, position, lineNumber_local, column_local));
                        column += 2;
                        CallsStack.Instance.LogCompletedAndUpdate(finger, "Reading comment line: //" + buffer, ct,threadId);
                        return i + 2;
                    }
                }
            }

            CallsStack.Instance.LogCompletedAndUpdate(finger, "Reading comment line: (no comment)", ct,threadId);
            return position;
        }
    }
}
