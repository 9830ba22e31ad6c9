/*
 * Turns dotted names that begin with cct or @cct into calls that carry the joined name as a
 * string. A chain followed by the two-part static separator becomes typeToScript with the name,
 * then an instance dot. A chain preceded by new and followed by a group becomes a new of
 * TYPE_INSTANCE whose argument is typeToScriptFile with the name. A chain whose last name and
 * following part match one of two kind pairs collapses into one TypeName part holding
 * TYPE_INSTANCE. Separately, new calls of TYPE_INSTANCE whose string argument begins with cct. get
 * that string wrapped in typeToScriptFile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using RalveTra;
using static RalveTra.Deffinitions;

namespace BrileDex.TextParsers.SyntaxSugar
{
    /// <summary>
    /// Has no fields; Process works only on the list it is given.
    /// </summary>
    static class SSCCTTypeNames
    {
        #region static Methods        
        /// <summary>
        /// Preconditions: a dot is never the first part, since the part before it is read, and a
        /// new keyword reaching the else branch needs up to four parts after it. Inserted parts
        /// take their position from the chain's first dot or, in the else branch, from the part
        /// they wrap.
        /// </summary>
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {
            CodePart part;
            CodePart part2;
            StringBuilder sb;

            // Forward scan in which each rewrite sets i so that the increment resumes past the
            // name string it produced, so rewritten chains are not matched again.
            for (int i = 0; i < lineParts.Count; i++)
            {

                part = lineParts[i];

                if (part.CodePartType == CodePartType.DotSeparator)
                {
                    // A chain starts only where the part before the dot has the exact text cct or
                    // @cct.
                    if (IsBrileDexTypeStartingNamespace(lineParts[i - 1].String))
                    {
                        // The first dot's position is reused by every part this rewrite inserts.
                        CodePart dotPart = part;

                        // start is the index of cct itself, so the chain spans start to end
                        // inclusive.
                        int start = i - 1;

                        // Steps over dot-and-name pairs and needs two parts at j. When the chain
                        // runs to the last part, as with cct . A as the final three parts, the
                        // loop ends with no rewrite.
                        for (int j = i; j < lineParts.Count - 1; j += 2)
                        {
                            part = lineParts[j];
                            part2 = lineParts[j + 1];

                            // The chain ends at the first pair that is not a dot followed by a
                            // variable, function, attribute or unknown name. end is then the last
                            // name, and j is the first part past the chain.
                            if (part.CodePartType != CodePartType.DotSeparator
                                || !(part2.CodePartType == CodePartType.Name_Of_Variable
                                || part2.CodePartType == CodePartType.Name_Of_Function
                                || part2.CodePartType == CodePartType.Name_Of_Attribute
                                || part2.CodePartType == CodePartType.Name_Of_Function
                                || part2.CodePartType == CodePartType.Name_Of_Unknown))
                            {
                                int end = j - 1;

                                sb = new StringBuilder(string.Empty);

                                // Concatenates the raw text of every chain part, dots included, so
                                // the name string keeps the dots' own text between the names.
                                for (int x = start; x <= end; x++)
                                {
                                    sb.Append(lineParts[x].String);
                                }

                                var typeName = sb.ToString();

                                // The part right after the chain selects the rewrite: the static
                                // separator, a group start, or anything else.
                                part = lineParts[end + 1];

                                // The static separator arrives as two parts: a math operator
                                // holding DOT_SEPARATOR_STATIC[0] and a comparison operator
                                // holding DOT_SEPARATOR_STATIC[1]. Both must match.
                                if (part.CodePartType == CodePartType.Operator_Math)
                                {
                                    if (part.String == NON_OPERATORS.DOT_SEPARATOR_STATIC[0].ToString())
                                    {
                                        part2 = lineParts[end + 2];
                                        if (part2.CodePartType == CodePartType.Operator_Compare && part2.String == NON_OPERATORS.DOT_SEPARATOR_STATIC[1].ToString())
                                        {
                                            // Removes everything from the second separator part
                                            // back to cct, and lowers j once per removal.
                                            for (int x = end + 2; x >= start; x--)
                                            {
                                                part2 = lineParts[x];

                                                lineParts.RemoveAt(x);

                                                j--;
                                            }

                                            CodePart partInstance;

                                            // All five inserts go to start, each ahead of the
                                            // previous one. The final order is typeToScript, group
                                            // start, name string, group stop, instance dot, and
                                            // then the member that followed the separator.
                                            part = new CodePart()
                                            {
                                                CodePartType = CodePartType.DotSeparator,
                                                StartingColumn = dotPart.StartingColumn,
                                                StartingLinueNumber = dotPart.StartingLinueNumber,
                                                StartingPosition = dotPart.StartingPosition,
                                                String = NON_OPERATORS.DOT_SEPARATOR_INSTANCE.ToString()
                                            };

                                            partInstance = part;

                                            lineParts.Insert(start,
                                                             partInstance);

                                            // Each insert at start lies before j's target, so j is
                                            // raised by one to keep up.
                                            j++;

                                            part = new CodePart()
                                            {
                                                CodePartType = CodePartType.GroupStop,
                                                StartingColumn = dotPart.StartingColumn,
                                                StartingLinueNumber = dotPart.StartingLinueNumber,
                                                StartingPosition = dotPart.StartingPosition,
                                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString()
                                            };

                                            partInstance = part;

                                            lineParts.Insert(start,
                                                             partInstance);


                                            j++;


                                            // Worked numbers: with cct . A . B, the separator pair
                                            // and a member at 0 to 7, j is 5. Seven removals make
                                            // it -2 and five inserts make it 3, so the scan
                                            // resumes at 3, the inserted group stop.
                                            part = new CodePart()
                                            {
                                                CodePartType = CodePartType.Value_String,
                                                StartingColumn = dotPart.StartingColumn,
                                                StartingLinueNumber = dotPart.StartingLinueNumber,
                                                StartingPosition = dotPart.StartingPosition,
                                                String = typeName
                                            };

                                            partInstance = part;

                                            lineParts.Insert(start,
                                                             partInstance);

                                            j++;

                                            part = new CodePart()
                                            {
                                                CodePartType = CodePartType.GroupStart,
                                                StartingColumn = dotPart.StartingColumn,
                                                StartingLinueNumber = dotPart.StartingLinueNumber,
                                                StartingPosition = dotPart.StartingPosition,
                                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString()
                                            };

                                            partInstance = part;

                                            lineParts.Insert(start,
                                                             partInstance);


                                            j++;

                                            part = new CodePart()
                                            {
                                                CodePartType = CodePartType.Name_Of_Function,
                                                StartingColumn = dotPart.StartingColumn,
                                                StartingLinueNumber = dotPart.StartingLinueNumber,
                                                StartingPosition = dotPart.StartingPosition,
                                                String = "typeToScript"
                                            };

                                            partInstance = part;

                                            lineParts.Insert(start,
                                                             partInstance);


                                            j++;
                                        }

                                        // Also reached when the first separator part matches but
                                        // the second does not; the chain is then skipped unchanged
                                        // and the scan resumes at j.
                                        i = j - 1;

                                        break;
                                    }
                                }

                                // A chain followed by a group is rewritten only when new directly
                                // precedes it. At start 0, part2 falls back to the group start
                                // itself, whose kind never passes the new test.
                                if (part.CodePartType == CodePartType.GroupStart)
                                {
                                    part2 = start > 0 ? lineParts[start - 1] : part;

                                    if (part2.CodePartType == CodePartType.Name_Of_Function && part2.String == KEYWORDS.KEYW_NEW)
                                    {
                                        // Removes the group start, the chain and the new keyword,
                                        // from end + 1 down to start - 1. The arguments and
                                        // closing group that followed stay in place.
                                        for (int x = end + 1; x >= start - 1; x--)
                                        {
                                            part2 = lineParts[x];

                                            lineParts.RemoveAt(x);

                                            j--;
                                        }

                                        CodePart partInstance;

                                        // Eight inserts at start - 1 land in reverse order: new,
                                        // group start, TYPE_INSTANCE string, separator,
                                        // typeToScriptFile, group start, name string, group stop.
                                        // So new cct . A ( ) ends as new ( TYPE_INSTANCE separator
                                        // typeToScriptFile ( name ) ).
                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.GroupStop,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString()
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);

                                        j++;

                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.Value_String,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = typeName
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);

                                        j++;

                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.GroupStart,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = NON_OPERATORS.GOUPING.GROUP_START.ToString()
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);


                                        j++;

                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.Name_Of_Function,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = "typeToScriptFile"
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);


                                        j++;

                                        // The separator sits between the TYPE_INSTANCE argument
                                        // and the typeToScriptFile call.
                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.GroupSeparator,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = NON_OPERATORS.GOUPING.GROUP_SEPARATOR.ToString()
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);

                                        j++;

                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.Value_String,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = FUNDAMENTAL_TYPES.TYPE_INSTANCE
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);


                                        j++;

                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.GroupStart,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = NON_OPERATORS.GOUPING.GROUP_START.ToString()
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);


                                        j++;

                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.Name_Of_Function,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = KEYWORDS.KEYW_NEW
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start - 1,
                                                         partInstance);


                                        j++;


                                        // Worked numbers: with new cct . A ( ) at 0 to 5, j is 4;
                                        // five removals make it -1 and eight inserts make it 7.
                                        // The scan resumes at 7, the inserted group stop, ahead of
                                        // the original closing group.
                                        i = j - 1;

                                    }

                                }
                                else
                                {

                                    // Any other follower: part is the part after the chain and
                                    // part2 the chain's last name. Only an attribute name before a
                                    // variable name, or an unknown name before a function name, is
                                    // rewritten.
                                    CodePart partInstance;

                                    part = lineParts[j];
                                    part2 = lineParts[j - 1];
                                    if ((part2.CodePartType == CodePartType.Name_Of_Attribute && part.CodePartType == CodePartType.Name_Of_Variable) ||
                                        (part2.CodePartType == CodePartType.Name_Of_Unknown && part.CodePartType == CodePartType.Name_Of_Function))
                                    {

                                        // Removes only the chain, end down to start, and keeps the
                                        // part that follows it.
                                        for (int x = end; x >= start; x--)
                                        {
                                            part2 = lineParts[x];

                                            lineParts.RemoveAt(x);

                                            j--;
                                        }

                                        // The whole chain becomes one TypeName part whose text is
                                        // TYPE_INSTANCE; the joined name is not kept here. For
                                        // example, cct . X v at 0 to 3 becomes TYPE_INSTANCE v.
                                        part = new CodePart()
                                        {
                                            CodePartType = CodePartType.TypeName,
                                            StartingColumn = dotPart.StartingColumn,
                                            StartingLinueNumber = dotPart.StartingLinueNumber,
                                            StartingPosition = dotPart.StartingPosition,
                                            String = FUNDAMENTAL_TYPES.TYPE_INSTANCE
                                        };

                                        partInstance = part;

                                        lineParts.Insert(start,
                                                         partInstance);

                                        j++;
                                    }

                                }

                                // With the loop increment, the scan resumes at j, the first part
                                // after the chain or its replacement.
                                i = j - 1;


                                break;
                            }
                        }


                    }

                }
                else
                {

                    // For parts that are not dots: a new keyword, TYPE_INSTANCE as a TypeName
                    // part, a group start, and a string as the group's first part.
                    if (part.CodePartType == CodePartType.Name_Of_Function
                             && part.String == KEYWORDS.KEYW_NEW
                             && lineParts[i + 1].CodePartType == CodePartType.TypeName
                             && lineParts[i + 1].String == FUNDAMENTAL_TYPES.TYPE_INSTANCE
                             && lineParts[i + 2].CodePartType == CodePartType.GroupStart
                             && lineParts[i + 3].CodePartType == CodePartType.Value_String)
                    {
                        // Only a string beginning with cct. and not with SCRIPT_NAME_SERPARATOR is
                        // wrapped. For example, new TYPE_INSTANCE ( "cct.A" ) becomes new
                        // TYPE_INSTANCE ( typeToScriptFile ( "cct.A" ) ).
                        if (!lineParts[i + 3].String.StartsWith(NON_OPERATORS.SCRIPT_NAME_SERPARATOR.ToString())
                                    && lineParts[i + 3].String.StartsWith("cct."))
                        {
                            //Add group stop
                            CodePart codePart = lineParts[i + 3];

                            CodePart partGroupStop = new CodePart()
                            {
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = codePart.StartingColumn,
                                StartingLinueNumber = codePart.StartingLinueNumber,
                                StartingPosition = codePart.StartingPosition,
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString()
                            };

                            // The stop after the string goes in first, at i + 4, so the two later
                            // inserts at i + 3 do not move its target.
                            lineParts.Insert(i + 3 + 1,
                                             partGroupStop);


                            codePart = lineParts[i + 2];

                            CodePart partGroupStart = new CodePart()
                            {
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = codePart.StartingColumn,
                                StartingLinueNumber = codePart.StartingLinueNumber,
                                StartingPosition = codePart.StartingPosition,
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString()
                            };

                            // The group start and then the function name both go to i + 3, just
                            // after the original group start, so the name ends up in front of the
                            // new group start.
                            lineParts.Insert(i + 2 + 1,
                                             partGroupStart);


                            CodePart partName = new CodePart()
                            {
                                CodePartType = CodePartType.Name_Of_Function,
                                StartingColumn = codePart.StartingColumn,
                                StartingLinueNumber = codePart.StartingLinueNumber,
                                StartingPosition = codePart.StartingPosition,
                                String = "typeToScriptFile"
                            };

                            lineParts.Insert(i + 2 + 1,
                                             partName);

                            // After the increment, scanning resumes at the inserted group start,
                            // past new, the type part, the original group start and the function
                            // name.
                            i = i + 3;

                            continue;
                        }

                    }


                    // The same wrapping for the layout where the type is a string argument: new,
                    // group start, TYPE_INSTANCE string, separator, string.
                    // SSAlternateNew_CSharpStyle.Process produces this layout when the type it
                    // reads is named TYPE_INSTANCE.
                    if (part.CodePartType == CodePartType.Name_Of_Function
                        && part.String == KEYWORDS.KEYW_NEW
                        && lineParts[i + 1].CodePartType == CodePartType.GroupStart
                        && lineParts[i + 2].CodePartType == CodePartType.Value_String
                        && lineParts[i + 2].String == FUNDAMENTAL_TYPES.TYPE_INSTANCE
                        && lineParts[i + 3].CodePartType == CodePartType.GroupSeparator
                        && lineParts[i + 4].CodePartType == CodePartType.Value_String
                        )
                    {
                        // Uses the same cct. and SCRIPT_NAME_SERPARATOR test as the first layout.
                        if (!lineParts[i + 4].String.StartsWith(NON_OPERATORS.SCRIPT_NAME_SERPARATOR.ToString())
                            && lineParts[i + 4].String.StartsWith("cct."))
                        {
                            //Add group stop
                            CodePart codePart = lineParts[i + 4];

                            CodePart partGroupStop = new CodePart()
                            {
                                CodePartType = CodePartType.GroupStop,
                                StartingColumn = codePart.StartingColumn,
                                StartingLinueNumber = codePart.StartingLinueNumber,
                                StartingPosition = codePart.StartingPosition,
                                String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString()
                            };

                            // The stop goes after the string at i + 5, then the group start and
                            // function name go at i + 4, right after the separator, giving new (
                            // TYPE_INSTANCE separator typeToScriptFile ( string ) ).
                            lineParts.Insert(i + 4 + 1,
                                             partGroupStop);


                            codePart = lineParts[i + 3];

                            CodePart partGroupStart = new CodePart()
                            {
                                CodePartType = CodePartType.GroupStart,
                                StartingColumn = codePart.StartingColumn,
                                StartingLinueNumber = codePart.StartingLinueNumber,
                                StartingPosition = codePart.StartingPosition,
                                String = NON_OPERATORS.GOUPING.GROUP_START.ToString()
                            };

                            lineParts.Insert(i + 3 + 1,
                                             partGroupStart);


                            CodePart partName = new CodePart()
                            {
                                CodePartType = CodePartType.Name_Of_Function,
                                StartingColumn = codePart.StartingColumn,
                                StartingLinueNumber = codePart.StartingLinueNumber,
                                StartingPosition = codePart.StartingPosition,
                                String = "typeToScriptFile"
                            };

                            lineParts.Insert(i + 3 + 1,
                                             partName);

                            // Moves i to the separator, so the increment continues at the inserted
                            // typeToScriptFile part.
                            i = i + 3;
                        }
                    }
                }
            }
        }
        #endregion


        #region Static helper methods

        #region IsBrileDexStartingNamespace

        static bool IsBrileDexTypeStartingNamespace(string value)
        {
            if (value == "cct")
            {
                return true;
            }
            if (value == "@cct")
            {
                return true;
            }

            return false;
        }
        #endregion

        #endregion
    }
}
