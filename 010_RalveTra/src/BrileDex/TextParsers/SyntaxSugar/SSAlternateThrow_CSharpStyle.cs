/*
 * Rewrites the throw keyword in a tokenized line into a call with a parenthesized argument. A bare
 * throw before a line stop becomes a new of the TYPE_EXCEPTION string with an empty message; a
 * throw followed by a string becomes the same construction with that string as the message. Any
 * other operand is wrapped in a group that closes before the nearest recorded line stop after it,
 * and a throw already followed by a group start is left alone. The list is edited in place and
 * scanned from the end, so inserts after the current index never shift parts still to be visited.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Exceptions;
using RalveTra;
using static RalveTra.Deffinitions;

namespace BrileDex.TextParsers.SyntaxSugar
{
    /// <summary>
    /// Has no fields; all state lives in the list passed to Process.
    /// </summary>
    class SSAlternateThrow_CSharpStyle
    {
        /// <summary>
        /// Every part inserted here copies its line, column and position from the part that first
        /// followed the keyword, because each one reads them from whatever currently sits at i + 1.
        /// </summary>
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {

            CodeFlow cf;
            cf = new CodeFlow();
            cf.LineParts = lineParts;
            CodePart part, part2;
            // Holds the index of the most recently seen line stop; scanning backward, at the
            // moment it is recorded this is the first line stop at or after the current index. It
            // stays -1 until a line stop is seen, and the last branch rejects that value.
            int lastLine = -1;

            for (int i = lineParts.Count - 1; i > -1; i--)
            {

                part = lineParts[i];

                if (part.CodePartType == CodePartType.LineStop)
                {
                    lastLine = i;
                }

                // Only a throw tokenized as a function name is rewritten, and its operand is read
                // at i + 1.
                if (part.CodePartType == CodePartType.Name_Of_Function && part.String == KEYWORDS.KEYW_THROW)
                {
                    part = lineParts[i + 1];
                    // An operand that already begins with a group start is taken as call form and
                    // left unchanged.
                    if (part.CodePartType != CodePartType.GroupStart)
                    {
                       
                        // Bare throw: each of the eight inserts below goes to i + 1 and pushes the
                        // earlier ones right, so they end in reverse order: group start, new,
                        // group start, TYPE_EXCEPTION string, separator, empty string, group stop,
                        // group stop, then the original line stop.
                        if (part.CodePartType == CodePartType.LineStop)
                        {


                            // Inserted first, so it ends up last and closes the outer group just
                            // before the line stop.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString(),
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // Closes the inner group opened after new.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString(),
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);

                            // Empty message text, which becomes the second argument of new.
                            part = new CodePart()
                            {
                                String = "",
                                CodePartType = CodePartType.Value_String,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // Separates the type string from the message string.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_SEPARATOR.ToString(),
                                CodePartType = CodePartType.GroupSeparator,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // The type argument of new, written as a string part, the same kind of
                            // part SSAlternateNew_CSharpStyle.Process writes for a type name.
                            part = new CodePart()
                            {
                                String = FUNDAMENTAL_TYPES.TYPE_EXCEPTION,
                                CodePartType = CodePartType.Value_String,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // Opens the argument group of new.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString(),
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);

                            // Inserted as a function-name part, the kind that the new checks in
                            // SSAlternateNew_CSharpStyle and SSCCTTypeNames match.
                            part = new CodePart()
                            {
                                String = KEYWORDS.KEYW_NEW,
                                CodePartType = CodePartType.Name_Of_Function,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // Inserted last, so it sits right after throw and opens the group that
                            // the first group stop closes.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString(),
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);

                        }
                        else if (part.CodePartType == CodePartType.Value_String)
                        {
                           

                            // String operand: two group stops go to i + 2, right after the string,
                            // then five parts go to i + 1 in reverse order. The result is throw (
                            // new ( TYPE_EXCEPTION separator "text" ) ).
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString(),
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            // Both stops use i + 2 so that the string at i + 1 stays in front of
                            // them; the second insert pushes the first one right.
                            lineParts.Insert(i + 2
                                            , part2);


                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString(),
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 2
                                            , part2);


                            // From here on, inserts go to i + 1, ahead of the string, so this
                            // separator, added first, ends directly before it.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_SEPARATOR.ToString(),
                                CodePartType = CodePartType.GroupSeparator,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // Type argument, which lands between the inner group start and the
                            // separator.
                            part = new CodePart()
                            {
                                String = FUNDAMENTAL_TYPES.TYPE_EXCEPTION,
                                CodePartType = CodePartType.Value_String,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString(),
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);

                            // Function-name part for new, placed between the two group starts.
                            part = new CodePart()
                            {
                                String = KEYWORDS.KEYW_NEW,
                                CodePartType = CodePartType.Name_Of_Function,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                            // Outer group start, which ends up directly after throw.
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString(),
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            lineParts.Insert(i + 1
                                            , part2);


                        }
                        else
                        {
                            // Any other operand, such as a variable or a call, becomes throw (
                            // operand ) with the closing group placed before the recorded line
                            // stop. When no line stop has been seen there is nowhere to close the
                            // group, so parsing fails.
                            if (lastLine <0)
                            {
                                throw new CCParsingException("Incorreclty formatted \"throw\" expression !");
                            }
                            
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString(),
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            // The group stop goes in at lastLine first because lastLine lies after
                            // i; inserting at i + 1 first would shift the line stop one place
                            // right. For example, throw x ; at 0, 1, 2 gives throw x ) ; and then
                            // throw ( x ) ;.
                            lineParts.Insert(lastLine
                                        , part2);

                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString(),
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = lineParts[i + 1].StartingColumn,
                                StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                                StartingPosition = lineParts[i + 1].StartingPosition
                            };

                            part2 = part;

                            // Opens the group directly after throw, in front of the operand's
                            // first part.
                            lineParts.Insert(i + 1
                                            , part2);
                        }
                    }
                }
            }
        }
    }
}
