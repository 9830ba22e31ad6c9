/*
 * Turns a parsed if-then-else structure into a single evaluable node. The condition, then-branch
 * and optional else-branch structures are prepared in that order, each over its own token range,
 * and the results are attached to one EvIfThenElse. A parse error reported to the shared evaluator
 * at any step stops preparation and returns an empty list, so callers get either exactly one node
 * or nothing.
 */
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    /// <summary>
    /// If condition then A else B
    /// </summary>
    public class CSIfThenElse : ICodeStructure
    {
        private int _codeStart;
        private int _codeStop;
        private string _codeView;

        private ICodeStructure _thenCode;
        private ICodeStructure _elseCode;
        private ICodeStructure _conditionCode;
        public ICodeStructure ThenCode { get => _thenCode; set => _thenCode = value; }
        public ICodeStructure ElseCode { get => _elseCode; set => _elseCode = value; }
        public ICodeStructure ConditionCode { get => _conditionCode; set => _conditionCode = value; }

        public int CodeStart
        {
            get => _codeStart;
            set => _codeStart = value;
        }

        public int CodeStop
        {
            get => _codeStop;
            set => _codeStop = value;
        }

        public string CodeView
        {
            get => _codeView;
            set => _codeView = value;
        }
        public override string ToString()
        {
            return _codeView;
        }

        /// <summary>
        /// The start and max arguments serve only to locate the error for a malformed condition;
        /// each child structure is prepared over its own CodeStart and CodeStop. ConditionCode and
        /// ThenCode must be set before the call.
        /// </summary>
        public List<Evaluable.IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
        {
            var myEva = new Evaluable.EvIfThenElse();

            var beva = ConditionCode.PrepareEval(ConditionCode.CodeStart, ConditionCode.CodeStop, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return new List<Evaluable.IEvaluable>();
            }

            // A condition must prepare to exactly one evaluable; a condition range that yields
            // zero or several items is reported at the token at start.
            if (beva.Count != 1)
            {
                evaluator.NotifyParseTimeError("Invalid condition format in if-then-else!", codeFlow.Get(start).StartingPosition);
                return new List<Evaluable.IEvaluable>();
            }

            myEva.Condition = beva[0];

            beva = ThenCode.PrepareEval(ThenCode.CodeStart, ThenCode.CodeStop, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return new List<Evaluable.IEvaluable>();
            }

            myEva.Then = beva;

            // Tests the backing field, which is the same value ElseCode returns.
            if (_elseCode != null)
            {
                beva = ElseCode.PrepareEval(ElseCode.CodeStart, ElseCode.CodeStop, codeFlow, evaluator, ct, threadId);

                if (evaluator.HasParsingErrors)
                {
                    return new List<Evaluable.IEvaluable>();
                }

                myEva.Else = beva;
            }
            else
            {
                myEva.Else = new List<Evaluable.IEvaluable>();//No need for actual empty else-branch!
            }

            // Reuses the variable to wrap the finished node as the single-element result list.
            beva = new List<Evaluable.IEvaluable>();
            beva.Add(myEva);

            return beva;
        }
    }
}
