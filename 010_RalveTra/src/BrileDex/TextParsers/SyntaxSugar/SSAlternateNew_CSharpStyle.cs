/*
 * Rewrites C#-style object creation in a tokenized line so that the type becomes the first
 * argument of the new call. A new keyword, its type and an argument group become new, the group
 * start, the type's text as a string part, a separator when arguments follow, and then the
 * original arguments. Process walks the list from the end and reads the type with
 * FlowParserHelpers.TypeReader, through a CodeFlow that holds this same list. Every edit is made
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Exceptions;
using BrileDex.FlowParsers;
using RalveTra;
using static RalveTra.Deffinitions;

namespace BrileDex.TextParsers.SyntaxSugar
{
    using CodeBlock = BrileDex.FlowParsers.CodeBlock;
    using FlowParserHelpers = BrileDex.FlowParsers.FlowParserHelpers;

    static class SSAlternateNew_CSharpStyle
    {
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {


            CodePart part, part2;

            CodeFlow codeFlow = new CodeFlow();

            // LineParts is given the caller's list itself, so TypeReader.Read works on the same
            // parts that the removals and inserts below change.
            codeFlow.LineParts = lineParts;

            //Check for word new
            for (int i = lineParts.Count - 1; i > -1; i--)
            {
                var lp = lineParts[i];

                // Scanning from the end means parts inserted after index i are never visited
                // again. The read at i + 1 expects at least one part after the keyword.
                if (lp.CodePartType == CodePartType.Name_Of_Function && lp.String == KEYWORDS.KEYW_NEW)
                {
                    part = lineParts[i + 1];
                    if (part.CodePartType == CodePartType.TypeName)
                    {

                        var newCodeBlock = new CodeBlock();

                        newCodeBlock.StartPosition = i;
                        newCodeBlock.StopPosition = lineParts.Count;

                        var lastPosition = i + 1;

                        ValueTypeDef vd;

                        // lastPosition starts at the type's first part and is advanced by ref. The
                        // removal below treats the returned value as the index of the first part
                        // past the type.
                        FlowParserHelpers.TypeReader.Read(newCodeBlock, codeFlow, null, ct, threadId, ref lastPosition, out vd);

                        var t = vd.TypeName;

                        // Removes the type's parts, i + 1 through lastPosition - 1; for example, i
                        // = 0 and lastPosition = 3 removes indices 1 and 2. The part that follows
                        // must then be the literal (.
                        lineParts.RemoveRange(i + 1, lastPosition - i- 1);

                        if (lineParts[i + 1].String != "(")
                        {
                            throw new CCParsingException("Incorrectly formatted \"new\" expression !");
                        }

                        // The type's text becomes a string part placed just inside the group, and
                        // it takes the source position of the (.
                        part = new CodePart()
                        {
                            String = t,
                            CodePartType = CodePartType.Value_String,
                            StartingColumn = lineParts[i + 1].StartingColumn,
                            StartingLinueNumber = lineParts[i + 1].StartingLinueNumber,
                            StartingPosition = lineParts[i + 1].StartingPosition
                        };

                        lineParts.Insert(i + 2
                                            , part);


                        // Index i + 3 now holds the part after the inserted string; anything other
                        // than ) means arguments follow and need a separator. So new Foo(x) ends
                        // as new ( "Foo" separator x ), while new Foo() ends as new ( "Foo" ).
                        if (lineParts[i + 3].String != ")")
                        {
                            part = new CodePart()
                            {
                                String = NON_OPERATORS.GOUPING.GROUP_SEPARATOR.ToString(),
                                CodePartType = CodePartType.GroupSeparator,
                                StartingColumn = lineParts[i + 3].StartingColumn,
                                StartingLinueNumber = lineParts[i + 3].StartingLinueNumber,
                                StartingPosition = lineParts[i + 3].StartingPosition
                            };
                            part2 = part;

                            lineParts.Insert(i + 3
                                            , part2);
                        }
                    }
                }
            }
        }
        }
}
