/*
 * Turns a while structure into one EvWhile. The condition structure is prepared first and must
 * produce exactly one evaluable, then the loop body is prepared into a list. Each step checks the
 * shared evaluator's error flag, and any error gives an empty result instead of a partial node.
 */
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    public class CSWhile : ICodeStructure
    {
        private int _codeStart;
        private int _codeStop;
        private string _codeView;

        private ICodeStructure _loopCode;
        private ICodeStructure _conditionCode;
        public ICodeStructure LoopCode { get => _loopCode; set => _loopCode = value; }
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
        /// ConditionCode and LoopCode must both be set; start is used only to locate the error for
        /// a malformed condition.
        /// </summary>
        public List<Evaluable.IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
        {
            var myEva = new Evaluable.EvWhile();

            var beva = ConditionCode.PrepareEval(ConditionCode.CodeStart, ConditionCode.CodeStop, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return new List<Evaluable.IEvaluable>();
            }

            // A condition range that yields zero or several evaluables is reported as an invalid
            // condition.
            if (beva.Count != 1)
            {
                evaluator.NotifyParseTimeError("Invalid condition format in while!", codeFlow.Get(start).StartingPosition);
                return new List<Evaluable.IEvaluable>();
            }

            myEva.Condition = beva[0];

            beva = LoopCode.PrepareEval(LoopCode.CodeStart, LoopCode.CodeStop, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return new List<Evaluable.IEvaluable>();
            }

            // The body may hold any number of evaluables, including none.
            myEva.Loop = beva;

            beva = new List<Evaluable.IEvaluable>();
            beva.Add(myEva);

            return beva;
        }
    }
}
