/*
 * Walks a run of attribute tokens that begins at a given position in a code flow, either only
 * stepping past it or also collecting the attribute names. Both methods do nothing unless the
 * token at the position is an AttributeStart. Both stop at the first token that is not an
 * attribute start, name or stop, and leave the position on it for the next reader, such as the
 * type reader used by the module-level parsers.
 */
using BrileDex.Evaluable;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.FlowParsers.FlowParserHelpers
{
    class AttributesReader
    {
        /// <summary>
        /// Moves position to the first non-attribute token after a leading attribute run; if the
        /// run reaches the block's StopPosition, position is left where it was.
        /// </summary>
        public static void Skip(CodeBlock codeBlock, CodeFlow codeFlow, ref int position)
        {
            CodePart codePart = codeFlow.Get(position);
            if (codePart.CodePartType != CodePartType.AttributeStart)
            {
                return;
            }

            for (int idx = position; idx < codeBlock.StopPosition; idx++)
            {
                codePart = codeFlow.Get(idx);
                if (codePart.CodePartType != CodePartType.AttributeStart &&
                    codePart.CodePartType != CodePartType.Name_Of_Attribute &&
                    codePart.CodePartType != CodePartType.AttributeStop)
                {
                    position = idx;
                    break;
                }
            }

            return;
        }

        /// <summary>
        /// Returns true only when at least one Name_Of_Attribute was seen, and names are added in
        /// flow order. Example: for the tokens [ A ] [ B ] int at indices 0 to 6, the names are A
        /// and B, position becomes 6 and the result is true.
        /// </summary>
        public static Boolean Read(CodeBlock codeBlock, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, String threadId, ref int position, out List<String> globalAttributes) 
        {
            Boolean wasAtribute = false;
            globalAttributes = new List<String>();

            CodePart codePart = codeFlow.Get(position);
            if (codePart.CodePartType != CodePartType.AttributeStart)
            {
                return wasAtribute;
            }

            for (int idx = position; idx < codeBlock.StopPosition; idx++)
            {
                codePart = codeFlow.Get(idx);
                if (codePart.CodePartType == CodePartType.AttributeStart ||
                    codePart.CodePartType == CodePartType.AttributeStop)
                {
                    // When the run ends on a bracket at the last index before StopPosition, no
                    // later token can break the loop, so the position is moved past that bracket
                    // here.
                    if (idx == codeBlock.StopPosition-1)
                    {
                        position = idx+1;
                    }
                }
                else if (codePart.CodePartType == CodePartType.Name_Of_Attribute)
                {
                    globalAttributes.Add(codePart.String);
                    wasAtribute = true;
                }
                else
                {
                    position = idx;
                    break;
                }
            }

            return wasAtribute;
        }
    }
}
