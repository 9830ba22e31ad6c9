/*
 * Evaluates a break statement by raising the evaluator's break flag, which is read through
 * IsBreakSet, and yields Void. It yields null instead if cancellation was already requested.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvBreak : IEvaluable
    {
        public string DebugInfo
        {
            get
            {
                return "break";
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
            var inner = CallsStack.Instance.Log($"Break;", ct, threadId);
            // The flag stays raised until some caller resets it with SetBreak(false).
            evaluator.SetBreak(true);
            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return VariableValue.Void;
        }
    }
}
