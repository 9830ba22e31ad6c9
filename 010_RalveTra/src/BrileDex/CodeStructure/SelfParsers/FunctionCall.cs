/*
 * Parses a function call: a function-name token followed by a bracketed parameter list.
 * Grouping.GetGroupingEnd finds the end of the list, and GetTermEnd finds each parameter's range
 * between separators. For each parameter, attributes are read first and the rest goes through
 * CSLinePart; a name prefix is detected through the named-parameter marker. Each parameter becomes
 * a FunctionCallRawParameter on an EvFunction, which is validated before being added. The return
 * value is the position after the closing bracket.
 */
using BrileDex.Evaluable;
using BrileDex.FlowParsers;
using BrileDex.FlowParsers.FlowParserHelpers;
using RalveTra;
using RalveTra.CCTypes;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure.SelfParsers
{
    internal static class FunctionCall
    {
        internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Name_Of_Function)
            {
                return start;
            }

            // A function name not followed by an opening bracket is reported as an error, unlike
            // the no-match case, which just returns start.
            if (codeFlow.Get(start + 1).CodePartType != CodePartType.GroupStart)
            {
                evaluator.NotifyParseTimeError("Invalid function call format!", codeFlow.Get(start + 1).StartingPosition);
                return start;
            }

            var fname = codeFlow.Get(start).String;

            var eva = new EvFunction();
            eva.FunctionName = fname;

            int pos = start + 1;
            List<Evaluable.IEvaluable> evals, eValsName;

            int gEnd = Grouping.GetGroupingEnd(start + 1, max, codeFlow, evaluator, ct, threadId);

            int pos2;
            FunctionCallRawParameter fp;

            CSLinePart line;
            // pos starts on the opening bracket and moves to each separator in turn, so the
            // pre-increment lands on the first token of the next parameter. Example: for f(a, b)
            // with f at 0 and the closing bracket at 5, parameter a spans 2..2, then b spans 4..4,
            // and the loop ends with pos at 5.
            while (pos + 1 < gEnd)
            {
                pos++;
                pos2 = GetTermEnd(pos, max, codeFlow, evaluator, ct, threadId);

                if (evaluator.HasParsingErrors)
                {
                    return start;
                }

                // A separator or closing bracket right at pos, as in f(), means no parameter is
                // read.
                if (pos2 == pos)
                {
                    break;//Parameterless!
                }

                fp = new FunctionCallRawParameter();

                line = new CSLinePart();
                line.CodeStart = pos;
                line.CodeStop = pos2 - 1;
                line.CodeView = codeFlow.GetCodeView(line.CodeStart, line.CodeStop);

                int codeStart = line.CodeStart;

                List<string> attributes;
                // AttributesReader advances codeStart past any leading attributes, so the
                // parameter content is parsed from there.
                AttributesReader.Read(new CodeBlock(line.CodeStart, line.CodeStop), codeFlow, evaluator, ct, threadId, ref codeStart, out attributes);

                fp.Attributes = attributes;

                // The first parse stops where the expression ends; its end position shows whether
                // a named-parameter marker follows.
                eValsName = line.PrepareEval(codeStart, line.CodeStop,  codeFlow, evaluator, ct, threadId, out codeStart);

                var cpt = codeFlow.Get(codeStart);

                var evv = new EvValue();

                // For a named parameter, the token just before the marker is stored as a string
                // value used as the name. The value is then parsed from the token after the marker
                // to the end of the parameter.
                if (cpt.CodePartType == CodePartType.NamedParamterEnd)
                {
                    var vrawVal = new VariableValue(new CCString(new ValueTypeDef("string")) { StringValue = codeFlow.Get(codeStart - 1).String });
                    evv.Value = vrawVal;

                    evals = line.PrepareEval(codeStart + 1, line.CodeStop, codeFlow, evaluator, ct, threadId);
                }
                else
                {
                    evals = eValsName;
                    eValsName = null;
                }

                if (evaluator.HasParsingErrors)
                {
                    return start;
                }

                if (evals.Count != 1)
                {
                    evaluator.NotifyParseTimeError("Invalid function parameter format!", codeFlow.Get(line.CodeStart).StartingPosition);
                    return start;
                }

                // True only in the named case, because the plain case cleared eValsName to null.
                if (eValsName?.Count > 0)
                {
                    fp.EvaluableName = evv;
                }

                fp.EvaluableValue = evals[0];
                fp.Analyse();

                eva.CallParameters.Add(fp);

                pos = pos2;
            }


            eva.Validate();//Check for incorrect syntax!

            list.Add(eva);
            
            // gEnd is the closing bracket, so the caller continues after it.
            return gEnd + 1;
        }


        /// <summary>
        /// Finds where the current parameter ends: the first separator or closing bracket seen when
        /// the counts of opening and closing brackets so far are equal. Nested groups are therefore
        /// skipped: from g in g(x), y it returns the comma. Returns max if nothing matches.
        /// </summary>
        private static int GetTermEnd(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
        {
            int grLvl = 0, grLvlNow = 0;

            CodePartType cpt;
            for (int i = start; i < max + 1; i++)
            {
                cpt = codeFlow.Get(i).CodePartType;

                if (cpt == CodePartType.GroupStart)
                {
                    grLvl++;
                }
                else if (cpt == CodePartType.GroupSeparator || cpt == CodePartType.GroupStop)
                {
                    if (grLvl == grLvlNow)
                    {
                        return i;
                    }

                    if (cpt == CodePartType.GroupStop)
                    {
                        grLvlNow++;
                    }
                }
            }

            return max;
        }
    }
}
