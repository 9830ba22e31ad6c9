/*
 * Recognises a module-level function definition inside a CodeBlock and reads it into a
 * RalveTra.ModuleFunction. IsStart is a shape test on token kinds. Read walks the same tokens in
 * the same order: attributes, an optional function keyword, the return type through TypeReader,
 * the name, the parameter list between the group tokens, and then the braces of the body, whose
 * positions are stored rather than parsed. Default parameter values are parsed and evaluated with
 * the supplied evaluator while reading, so they are already values in the ModuleFunction. One
 * position index is passed by ref from step to step, and each step expects the previous one to
 * have left it on its own first token.
 */
using BrileDex.FlowParsers.FlowParserHelpers;
using RalveTra;
using System;
using System.Collections.Generic;
using Language = RalveTra;

namespace BrileDex.FlowParsers.ModuleLevel
{
    public static class FunctionDefinition
    {
        /// <summary>
        /// Returns true only when the tokens after any attributes are: an optional function
        /// keyword, a type that TypeReader.Skip accepts, a Name_Of_Function token, and a GroupStart
        /// directly after the name.
        /// </summary>
        public static bool IsStart(CodeBlock codeBlock, CodeFlow codeFlow)
        {
            int pos = codeBlock.StartPosition;
            AttributesReader.Skip(codeBlock, codeFlow, ref pos);
            // blockLen is measured from the first token after the attributes to the block's last
            // token.
            var blockLen = codeBlock.StopPosition - pos;
            // A block whose stop is fewer than four positions past that token is rejected. With
            // the function keyword in front, the minimum rises to five, as tested next.
            if (blockLen < 4)
            {
                return false;
            }
            var curPart = codeFlow.Get(pos);
            // The token text is lowercased before it is compared with KEYW_FUNCTION, so the
            // keyword's letter case does not matter.
            if (curPart.CodePartType == Language.CodePartType.Keyword && curPart.String.ToLowerInvariant() == Deffinitions.KEYWORDS.KEYW_FUNCTION
                && blockLen < 5)
            {
                return false;
            }
            if (curPart.CodePartType == Language.CodePartType.Keyword && curPart.String.ToLowerInvariant() == Deffinitions.KEYWORDS.KEYW_FUNCTION)
            {
                // Step over the keyword. Both branches then run the same type, name and GroupStart
                // checks.
                pos++;
                // After TypeReader.Skip, pos must rest on the function name token for the next
                // check to pass.
                if (!TypeReader.Skip(codeBlock, codeFlow, ref pos))
                {
                    return false;
                }
                curPart = codeFlow.Get(pos);
                if (curPart.CodePartType != Language.CodePartType.Name_Of_Function)
                {
                    return false;
                }
                curPart = codeFlow.Get(pos + 1);
                if (curPart.CodePartType != Language.CodePartType.GroupStart)
                {
                    return false;
                }
            }
            else
            {
                if (!TypeReader.Skip(codeBlock, codeFlow, ref pos))
                {
                    return false;
                }
                curPart = codeFlow.Get(pos);
                if (curPart.CodePartType != Language.CodePartType.Name_Of_Function)
                {
                    return false;
                }
                curPart = codeFlow.Get(pos + 1);
                if (curPart.CodePartType != Language.CodePartType.GroupStart)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads one parameter starting at parameterStartPoision: attributes, then the type, after
        /// which the position is on the name token. Without a default value, parameterEnd is the
        /// name's position. With one, both parameterEnd and parameterStartPoision move to the
        /// position returned by the value or expression reader; this is how the caller learns how
        /// far the parameter reached.
        /// </summary>
        static FunctionParameter ReadParameters(CodeBlock codeBlock, CodeFlow codeFlow, Evaluable.Evaluator evaluator, System.Threading.CancellationToken ct, string threadId,
            ref int currentPosition, ref int parameterStartPoision, out int parameterEnd)
        {

            FunctionParameter result = null;
            CodePart curPart;
            int position = parameterStartPoision;
            //read attributes
            List<string> attributes;
            AttributesReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref position, out attributes);

            result = new FunctionParameter();
            TypeReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref position, out var valType);
            parameterEnd = position;
            result.Name = codeFlow.Get(position).String;
            result.TypeDef = valType;
            result.Attributes = attributes;

            curPart = codeFlow.Get(position + 1);
            //Parameter can contain default value
            if (curPart.CodePartType == Language.CodePartType.Operator_Assign)
            {
                // Skip the name and the '=' to land on the first token of the default value.
                position += 2;
                curPart = codeFlow.Get(position);
                // Only the first value token is checked. It must be a number, string or bool
                // literal, or a '-' operator directly followed by a number. So '= -5' and '= 1 +
                // 2' pass, while '= x' throws.
                if (curPart.CodePartType != Language.CodePartType.Value_Number &&
                    curPart.CodePartType != Language.CodePartType.Value_String &&
                    curPart.CodePartType != Language.CodePartType.Value_Bool)
                {
                    if (!(curPart.CodePartType == Language.CodePartType.Operator_Math && curPart.String == "-" &&
                        codeFlow.Get(position + 1).CodePartType == Language.CodePartType.Value_Number))
                    {
                        throw new Exception("Default value can only be a string or a numeric value!");
                    }
                }
                var tmpValList = new List<Evaluable.IEvaluable>();
                int valueValueEnd = CodeStructure.SelfParsers.Value.TryRead(
                    position, codeBlock.StopPosition, codeFlow, evaluator, ct, threadId, tmpValList);
                // A literal counts as read only when TryRead moves past position and yields at
                // least one item. The first item is then cast to EvValue and its Value stored.
                if (valueValueEnd != position && tmpValList.Count != 0)
                {
                    //found value directly
                    parameterEnd = valueValueEnd;
                    parameterStartPoision = valueValueEnd;
                    var parameterTopValue = ((Evaluable.EvValue)tmpValList[0]).Value;
                    result.DefaultValue = parameterTopValue;
                }
                else
                {
                    //try read expression
                    var tmpExpList = new List<Evaluable.IEvaluable>();
                    // The terms are gathered into one EvExpression and evaluated at once. The
                    // stored default is therefore the computed result, not the expression.
                    var expression = new Evaluable.EvExpression();
                    tmpExpList = new List<Evaluable.IEvaluable>();
                    valueValueEnd = CodeStructure.SelfParsers.Expression.TryRead(
                        position, codeBlock.StopPosition, codeFlow, evaluator, ct, threadId, tmpExpList);
                    // Both positions are updated before the success check; if nothing was read,
                    // the exception below ends the read.
                    parameterEnd = valueValueEnd;
                    parameterStartPoision = valueValueEnd;
                    if (valueValueEnd != position && tmpExpList.Count != 0)
                    {
                        //found expression
                        for (int i = 0; i < tmpExpList.Count; i++)
                        {
                            expression.AddTerm(tmpExpList[i]);
                        }
                        var parameterTopValue = expression.Evaluate(evaluator, ct, threadId);
                        result.DefaultValue = parameterTopValue;
                    }
                    else
                    {
                        throw new Exception("Unable to read default parameter's value!");
                    }
                }
            }

            result.Analyse();
            return result;
        }

