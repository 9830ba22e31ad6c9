/*
 * Rewrites a function declaration that opens with two '<' comparison tokens and closes with two
 * '>' comparison tokens into braced form, in place in a line's token list. For each '<' '<' pair,
 * found scanning backwards, it locates the parameter group or the NamedParamterEnd that opens the
 * body, and turns that NamedParamterEnd into '{'. It turns the last '>' '>' pair after it into '}'
 * and ';'. It adds an empty '(' ')' when no group was written and a 'void' TypeName when no type
 * was written, then removes the '<' pair. Malformed input throws CCParsingException.
 */
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.TextParsers.SyntaxSugar
{
    class SSAlternateFunctionDeclaration_PyCupStyle
    {
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {
            var cv = new CodeFlow();
            cv.LineParts = lineParts;
            CodePart cp, cpp, cppp, cpppp, cppppp, cpppppp;

            //PyCupFunctionDeclaration
            for (int i = lineParts.Count - 1; i > -1; i--)
            {
                // Every insert and removal below happens at index i or later, so tokens before i
                // keep their indices for later passes.
                cpp = lineParts[i];
                if (cpp.CodePartType != CodePartType.Operator_Compare) continue;
                if (cpp.String != "<") continue;
                if (lineParts[i + 1].CodePartType != CodePartType.Operator_Compare) continue;
                if (lineParts[i + 1].String != "<") continue;

                // we have pycupFunctionDeclaration statement
                // look for end of compund declaration group ][<<
                // it can be one of
                // >
                //| ><<
                //| ]><<
                //| )><<
                //| ] ><<

                int GroupStartIndex = -1;
                // The search starts at i + 3, so the token right after the '<' pair is never taken
                // as the group. The first GroupStart or NamedParamterEnd after that marks where
                // the name ends.
                for (int n = i + 3; n < lineParts.Count; n++)
                {
                    cppp = lineParts[n];
                    if (cppp.CodePartType == CodePartType.GroupStart || cppp.CodePartType == CodePartType.NamedParamterEnd)
                    {
                        GroupStartIndex = n;
                        break;
                    }
                }

                if (GroupStartIndex == -1)
                {
                    throw new BrileDex.Exceptions.CCParsingException("Incorreclty formatted PyCup function declaration!");
                }

                cppp = lineParts[GroupStartIndex];
                int listTypeEnd = GroupStartIndex;
                int functionNameInd;

                if (cppp.CodePartType == CodePartType.GroupStart)
                {
                    // Counts opening and closing groups from the first GroupStart; the GroupStop
                    // that balances them ends the parameter list. For example, in '( ( ) )' that
                    // is the second ')'.
                    int calcCount = 0;
                    int trueCount = 0;

                    for (int n = GroupStartIndex; n < lineParts.Count; n++)
                    {
                        cpppp = lineParts[n];
                        if (cpppp.CodePartType == CodePartType.GroupStart)
                        {
                            calcCount++;
                        }
                        else if (cpppp.CodePartType == CodePartType.GroupStop)
                        {
                            trueCount++;
                            if (trueCount == calcCount)
                            {
                                listTypeEnd = n;
                                break;
                            }
                        }
                    }
                    if (listTypeEnd == GroupStartIndex)
                    {
                        throw new BrileDex.Exceptions.CCParsingException("Incorreclty formatted PyCup function declaration!");
                    }
                    cpppp = lineParts[listTypeEnd];
                    // A NamedParamterEnd is required right after the balancing GroupStop, and it
                    // is the token later turned into '{'.
                    functionNameInd = listTypeEnd + 1;
                    cpppppp = lineParts[functionNameInd];
                    if (cpppppp.CodePartType != CodePartType.NamedParamterEnd)
                    {
                        throw new BrileDex.Exceptions.CCParsingException("Incorreclty formatted PyCup function declaration!");
                    }
                }
                else
                {
                    // Without a group, the found NamedParamterEnd is both the list end and the
                    // future '{', so all three indices are equal; the check below relies on this.
                    functionNameInd = listTypeEnd;
                    cpppp = lineParts[listTypeEnd];
                    cpppppp = lineParts[functionNameInd];
                }

                // look for the } and ;
                int LastLineStopIndex = -1;
                cppppp = null;
                // The loop does not stop at the first match, so the last '>' '>' pair on the line
                // is the one used.
                for (int n = functionNameInd + 1; n < lineParts.Count; n++)
                {
                    cppppp = lineParts[n];
                    if (cppppp.CodePartType != CodePartType.Operator_Compare) continue;
                    if (cppppp.String != ">") continue;
                    cpppp = lineParts[n - 1];

                    if (cpppp.CodePartType != CodePartType.Operator_Compare) continue;
                    if (cpppp.String != ">") continue;
                    
                    LastLineStopIndex = n;
                }

                if (LastLineStopIndex == -1)
                {
                    throw new BrileDex.Exceptions.CCParsingException("Incorreclty formatted PyCup function declaration!");
                }

                cppppp = lineParts[LastLineStopIndex - 1];
                cppppp.CodePartType = CodePartType.BlockStop;
                cppppp.String = "}";
                cppppp = lineParts[LastLineStopIndex];
                cppppp.CodePartType = CodePartType.LineStop;
                cppppp.String = ";";

                // look for the 1st {
                cpppppp.CodePartType = CodePartType.BlockStart;
                cpppppp.String = "{";

                // No parameter group: the token before the NamedParamterEnd becomes the function
                // name. ')' is inserted first, and '(' at the same index pushes it right, giving
                // name ( ) {. Both copy the name's position.
                if (GroupStartIndex == listTypeEnd && listTypeEnd == functionNameInd)
                {
                    lineParts[GroupStartIndex - 1].CodePartType = CodePartType.Name_Of_Function;
                    cp = new CodePart();
                    cp.String = ")";
                    cp.CodePartType = CodePartType.GroupStop;
                    cp.StartingColumn = lineParts[GroupStartIndex - 1].StartingColumn;
                    cp.StartingLinueNumber = lineParts[GroupStartIndex - 1].StartingLinueNumber;
                    cp.StartingPosition = lineParts[GroupStartIndex - 1].StartingPosition;
                    lineParts.Insert(GroupStartIndex, cp);
                    cp = new CodePart();
                    cp.String = "(";
                    cp.CodePartType = CodePartType.GroupStart;
                    cp.StartingColumn = lineParts[GroupStartIndex - 1].StartingColumn;
                    cp.StartingLinueNumber = lineParts[GroupStartIndex - 1].StartingLinueNumber;
                    cp.StartingPosition = lineParts[GroupStartIndex - 1].StartingPosition;
                    lineParts.Insert(GroupStartIndex, cp);
                }


                // Only the name sits between the '<' pair and the group, so no type was written
                // and 'void' goes before the name. This insert lies after i + 1, so the final
                // removals still hit the '<' tokens.
                if (GroupStartIndex == i + 3)
                {
                    cp = new CodePart();
                    cp.String = "void";
                    cp.CodePartType = CodePartType.TypeName;
                    cp.StartingColumn = lineParts[GroupStartIndex - 1].StartingColumn;
                    cp.StartingLinueNumber = lineParts[GroupStartIndex - 1].StartingLinueNumber;
                    cp.StartingPosition = lineParts[GroupStartIndex - 1].StartingPosition;
                    lineParts.Insert(GroupStartIndex - 1, cp);
                }

                else
                {
                    // With more tokens before the name, 'void' is added only when none of them,
                    // from i + 1 to just before the name, is a TypeName.
                    bool contains2 = false;

                    for (int ee = i + 1; ee < GroupStartIndex - 1; ee++)
                    {
                        if (lineParts[ee].CodePartType != CodePartType.TypeName) continue;
                        contains2 = true;
                        break;
                    }
                    if (!contains2)
                    {
                        cp = new CodePart();
                        cp.String = "void";
                        cp.CodePartType = CodePartType.TypeName;
                        cp.StartingColumn = lineParts[GroupStartIndex - 1].StartingColumn;
                        cp.StartingLinueNumber = lineParts[GroupStartIndex - 1].StartingLinueNumber;
                        cp.StartingPosition = lineParts[GroupStartIndex - 1].StartingPosition;
                        lineParts.Insert(GroupStartIndex - 1, cp);



                        // Only when 'void' was added, index brackets before the name are retyped
                        // as attributes. Each IndexerStop becomes AttributeStop, the tokens back
                        // to its IndexerStart become Name_Of_Attribute, and the IndexerStart
                        // becomes AttributeStart. lastAtt stops the next backward walk at the
                        // previous attribute, and meeting another IndexerStop on the way back
                        // throws.
                        int lastAtt = i;


                        for (int ii = i; ii < GroupStartIndex - 1; ii++)
                        {
                            if (lineParts[ii].CodePartType == CodePartType.IndexerStop)
                            {

                                lineParts[ii].CodePartType = CodePartType.AttributeStop;
                                for (int iii = ii - 1; iii >= lastAtt; iii--)
                                {
                                    cpp = lineParts[iii];
                                    if (cpp.CodePartType == CodePartType.IndexerStop)
                                    {
                                        throw new Exception("Nested attributes not supported!");
                                    }
                                    if (cpp.CodePartType == CodePartType.IndexerStart)
                                    {

                                        cpp.CodePartType = CodePartType.AttributeStart;
                                        lastAtt = ii;
                                        break;
                                    }
                                    else cpp.CodePartType = CodePartType.Name_Of_Attribute;
                                }

                            }
                        }
                    }
                }

                // Both removals use i, because the first shifts the second '<' into its place.
                // Doing them last keeps every index used above valid.
                lineParts.RemoveAt(i);
                lineParts.RemoveAt(i);

                
            }
        }
    }
}
