/*
 * Evaluates a continue statement by raising the evaluator's continue flag, which is read through
 * IsContinueSet, and yields Void. It yields null instead if cancellation was already requested.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvContinue : IEvaluable
    {
        public string DebugInfo
        {
            get
            {
                return "continue";
            }
        }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
            {
                return null;
            }
            var inner = CallsStack.Instance.Log($"Continue;", ct, threadId);
            // The flag stays raised until some caller resets it with SetContinue(false).
            evaluator.SetContinue(true);
            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return VariableValue.Void;
        }
    }
}
