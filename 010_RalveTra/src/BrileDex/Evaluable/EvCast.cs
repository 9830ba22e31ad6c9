/*
 * Evaluates an explicit cast: the operand is evaluated, then converted to TypeDef by the value's
 * SO_TryCastExplicit. Cancellation yields null. A runtime error already flagged on the evaluator
 * yields Void. A conversion the value refuses throws, naming both the source and target type
 * names.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvCast : IEvaluable
    {
        public IEvaluable What { get; set; }
        public ValueTypeDef TypeDef { get; set; }
        public string DebugInfo
        {
            get
            {
                return "CAST To: " + TypeDef.TypeName + ", What: " + What.DebugInfo;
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
            var inner = CallsStack.Instance.Log($"Explicit cast to " + TypeDef.TypeName, ct, threadId);
            // The operand may call static functions that change evaluator.OnlyStatics, so the flag
            // is saved here and put back once the operand is evaluated.
            var prevOnlyStatics = evaluator.OnlyStatics;
            var what = What.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
            {
                CallsStack.Instance.LogCanceled(inner, ct, threadId);
                return null;
            }
            evaluator.OnlyStatics = prevOnlyStatics;

            // If the operand ended with a runtime error, no cast is attempted, and Void is passed
            // upward in place of a converted value.
            if (evaluator.HasRuntimeErrors)
            {
                CallsStack.Instance.LogRuntimeError(inner, ct, threadId);
                return VariableValue.Void;
            }

            VariableValue ans;
            // ans is only meaningful when hasCasted is true; otherwise the next step throws before
            // ans is used.
            var hasCasted = what.SO_TryCastExplicit(TypeDef, out ans);
            if (!hasCasted)
            {
                throw new Exception("Cast not supported for type \"" + what.TypeDef.TypeName + "\" to type \"" + TypeDef.TypeName + "\"!");
            }

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return ans;
        }
    }
}
