/*
 * Holds one flat, source-ordered list of CodePart tokens and refines their types in place. Tokens
 * are appended one at a time. Analyse then drops comment and directive parts, classifies unknown
 * names by the part to their right, and runs four marking passes in a fixed order that each later
 * pass depends on. It then hands the same list to a fixed chain of syntax-sugar processors. Get,
 * Count and GetCodeView only read the list.
 */
using BrileDex.Exceptions;
using RalveTra;
using static RalveTra.Deffinitions;
using BrileDex.TextParsers.SyntaxSugar;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace BrileDex
{
    public class CodeFlow
    {

        /// <summary>
        /// Every pass rewrites CodePartType on these shared objects, and RemoveComments removes
        /// entries, so an index taken before Analyse does not point at the same part after it.
        /// </summary>
        public List<CodePart> LineParts { get; set; } = new List<CodePart>();

        public CodePart Get(int index)
        {
            return LineParts[index];
        }

        /// <summary>
        /// Joins the String of each part from start to stop, both inclusive, with nothing placed
        /// between them. Start 2 and stop 4 join parts 2, 3 and 4, and an index outside the list
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetCodeView(int start, int stop)
        {
            StringBuilder sb = new StringBuilder();

            for (int C = start; C < stop + 1; C++)
                sb.Append(LineParts[C].String);

            return sb.ToString();
        }

        public int Count()
        {
            return LineParts.Count;
        }

        public void AppendLineContent(CodePart codePart)
        {
            LineParts.Add(codePart);
        }

        /// <summary>
        /// Classifies each name still typed Name_Of_Unknown by the part after it. The last part in
        /// the list becomes a variable, a name before GroupStart becomes a function, a name before
        /// another unknown name becomes an attribute, and a name before anything else becomes a
        /// variable. For parts [Unknown x, Unknown y, Operator], x becomes Name_Of_Attribute, and
        /// y, followed by an operator, becomes Name_Of_Variable. The token and thread id are only
        /// passed on to the processors.
        /// </summary>
        public void Analyse(CancellationToken ct, string threadId)
        {
            RemoveComments();

            for (int C = 0; C < LineParts.Count; C++)
            {
                if (LineParts[C].CodePartType == CodePartType.Keyword)
                {
                    // The new and throw keywords are retyped as function names and skip the name
                    // checks below.
                    if (LineParts[C].String == KEYWORDS.KEYW_NEW || LineParts[C].String == KEYWORDS.KEYW_THROW)
                    {
                        LineParts[C].CodePartType = CodePartType.Name_Of_Function;
                        continue;
                    }
                }

                if (LineParts[C].CodePartType == CodePartType.Name_Of_Unknown)
                {
                    if (C + 1 == LineParts.Count)
                    {
                        LineParts[C].CodePartType = CodePartType.Name_Of_Variable;
                        continue;
                    }

                    if (LineParts[C + 1].CodePartType == CodePartType.GroupStart)
                    {
                        LineParts[C].CodePartType = CodePartType.Name_Of_Function;
                        continue;
                    }

                    if (LineParts[C + 1].CodePartType == CodePartType.Name_Of_Unknown)
                    {
                        // For a pair of unknown names at the very end, the first becomes an
                        // attribute. The second is then the last part and becomes a variable on
                        // the next turn of the loop.
                        if (C + 2 >= LineParts.Count)
                        {
                            LineParts[C].CodePartType = CodePartType.Name_Of_Attribute;
                            continue;
                        }

                        if (LineParts[C + 2].CodePartType == CodePartType.GroupStart)
                        {
                            System.Diagnostics.Debugger.Break();
                        }
                        else
                        {
                            if (LineParts[C].CodePartType == CodePartType.Name_Of_Unknown)
                            {
                                LineParts[C].CodePartType = CodePartType.Name_Of_Attribute;
                            }
                        }
                    }
                    else
                    {
                        LineParts[C].CodePartType = CodePartType.Name_Of_Variable;
                    }
                }
            }

            // SetGenericsMarks must precede SetDimensionMarks, because in List<int>[] the bracket
            // opens a dimension only once the > has become GenericsEnumStop. SetIndexerMarks must
            // follow both, because it claims every square bracket still left.
            SetAttributeMarks();
            SetGenericsMarks();
            SetDimensionMarks();
            SetIndexerMarks();

            // Each processor receives the same list, token and thread id and runs after all
            // marking, so it sees the refined types. Their changes apply in the order listed here.
            SSCCTTypeNames.Process(this.LineParts, ct, threadId);
            SSSystemWellKnownAttribute.Process(this.LineParts, ct, threadId);

            SSAlternateNew_CSharpStyle.Process(this.LineParts, ct, threadId);

            SSAlternateThrow_CSharpStyle.Process(this.LineParts, ct, threadId);

            SSAlternateFunctionDeclaration_PyCupStyle.Process(this.LineParts, ct, threadId);

            SSAlternateFunctionCall_PyCupStyle.Process(this.LineParts, ct, threadId);

            SSSystemInsertFunctionCall_GetByIndex.Process(this.LineParts, ct, threadId);

            SSSystemBindingModules.Process(this.LineParts, ct, threadId);

        }

        /// <summary>
        /// RemoveAt shifts the next part into index C, so C is stepped back to test that part too.
        /// Without this, the second of two adjacent comments would survive.
        /// </summary>
        private void RemoveComments()
        {
            for (int C = 0; C < LineParts.Count; C++)
                if (LineParts[C].CodePartType == CodePartType.Comment || LineParts[C].CodePartType == CodePartType.Directive)
                {
                    LineParts.RemoveAt(C);
                    C--;
                }
        }

        /// <summary>
        /// Scans right to left. A SquareStop directly before a TypeName, a Keyword or an
        /// AttributeStart closes an attribute, and the walk left retypes the parts up to the
        /// matching SquareStart as Name_Of_Attribute and that SquareStart as AttributeStart.
        /// Setting C to K + 1 lets the loop's decrement land on the new AttributeStart, so stacked
        /// [A][B] before a type is caught. The C - 2 &gt; 0 test means a closing bracket at index 1
        /// or lower never starts an attribute.
        /// </summary>
        private void SetAttributeMarks()
        {
            for (int C = this.LineParts.Count - 1; C >= 0; C--)
            {
                if (
                      (this.LineParts[C].CodePartType == CodePartType.TypeName && C - 2 > 0 && this.LineParts[C - 1].CodePartType == CodePartType.SquareStop)
                   || (this.LineParts[C].CodePartType == CodePartType.AttributeStart && C - 2 > 0 && this.LineParts[C - 1].CodePartType == CodePartType.SquareStop) 
                   || (this.LineParts[C].CodePartType == CodePartType.Keyword && C - 2 > 0 &&this.LineParts[C - 1].CodePartType == CodePartType.SquareStop) )
                {
                    this.LineParts[C - 1].CodePartType = CodePartType.AttributeStop;
                    for (int K = C - 2; K >= 0; K--)
                    {
                        var charFlow = this.LineParts[K];
                        if (charFlow.CodePartType == CodePartType.SquareStop)
                        {
                            // A second closing bracket met before the opening one means brackets
                            // inside the attribute, which are rejected. If no SquareStart is
                            // found, every part down to index 0 is retyped as an attribute name.
                            throw new BrileDexGenericException("Nested attributes not supported!");
                        }

                        if (charFlow.CodePartType == CodePartType.SquareStart)
                        {
                            charFlow.CodePartType = CodePartType.AttributeStart;
                            C = K + 1;
                            break;
                        }
                        else charFlow.CodePartType = CodePartType.Name_Of_Attribute;
                    }
                }
            }
        }

        /// <summary>
        /// Scans left to right. A SquareStart right after a TypeName, a DimensionStop or a
        /// GenericsEnumStop becomes DimensionStart, and the next SquareStop becomes DimensionStop;
        /// the parts between keep their types. Setting C to K - 1 lets the increment land on that
        /// DimensionStop, so int[][] marks both pairs. The C + 2 &lt; Count test requires at least
        /// two parts after the trigger. If no SquareStop follows, the DimensionStart is left
        /// without a stop and no error is raised.
        /// </summary>
        private void SetDimensionMarks()
        {
            for (int C = 0; C < this.LineParts.Count; C++)
            {
                if (
                      (this.LineParts[C].CodePartType == CodePartType.TypeName && C + 2 < this.LineParts.Count && this.LineParts[C + 1].CodePartType == CodePartType.SquareStart)
                   || (this.LineParts[C].CodePartType == CodePartType.DimensionStop && C + 2 < this.LineParts.Count && this.LineParts[C + 1].CodePartType == CodePartType.SquareStart)
                   || (this.LineParts[C].CodePartType == CodePartType.GenericsEnumStop && C + 2 < this.LineParts.Count && this.LineParts[C + 1].CodePartType == CodePartType.SquareStart))
                {
                    this.LineParts[C + 1].CodePartType = CodePartType.DimensionStart;
                    for (int K = C + 2; K < this.LineParts.Count; K++)
                    {
                        var charFlow = this.LineParts[K];
                        if (charFlow.CodePartType == CodePartType.SquareStop)
                        {
                            charFlow.CodePartType = CodePartType.DimensionStop;
                            C = K - 1;
                            break;
                        }

                        if (charFlow.CodePartType == CodePartType.SquareStart)
                        {
                            // An opening bracket met before the closing one is rejected.
                            throw new BrileDexGenericException("Nested dimensions not supported!");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs last among the marking passes, so every SquareStart or SquareStop left alone by the
        /// attribute and dimension passes becomes an indexer bracket.
        /// </summary>
        private void SetIndexerMarks()
        {
            for (int C = 0; C < this.LineParts.Count; C++)
            {
                if (this.LineParts[C].CodePartType == CodePartType.SquareStart)
                {
                    this.LineParts[C].CodePartType = CodePartType.IndexerStart;
                }
                else if (this.LineParts[C].CodePartType == CodePartType.SquareStop)
                {
                    this.LineParts[C].CodePartType = CodePartType.IndexerStop;
                }
            }
        }

        /// <summary>
        /// Marks angle brackets only by the part to their left. IS_SMALLER after a TypeName, with
        /// at least three parts following, opens a generic list. IS_GREATER after a TypeName, a
        /// SquareStop or a GenericsEnumStop closes one. Any comparison operator in those spots is
        /// retyped, whether or not it has a partner. In List&lt;int[]&gt; the &gt; follows a
        /// SquareStop that is not yet marked, which is why this pass runs before SetDimensionMarks.
        /// </summary>
        private void SetGenericsMarks()
        {
            for (int C = 0; C < LineParts.Count; C++)
            {
                if (
                    LineParts[C].CodePartType == CodePartType.TypeName &&
                    C + 3 < LineParts.Count &&
                    LineParts[C + 1].CodePartType == CodePartType.Operator_Compare &&
                    LineParts[C + 1].String == OPERATORS.COMPARISON.IS_SMALLER
                    )
                {
                    LineParts[C + 1].CodePartType = CodePartType.GenericsEnumStart;

                }
                else if (
                    LineParts[C].CodePartType == CodePartType.TypeName &&
                    C + 1 < LineParts.Count &&
                    LineParts[C + 1].CodePartType == CodePartType.Operator_Compare &&
                    LineParts[C + 1].String == OPERATORS.COMPARISON.IS_GREATER)
                {
                    LineParts[C + 1].CodePartType = CodePartType.GenericsEnumStop;
                }
                else if (
                    (LineParts[C].CodePartType == CodePartType.SquareStop || LineParts[C].CodePartType == CodePartType.GenericsEnumStop) &&
                    C + 1 < LineParts.Count &&
                    LineParts[C + 1].CodePartType == CodePartType.Operator_Compare &&
                    LineParts[C + 1].String == OPERATORS.COMPARISON.IS_GREATER)
                {
                    LineParts[C + 1].CodePartType = CodePartType.GenericsEnumStop;
                }
            }
        }
    }
}
