/*
 * Hands preparation of a grouped expression to a line-part structure built over the same token
 * range.
 */
using BrileDex.Evaluable;
using RalveTra;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    public class CSGrouping : ICodeStructure
    {
        private int _codeStart;

        private int _codeStop;

        private string _codeView;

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
        /// Uses the start and max arguments rather than this object's CodeStart and CodeStop, so
        /// the caller decides the range. The temporary CSLinePart takes its CodeView text from
        /// codeFlow for that range, and whatever its PrepareEval returns is passed straight back.
        /// </summary>
        public List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            CSLinePart codeLinePart = new CSLinePart();
            codeLinePart.CodeStart = start;
            codeLinePart.CodeStop = max;
            codeLinePart.CodeView = codeFlow.GetCodeView(codeLinePart.CodeStart, codeLinePart.CodeStop);

            return codeLinePart.PrepareEval(start, max, codeFlow, evaluator, ct, threadId);
        }
    }
}