        /// <summary>
        /// Reads all parameters from currentPosition, which must be the token right after the
        /// opening GroupStart. It scans for the next GroupSeparator or GroupStop and then reads the
        /// parameter that starts at parameterStartPoision. For '( int a , int b = 2 )', a is read
        /// when the comma is reached and b when the closing token is reached. On return,
        /// currentPosition is at or just before the closing GroupStop.
        /// </summary>
        static List<FunctionParameter> ReadParameters(CodeBlock codeBlock, CodeFlow codeFlow, Evaluable.Evaluator evaluator, System.Threading.CancellationToken ct, string threadId,
            ref int currentPosition)
        {
            List<FunctionParameter> result = new List<FunctionParameter>();
            FunctionParameter current = null;
            int parameterStartPoision = currentPosition;
            var curPart = codeFlow.Get(currentPosition);
            //try read parameters
            if (curPart.CodePartType != Language.CodePartType.GroupStop)
            {
                int parameterEnd;
                // If no GroupStop appears before the block's stop, the loop ends and any parameter
                // still pending is not read.
                for (int i = currentPosition; i < codeBlock.StopPosition; i++)
                {
                    curPart = codeFlow.Get(i);
                    if (curPart.CodePartType == Language.CodePartType.GroupSeparator)
                    {
                        current = ReadParameters(codeBlock, codeFlow, evaluator, ct, threadId,
                            ref currentPosition, 
                            ref parameterStartPoision, out parameterEnd);

                        result.Add(current);
                        // parameterEnd > i means the default value's reader consumed tokens past
                        // the separator that triggered the read, for instance a separator inside a
                        // grouped expression. The scan jumps to that end. The token after it is
                        // either the closing GroupStop or the separator before the next parameter,
                        // so the next parameter starts at i + 2.
                        if (parameterEnd > i)
                        {
                            i = parameterEnd;
                            curPart = codeFlow.Get(i + 1);
                            if (curPart.CodePartType == Language.CodePartType.GroupStop)
                            {
                                currentPosition = i;
                                break;
                            }
                            else
                            {
                                currentPosition = i + 1;
                                parameterStartPoision = i + 2;
                            }
                        }
                        else
                        {
                            // Usual case: the parameter ended before this separator, so the next
                            // one starts right after it.
                            currentPosition = i;
                            parameterStartPoision = i + 1;
                        }
                        continue;
                    }
                    if (curPart.CodePartType == Language.CodePartType.GroupStop)
                    {
                        current = ReadParameters(codeBlock, codeFlow, evaluator, ct, threadId,
                            ref currentPosition,
                            ref parameterStartPoision, out parameterEnd);
                        result.Add(current);
                        // As with separators, a default value that reached past this GroupStop
                        // moves i to where that value ended.
                        if (parameterEnd > i)
                        {
                            i = parameterEnd;
                        }
                        currentPosition = i;
                        break;
                    }
                }
            }
            else
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// Finds the body: the first BlockStart at or after currentPosition and its matching
        /// BlockStop, counting nested pairs. The scan includes the block's StopPosition. For '{ { }
        /// }' the starts reach 2 and the second '}' closes it. currentPosition ends on that closing
        /// token. If no balanced pair is found, currentPosition is unchanged and any unset bound
        /// stays 0.
        /// </summary>
        static CodeBlock GetCodeArea(CodeBlock codeBlock, CodeFlow codeFlow, ref int currentPosition)
        {
            CodeBlock result = new CodeBlock();
            bool blockStartSet = false;
            int blockStarts = 0;
            int blockEnds = 0;
            for (int i = currentPosition; i < codeBlock.StopPosition + 1; i++)
            {
                var curPart = codeFlow.Get(i);
                if (curPart.CodePartType == Language.CodePartType.BlockStart && !blockStartSet)
                {
                    blockStartSet = true;
                    result.StartPosition = i;
                    blockStarts++;
                    continue;
                }
                if (curPart.CodePartType == Language.CodePartType.BlockStart)
                {
                    blockStarts++;
                    continue;
                }
                if (curPart.CodePartType == Language.CodePartType.BlockStop)
                {
                    blockEnds++;
                    if (blockStarts == blockEnds)
                    {
                        result.StopPosition = i;
                        currentPosition = i;
                        break;
                    }
                    continue;
                }
            }
            return result;
        }

        /// <summary>
        /// Repeats the IsStart walk without rechecking token kinds, so it relies on IsStart having
        /// accepted codeBlock. Each step hands currentPosition to the next.
        /// </summary>
        public static RalveTra.ModuleFunction Read(CodeBlock codeBlock, CodeFlow codeFlow, Evaluable.Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            var result = new RalveTra.ModuleFunction();
            int currentPosition = codeBlock.StartPosition;
            //read attributes
            List<string> attributes;
            AttributesReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref currentPosition, out attributes);
            //skip function keyword
            if (codeFlow.Get(currentPosition).CodePartType == Language.CodePartType.Keyword
                && codeFlow.Get(currentPosition).String.ToLowerInvariant() == Deffinitions.KEYWORDS.KEYW_FUNCTION)
            {
                currentPosition++;
            }
            //read type
            TypeReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref currentPosition, out var valType);
            //get name
            var name = codeFlow.Get(currentPosition).String;
            result.Name = name;
            //read params
            currentPosition = currentPosition + 2;
            result.Parameters = ReadParameters(codeBlock, codeFlow, evaluator, ct, threadId, ref currentPosition);

            //detect code bounds
            var funCodeBlock = GetCodeArea(codeBlock, codeFlow, ref currentPosition);
            // Only the body's bounds are stored here; its tokens are not parsed in this method.
            result.RealCodeStart = funCodeBlock.StartPosition;
            result.RealCodeStop = funCodeBlock.StopPosition;
            result.TypeDef = valType;
            result.Attributes.AddRange(attributes);
            // Validate runs last, after every field including the attributes is set.
            result.Validate();
            return result;
        }
    }
}
