/*
 * Evaluates a conditional: Condition is evaluated once and cast to bool, then either the Then
 * lines or, when present, the Else lines run in order. The evaluator's OnlyStatics setting is
 * saved and restored around each nested evaluation. A return, continue or break raised by a line
 * stops the branch but leaves the flag set, so the enclosing loop or function reacts to it.
 * Cancellation gives null; otherwise the result is always VariableValue.Void.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvIfThenElse : IEvaluable
    {
        /// <summary>
        /// The condition to check.
        /// </summary>
        public IEvaluable Condition { get; set; }
        /// <summary>
        /// Lines to evaluate if condition is true.
        /// </summary>
        public List<IEvaluable> Then { get; set; }
        /// <summary>
        /// Lines to evaluate if condition is false / not true..
        /// </summary>
        public List<IEvaluable> Else { get; set; }


        public string DebugInfo
        {
            get
            {
                // Else may be null and counts as zero lines; Then and Condition must be set.
                return string.Format("IF_THEN_ELSE Condition: {0} Then: {1} call(s) Else: {2} call(s)", Condition.DebugInfo, Then.Count, Else?.Count ?? 0);
            }
        }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;

            var conditionStatics = evaluator.OnlyStatics;
            VariableValue val = Condition.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
                return null;
            evaluator.OnlyStatics = conditionStatics;
            if (evaluator.HasRuntimeErrors)
                return VariableValue.Void;
            if (val.CastToBool())
            {
                foreach (var line in Then)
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

                    // Flags are not cleared here. For example, a break inside an if inside a while
                    // reaches EvWhile, which clears it and leaves the loop.
                    if (evaluator.IsReturnSet() || evaluator.IsContinueSet())
                        break;
                    if (evaluator.IsBreakSet())
                        break;

                }
            }
            else if(Else!=null)//false: jump to "else" evaluables
            {
                foreach (var line in Else)
                {
                    if (evaluator.HasRuntimeErrors)
                        return VariableValue.Void;

                    var lineStatics = evaluator.OnlyStatics;
                    line.Evaluate(evaluator, ct, threadId);
                    if (ct.IsCancellationRequested)
                        return null;
                    evaluator.OnlyStatics = lineStatics;

                    if (evaluator.IsReturnSet() || evaluator.IsContinueSet())
                        break;
                    if (evaluator.IsBreakSet())
                        break;
                }
            }


            return VariableValue.Void;
        }
    } 
}
