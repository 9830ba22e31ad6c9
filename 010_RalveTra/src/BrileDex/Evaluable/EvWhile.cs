/*
 * Runs a while loop: Condition is evaluated and cast to bool before every pass, and the Loop lines
 * run in order while it is true. OnlyStatics is saved and restored around each nested evaluation.
 * Continue is cleared and jumps straight to the next condition check, and break is cleared and
 * ends the loop. A return is left set for the enclosing function and also ends the loop.
 * Cancellation yields null, while runtime errors, break, return and a false condition yield
 * VariableValue.Void.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvWhile : IEvaluable
    {
        public IEvaluable Condition { get; set; }

        public List<IEvaluable> Loop { get; set; }

        public string DebugInfo { get { return string.Format("WHILE Condition: {0} Loop: {1} call(s) ", Condition.DebugInfo, Loop.Count); } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;

            bool flag;
            bool flagReturn = false;
            bool flagBreak = false;
            var onlyStatics = evaluator.OnlyStatics;
            var value = Condition.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
                return null;
            evaluator.OnlyStatics = onlyStatics;
            if (evaluator.HasRuntimeErrors)
                return VariableValue.Void;
            flag = value.CastToBool();

            while (flag)
            {
                foreach (var line in Loop)
                {
                    if (evaluator.HasRuntimeErrors)
                        return VariableValue.Void;

                    var lineStatics = evaluator.OnlyStatics;
                    line.Evaluate(evaluator, ct, threadId);
                    if (ct.IsCancellationRequested)
                        return null;
                    evaluator.OnlyStatics = lineStatics;

                    if (evaluator.HasRuntimeErrors)
                        return VariableValue.Void;

                    // The return flag is not cleared, so outer loops and the function body also
                    // stop.
                    if (evaluator.IsReturnSet())
                    {
                        flagReturn = true;
                        break;
                    }

                    if (evaluator.IsContinueSet())
                    {
                        evaluator.SetContinue(false);
                        break;
                    }

                    if (evaluator.IsBreakSet())
                    {
                        flagBreak = true;
                        evaluator.SetBreak(false);
                        break;
                    }
                }
                if (flagReturn)
                    return VariableValue.Void;
                if (flagBreak)
                    return VariableValue.Void;
                // Example: with i starting at 0, condition i < 2 and the body incrementing i, the
                // condition is checked three times and the body runs twice.
                var conditionStatics = evaluator.OnlyStatics;
                value = Condition.Evaluate(evaluator, ct, threadId);
                if (ct.IsCancellationRequested)
                    return null;
                evaluator.OnlyStatics = conditionStatics;
                if (evaluator.HasRuntimeErrors)
                    return VariableValue.Void;
                flag = value.CastToBool();
            }


            return VariableValue.Void;
        }
    }
}
