/*
 * Builds one EvTryCatchFinally from a try structure plus an optional catch declaration, catch
 * block and finally block. The parts are prepared in the order catch declaration, try, catch,
 * finally, each over its own token range. The shared evaluator's error flag is checked after every
 * step, and any error yields an empty result. A missing catch or finally block becomes an empty
 * list, so the node's Try, Catch and Finally lists are all set whenever it is returned.
 */
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.CodeStructure
{
    //try <codeblock> catch(e) <codeblock> finally <codeblock>
    public class CSTryCatchFinally : ICodeStructure
    {
        private int _codeStart;
        private int _codeStop;
        private string _codeView;

        private ICodeStructure _tryCode;
        private ICodeStructure _catchCode;
        private ICodeStructure _finallyCode;
        /// <summary>
        /// The declaration inside the catch header. It is kept separate from CatchCode so it can be
        /// prepared into a single declaration evaluable.
        /// </summary>
        private ICodeStructure _catchDeclaration;
        public ICodeStructure TryCode { get => _tryCode; set => _tryCode = value; }
        public ICodeStructure CatchCode { get => _catchCode; set => _catchCode = value; }
        public ICodeStructure FinallyCode { get => _finallyCode; set => _finallyCode = value; }
        public ICodeStructure CatchDeclaration { get => _catchDeclaration; set => _catchDeclaration = value; }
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
        /// start is used only for error positions. TryCode must be set before the call; the other
        /// parts may be null.
        /// </summary>
        public List<Evaluable.IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
        {
            var myEva = new Evaluable.EvTryCatchFinally();

            if (_catchDeclaration != null)
            {
                var beva = CatchDeclaration.PrepareEval(CatchDeclaration.CodeStart, CatchDeclaration.CodeStop, codeFlow, evaluator, ct, threadId);

                if (evaluator.HasParsingErrors)
                {
                    return new List<Evaluable.IEvaluable>();
                }

                // The catch declaration must yield exactly one evaluable, otherwise an error is
                // reported at start.
                if (beva.Count != 1)
                {
                    evaluator.NotifyParseTimeError("Invalid catch fromat in try-catch-finally!", codeFlow.Get(start).StartingPosition);
                    return new List<Evaluable.IEvaluable>();
                }

                // A direct cast: if the single evaluable is not an EvDeclatation,
                // InvalidCastException is thrown instead of a parse error being reported.
                myEva.CatchDeclaration = (Evaluable.EvDeclatation)beva[0];
            }

            var beva1 = TryCode.PrepareEval(TryCode.CodeStart, TryCode.CodeStop, codeFlow, evaluator, ct, threadId);

            if (evaluator.HasParsingErrors)
            {
                return new List<Evaluable.IEvaluable>();
            }

            myEva.Try = beva1;

            if (CatchCode != null)
            {
                var beva2 = CatchCode.PrepareEval(CatchCode.CodeStart, CatchCode.CodeStop, codeFlow, evaluator, ct, threadId);

                if (evaluator.HasParsingErrors)
                {
                    return new List<Evaluable.IEvaluable>();
                }

                myEva.Catch = beva2;
            }
            else
            {
                // An absent catch block is stored as an empty list rather than null.
                myEva.Catch = new List<Evaluable.IEvaluable>();
            }

            if (FinallyCode != null)
            {
                var beva3 = FinallyCode.PrepareEval(FinallyCode.CodeStart, FinallyCode.CodeStop, codeFlow, evaluator, ct, threadId);

                if (evaluator.HasParsingErrors)
                {
                    return new List<Evaluable.IEvaluable>();
                }

                myEva.Finally = beva3;
            }
            else
            {
                myEva.Finally = new List<Evaluable.IEvaluable>();
            }

            // Wraps the node as the single-element result.
            var beva4 = new List<Evaluable.IEvaluable>();
            beva4.Add(myEva);

            return beva4;
        }
    }
}
