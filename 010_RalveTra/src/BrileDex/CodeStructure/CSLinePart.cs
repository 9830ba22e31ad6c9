/*
 * Parses one statement fragment from the token flow into evaluables. A leading return, continue or
 * break keyword is tried first, then a general expression. Each check returns the position it
 * reached: an unchanged position means "not this form", and a position past max means the fragment
 * is used up. Errors are reported through the shared evaluator and checked after every step. The
 * overload with endPos tells callers, such as function-call parameter parsing, where reading
 * stopped.
 */
using BrileDex.CodeStructure.SelfParsers;
using BrileDex.Evaluable;
using BrileDex.FlowParsers.FlowParserHelpers;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    public class CSLinePart : ICodeStructure
    {
        private int _codeStart;
        private int _codeStop;
        private string _codeView;

        /// <summary>
        /// Rebuilt on every PrepareEval call, so the instance holds only the result of its latest
        /// parse.
        /// </summary>
        private List<IEvaluable> _evaluables = new List<IEvaluable>();
        public int CodeStart { get => _codeStart; set => _codeStart = value; }
        public int CodeStop { get => _codeStop; set => _codeStop = value; }
        public string CodeView { get => _codeView; set => _codeView = value; }

        /// <summary>
        /// Convenience overload that discards the end position.
        /// </summary>
        public List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            int _ = start;
            return PrepareEval(start, max, codeFlow, evaluator, ct, threadId, out _);
        }

        /// <summary>
        /// On success endPos is the position reached after the parsed content; on an early parse
        /// error it stays at start.
        /// </summary>
        public List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, out int endPos)
        {
            _evaluables = new List<IEvaluable>();

            // Return can be anywhere!?:
            endPos = start;
            int pos = CheckReturn(start, max, codeFlow, evaluator, ct, threadId, _evaluables);

            if (evaluator.HasParsingErrors)
            {
                return _evaluables;
            }

            // A keyword form that moved past max ends the fragment, and nothing more is read.
            if (pos > max)
            {
                endPos = pos;
                return _evaluables;
            }

            pos = CheckContinue(pos, max, codeFlow, evaluator, ct, threadId, _evaluables);

            if (evaluator.HasParsingErrors)
            {
                return _evaluables;
            }

            if (pos > max)
            {
                endPos = pos;
                return _evaluables;
            }

            pos = CheckBreak(pos, max, codeFlow, evaluator, ct, threadId, _evaluables);

            if (evaluator.HasParsingErrors)
            {
                return _evaluables;
            }

            if (pos > max)
            {
                endPos = pos;
                return _evaluables;
            }

            // Expression reading still runs when a keyword was found but the fragment is not
            // finished, so keyword and expression evaluables can both end up in the list.
            pos = Expression.TryRead(pos, max, codeFlow, evaluator, ct, threadId, _evaluables);

            if (evaluator.HasParsingErrors)
            {
                return _evaluables;
            }

            // If the position is unchanged after all four steps, nothing was recognized at start;
            // the error is reported and a new empty list is returned instead of the field
            // contents.
            if (pos == start)
            {
                evaluator.NotifyParseTimeError("Invalid expression format!", codeFlow.Get(pos).StartingPosition);
                return new List<IEvaluable>();
            }

            endPos = pos;

            return _evaluables;
        }

        public override string ToString()
        {
            return _codeView;
        }

        /// <summary>
        /// Matches only a keyword token whose text is the return keyword. If another token lies
        /// inside the range, the expression after the keyword is read and its first evaluable
        /// becomes the returned value; otherwise the value is Void.
        /// </summary>
        private static int CheckReturn(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<IEvaluable> list)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword)
            {
                return start;
            }

            if (codeFlow.Get(start).String != RalveTra.Deffinitions.KEYWORDS.KEYW_RETURN)
            {
                return start;
            }

            var simplExp = new List<IEvaluable>();

            var ret = new Evaluable.EvReturn();
            // For example, with start 4 and max 6 the expression is read from 5. With start 6 and
            // max 6 the keyword is the last token, so Void is returned.
            if (start + 1 < max)
            {
                int pos = Expression.TryRead(start + 1, max, codeFlow, evaluator, ct, threadId, simplExp);

                if (evaluator.HasParsingErrors)
                {
                    return start;
                }

                // Relies on Expression.TryRead having added an evaluable whenever no error was
                // reported.
                ret.What = simplExp[0];
                list.Add(ret);

                return pos + 1;
            }

            var voidVal = new EvValue();
            voidVal.Value = VariableValue.Void;

            ret.What = voidVal;
            list.Add(ret);
            // Steps over the keyword and the token after it, so from start 5 the next position is
            // 7.
            return start + 2;
        }

        /// <summary>
        /// Uses the same detection as CheckReturn, for the continue keyword; adds an EvContinue and
        /// skips the keyword plus one token.
        /// </summary>
        private static int CheckContinue(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<IEvaluable> list)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword)
            {
                return start;
            }

            if (codeFlow.Get(start).String != RalveTra.Deffinitions.KEYWORDS.KEYW_CONTINUE)
            {
                return start;
            }

            var cont = new EvContinue();

            list.Add(cont);

            return start + 2;
        }

        /// <summary>
        /// Same as CheckContinue, for the break keyword, adding an EvBreak.
        /// </summary>
        private static int CheckBreak(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<IEvaluable> list)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword)
            {
                return start;
            }

            if (codeFlow.Get(start).String != RalveTra.Deffinitions.KEYWORDS.KEYW_BREAK)
            {
                return start;
            }

            var cont = new EvBreak();

            list.Add(cont);

            return start + 2;
        }
    }
}
