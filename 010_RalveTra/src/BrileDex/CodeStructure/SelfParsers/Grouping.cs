/*
 * Handles bracketed groups. GetGroupingEnd finds the bracket that closes the one at start by
 * counting opening and closing brackets. TryRead parses the contents between them through a fresh
 * CSLinePart, which must yield exactly one evaluable. That evaluable is added to the list, and
 * reading resumes after the closing bracket.
 */
using BrileDex.Evaluable;
using RalveTra;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure.SelfParsers
{
    internal class Grouping
    {
        /// <summary>
        /// start is expected to be on an opening bracket. Example: for ( a ( b ) ) at 0..5, the
        /// counts first become equal, 2 and 2, at index 5. Returns max when no matching closing
        /// bracket is found.
        /// </summary>
        internal static int GetGroupingEnd(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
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
                else if (cpt == CodePartType.GroupStop)
                {
                    grLvlNow++;
                    if (grLvl == grLvlNow)
                    {
                        return i;
                    }
                }
            }

            return max;
        }

        internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.GroupStart)
            {
                return start;
            }

            int grEnd = GetGroupingEnd(start, max, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            //Its a group!

            CSLinePart line = new CSLinePart();
            // The inner range excludes both brackets: for a group at 0..5 it is 1..4.
            line.CodeStart = start + 1;
            line.CodeStop = grEnd - 1;
            line.CodeView = codeFlow.GetCodeView(line.CodeStart, line.CodeStop);

            IEvaluable og;
            var evals = line.PrepareEval(line.CodeStart, line.CodeStop, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return start;
            }

            // The contents must reduce to one evaluable; anything else is reported as an invalid
            // grouping.
            if (evals.Count != 1)
            {
                evaluator.NotifyParseTimeError("Invalid grouping format!", codeFlow.Get(line.CodeStart).StartingPosition);
                return start;
            }

            og = evals[0];

            list.Add(og);

            return grEnd + 1;
        }
    }
}
