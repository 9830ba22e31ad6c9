/*
 * Builds one loop evaluable from the four parts of a for statement, preparing the condition, the
 * initializer, the increment and the body in that order. Each part is prepared over its own
 * CodeStart and CodeStop range, and each header part must yield a fixed number of evaluables. A
 * parsing error from any part, or a wrong count, ends preparation with an empty list. On success
 * the result is a one-element list holding the assembled EvFor.
 */
using BrileDex.Evaluable;
using RalveTra;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    public class CSFor : ICodeStructure
    {
        private int _codeStart;

        private int _codeStop;

        private string _codeView;

        /// <summary>
        /// Body of the loop; unlike the header parts it may yield any number of evaluables, which
        /// are kept as a list.
        /// </summary>
        private ICodeStructure _statementCode;
        public ICodeStructure StatementCode
        {
            get { return _statementCode; }
            set { _statementCode = value; }
        }

        private ICodeStructure _initCode;
        public ICodeStructure InitCode
        {
            get { return _initCode; }
            set { _initCode = value; }
        }

        private ICodeStructure _incrementCode;
        public ICodeStructure IncrementCode
        {
            get { return _incrementCode; }
            set { _incrementCode = value; }
        }

        private ICodeStructure _conditionCode;
        public ICodeStructure ConditionCode
        {
            get { return _conditionCode; }
            set { _conditionCode = value; }
        }

        public int CodeStart
        {
            get
            {
                return this._codeStart;
            }
            set
            {
                this._codeStart = value;
            }
        }

        public int CodeStop
        {
            get
            {
                return this._codeStop;
            }
            set
            {
                this._codeStop = value;
            }
        }

        public string CodeView
        {
            get
            {
                return this._codeView;
            }
            set
            {
                this._codeView = value;
            }
        }

        public override string ToString()
        {
            return this._codeView;
        }

        /// <summary>
        /// The start argument only locates the token used as the error position; the four parts use
        /// their own ranges, and max is not read.
        /// </summary>
        public List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            EvFor forPLine = new EvFor();

            List<IEvaluable> lsEvals_Condition = ConditionCode.PrepareEval(ConditionCode.CodeStart, ConditionCode.CodeStop, codeFlow, evaluator, ct, threadId);
            if (evaluator.HasParsingErrors)
                return new List<IEvaluable>();
            // Exactly one evaluable is required for the condition; zero or several are reported at
            // the starting position of the token at start.
            if (lsEvals_Condition.Count != 1)
            {
                evaluator.NotifyParseTimeError("Invalid condition format in while!", codeFlow.Get(start).StartingPosition);
                return new List<IEvaluable>();
            }
            forPLine.Condition = lsEvals_Condition[0];

            List<IEvaluable> lsEvals_Init = InitCode.PrepareEval(InitCode.CodeStart, InitCode.CodeStop, codeFlow, evaluator, ct, threadId);
            if (evaluator.HasParsingErrors)
                return new List<IEvaluable>();
            // The initializer must yield exactly two evaluables. The first is cast to
            // EvDeclatation, so any other evaluable type in that slot throws InvalidCastException;
            // the second becomes InitAssign.
            if (lsEvals_Init.Count != 2)
            {
                evaluator.NotifyParseTimeError("Invalid condition format in while!", codeFlow.Get(start).StartingPosition);
                return new List<IEvaluable>();
            }
            forPLine.InitDeclare = (EvDeclatation)lsEvals_Init[0];
            forPLine.InitAssign = lsEvals_Init[1];

            List<IEvaluable> lsEvals_Increment = IncrementCode.PrepareEval(IncrementCode.CodeStart, IncrementCode.CodeStop, codeFlow, evaluator, ct, threadId);
            if (evaluator.HasParsingErrors)
                return new List<IEvaluable>();
            // The increment, like the condition, must yield exactly one evaluable.
            if (lsEvals_Increment.Count != 1)
            {
                evaluator.NotifyParseTimeError("Invalid condition format in while!", codeFlow.Get(start).StartingPosition);
                return new List<IEvaluable>();
            }
            forPLine.Increment = lsEvals_Increment[0];

            // The body is prepared last, so errors in the header parts are reported before any
            // error inside the body.
            List<IEvaluable> lsEvals_Metode = StatementCode.PrepareEval(StatementCode.CodeStart, StatementCode.CodeStop, codeFlow, evaluator, ct, threadId);
            if (evaluator.HasParsingErrors)
                return new List<IEvaluable>();
            forPLine.Statement = lsEvals_Metode;

            List<IEvaluable> lsRet = new List<IEvaluable>();
            lsRet.Add(forPLine);
            return lsRet;
        }
    }
}
