/*
 * Prepares a braced block by asking each child structure, in list order, for its evaluables and
 * joining them into one flat list. Each child is prepared over its own CodeStart and CodeStop
 * range, and preparation stops at the first child that leaves the evaluator reporting parsing
 * errors.
 */
using BrileDex.Evaluable;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    public class CSAccoladed : ICodeStructure
    {
        private int _codeStart;

        private int _codeStop;

        private string _codeView;

        /// <summary>
        /// Rebuilt on every PrepareEval call, so preparing the block again does not add to the
        /// evaluables of an earlier run.
        /// </summary>
        private List<IEvaluable> _evaluables = new List<IEvaluable>();

        private List<ICodeStructure> _childs = new List<ICodeStructure>();

        public List<ICodeStructure> Childs
        {
            get { return _childs; }
            set { _childs = value; }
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

        public List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            _evaluables = new List<IEvaluable>();
            foreach (ICodeStructure child in _childs)
            {
                List<IEvaluable> lsEvals = child.PrepareEval(child.CodeStart, child.CodeStop, codeFlow, evaluator, ct, threadId);
                // On a parsing error the evaluables gathered from earlier children are still
                // returned; callers such as CSFor check HasParsingErrors themselves and discard
                // them.
                if (evaluator.HasParsingErrors)
                    return _evaluables;
                foreach (IEvaluable lsEval in lsEvals)
                {
                    _evaluables.Add(lsEval);
                }
            }

            return _evaluables;
        }
    }
}
