/*
 * Reads or steps over a type reference in a token flow: a type-name token, an optional generics
 * list of further types between start and stop tokens separated by group separators, and trailing
 * square blocks. Skip only checks token kinds and moves the position, handing square blocks to
 * SquareBlockReader.Skip. Read calls itself for each generic argument and evaluates square blocks
 * through SquareBlockReader.ReadAll to build a ValueTypeDef. Both take position by ref and advance
 * it past what they consume.
 */
using BrileDex.Evaluable;
using BrileDex.Extensions;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BrileDex.FlowParsers.FlowParserHelpers
{
    class TypeReader
    {
        /// <summary>
        /// Returns false when the token at position is not a type name, or when the generics list
        /// holds a token other than a type name, a separator or a generics start or stop.
        /// </summary>
        public static bool Skip(CodeBlock codeBlock, CodeFlow codeFlow, ref int position)
        {
            CodePart cur = codeFlow.Get(position);
            if (cur.CodePartType != CodePartType.TypeName) return false;
            position++;

            cur = codeFlow.Get(position);
            if (cur.CodePartType == CodePartType.GenericsEnumStart)
            {
                // Tracks nesting depth. For example, the tokens Start, Start, Stop, Stop reach
                // depth 2, drop back to 1, and the second stop brings the depth to 0 and sets
                // position just past it.
                int opened = 1;
                for (int i = position + 1; i < codeBlock.StopPosition; i++)
                {
                    cur = codeFlow.Get(i);
                    if (cur.CodePartType == CodePartType.GenericsEnumStart)
                    {
                        opened++;
                        continue;
                    }
                    else if (cur.CodePartType == CodePartType.GenericsEnumStop)
                    {
                        opened--;
                        if (opened == 0)
                        {
                            position = i + 1;
                            break;
                        }
                        // A closing token that is not the last one may be followed by square
                        // blocks of an inner generic type. Setting i to the token before the new
                        // position lets the loop's increment land on the first unread token.
                        int nextPosition = i + 1;
                        SquareBlockReader.Skip(codeBlock, codeFlow, ref nextPosition);
                        if (i + 1 != nextPosition)
                        {
                            i = nextPosition - 1;
                        }
                        continue;
                    }
                    else if (cur.CodePartType == CodePartType.TypeName)
                    {
                        int nextPosition = i + 1;
                        SquareBlockReader.Skip(codeBlock, codeFlow, ref nextPosition);
                        if (i + 1 != nextPosition)
                        {
                            i = nextPosition - 1;
                        }
                    }
                    else if (cur.CodePartType != CodePartType.GroupSeparator)
                    {
                        return false;
                    }
                }
            }

            // Square blocks after the type name or its closing generics token are skipped too.
            SquareBlockReader.Skip(codeBlock, codeFlow, ref position);
            return true;
        }

        /// <summary>
        /// Throws when a generics list lacks its closing token.
        /// </summary>
        public static void Read(CodeBlock codeBlock, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, ref int position, out ValueTypeDef valueType)
        {
            int nextPosition = position;
            string datatype;
            List<List<VariableValue>> dimensions = new List<List<VariableValue>>();
            List<ValueTypeDef> genericsdefs = new List<ValueTypeDef>();
            ValueTypeDef dimTD = null;
            datatype = codeFlow.Get(nextPosition).String;
            nextPosition++;
            if (nextPosition <= codeBlock.StopPosition)
            {
                CodePart cur = codeFlow.Get(nextPosition);
                if (cur.CodePartType == CodePartType.GenericsEnumStart)
                {
                    nextPosition++;
                    if (nextPosition <= codeBlock.StopPosition)
                    {
                        // Each generic argument is read by a recursive call, so nested generics
                        // such as A<B<C>> are parsed depth-first, and each call leaves
                        // nextPosition after the inner type.
                        Read(codeBlock, codeFlow, evaluator, ct, threadId, ref nextPosition, out dimTD);
                        if (dimTD != null)
                        {
                            genericsdefs.Add(dimTD);
                            cur = codeFlow.Get(nextPosition);
                            while (cur.CodePartType == CodePartType.GroupSeparator)
                            {
                                nextPosition++;
                                Read(codeBlock, codeFlow, evaluator, ct, threadId, ref nextPosition, out dimTD);
                                if (dimTD != null)
                                {
                                    genericsdefs.Add(dimTD);
                                }
                                cur = codeFlow.Get(nextPosition);
                            }
                            // The separator loop stops on the first token that is not a separator,
                            // and that token must close the list.
                            if (cur.CodePartType != CodePartType.GenericsEnumStop)
                                throw new Exception("Generics end block missing!");
                            nextPosition++;
                        }
                    }
                }
            }
            // ReadAll is called again while it returns true and tokens remain, and each call
            // replaces dimensions through its out parameter.
            bool anotherOne = true;
            if (nextPosition <= codeBlock.StopPosition)
                while (anotherOne)
                {
                    if (nextPosition > codeBlock.StopPosition) break;
                    anotherOne = SquareBlockReader.ReadAll(codeBlock, codeFlow, evaluator, ct, threadId, ref nextPosition, out dimensions);
                }
            // When a dot follows what was read, no type is produced: valueType is null and
            // position stays where it was.
            if ((nextPosition <= codeBlock.StopPosition) && codeFlow.LineParts[nextPosition].CodePartType == CodePartType.DotSeparator)
            {
                valueType = null;
                return;
            }
            valueType = new ValueTypeDef(datatype, dimensions, genericsdefs);
            position = nextPosition;
        }
    }
}
