/*
 * Evaluates the returned expression and stores its value on the evaluator with SetReturn.
 * Enclosing loops, conditionals and try blocks check that through IsReturnSet and stop running
 * further lines. The value is also returned directly; cancellation yields null, and a runtime
 * error yields Void without setting the return.
 */
using System;
using BrileDex.Diagnostics;
using RalveTra;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvReturn : IEvaluable
    {
        public IEvaluable What { get; set; }

        public string DebugInfo { get { return "RETURN What: " + What.DebugInfo; } }

        /// <summary>
        /// AutoBind is forwarded to the returned expression.
        /// </summary>
        public void AutoBind()
        {
            What.AutoBind();
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;

            var logString = CallsStack.Instance.Log("Continue;", ct, threadId);

            var onlyStatics = evaluator.OnlyStatics;
            var val = What.Evaluate(evaluator, ct, threadId);

            if (ct.IsCancellationRequested)
            {
                CallsStack.Instance.LogCanceled(logString, ct, threadId);
                return null;
            }
            evaluator.OnlyStatics = onlyStatics;

            if (evaluator.HasRuntimeErrors)
            {
                CallsStack.Instance.LogRuntimeError(logString, ct, threadId);
                return VariableValue.Void;
            }

            evaluator.SetReturn(val);
            CallsStack.Instance.LogCompleted(logString, ct, threadId);
            return val;
        }
    } 
}
