/*
 * Evaluates a function call: each raw argument's optional name expression and its value expression
 * are evaluated in order into FunctionCallParameter objects, and the evaluator's GetFunctionReturn
 * produces the result. Afterwards each argument whose direction is Out or InOut is written back to
 * the caller by building and evaluating an assignment. Each call is bracketed by a CallsStack log
 * entry that ends as completed, canceled or runtime error. Null is returned on cancellation and
 * Void on runtime errors. Validate checks that named arguments come last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BrileDex.Diagnostics;
using RalveTra;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvFunction : IEvaluable
    {
        public string FunctionName { get; set; }

        public List<FunctionCallRawParameter> CallParameters { get; set; } = new List<FunctionCallRawParameter>();

        public string DebugInfo
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < CallParameters.Count - 1; i++)
                {
                    builder.Append(CallParameters[i].EvaluableValue.DebugInfo);
                    if (i < CallParameters.Count - 2)
                        builder.Append(", ");
                }
                return string.Format("\"{0}({1})\"", FunctionName, builder);
            }
        }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;

            var logString = CallsStack.Instance.Log("Evaluating function", ct, threadId);
            if (evaluator.HasRuntimeErrors)
            {
                CallsStack.Instance.LogRuntimeError(logString, ct, threadId);
                return VariableValue.Void;
            }

            // parm gets one entry per CallParameters entry, in the same order, so the write-back
            // loop below can use the same index i for both lists.
            List<FunctionCallParameter> parm = new List<FunctionCallParameter>();
            foreach (var candidate in CallParameters)
            {
                FunctionCallParameter fcp = new FunctionCallParameter();
                if (candidate.EvaluableName != null)
                {
                    var nameStatics = evaluator.OnlyStatics;
                    // The name is itself an expression, and its result is cast to a string.
                    fcp.Name = candidate.EvaluableName.Evaluate(evaluator, ct, threadId).CastToString();
                    if (ct.IsCancellationRequested)
                    {
                        CallsStack.Instance.LogCanceled(logString, ct, threadId);
                        return null;
                    }
                    evaluator.OnlyStatics = nameStatics;
                }
                if (evaluator.HasRuntimeErrors)
                {
                    CallsStack.Instance.LogRuntimeError(logString, ct, threadId);
                    return VariableValue.Void;
                }

                var valueStatics = evaluator.OnlyStatics;
                fcp.Value = candidate.EvaluableValue.Evaluate(evaluator, ct, threadId);
                if (ct.IsCancellationRequested)
                {
                    CallsStack.Instance.LogCanceled(logString, ct, threadId);
                    return null;
                }
                evaluator.OnlyStatics = valueStatics;

                if (evaluator.HasRuntimeErrors)
                {
                    CallsStack.Instance.LogRuntimeError(logString, ct, threadId);
                    return VariableValue.Void;
                }

                fcp.Attributes = candidate.Attributes;
                // Attributes are copied before Analyse is called, and the write-back loop below
                // reads Direction from these same entries.
                fcp.Analyse();
                parm.Add(fcp);
            }
            if (evaluator.HasRuntimeErrors)
            {
                CallsStack.Instance.LogRuntimeError(logString, ct, threadId);
                return VariableValue.Void;
            }

            var retVal = evaluator.GetFunctionReturn(FunctionName, parm, ct, threadId);
            if (ct.IsCancellationRequested)
            {
                CallsStack.Instance.LogCanceled(logString, ct, threadId);
                return null;
            }

            // Write-back builds the expression "argument = returned value": the original argument
            // evaluable goes on the left and an EvValue holding parm[i].Value on the right, so the
            // callee's changes reach the caller's variable. Example: calling f(x) where x is InOut
            // and the callee sets it to 7 evaluates x = 7.
            for (int i = 0; i < parm.Count; i++)
            {
                if (parm[i].Direction == EParameterDirection.Out || parm[i].Direction == EParameterDirection.InOut)
                {
                    EvExpression ex = new EvExpression();
                    EvValue val = new EvValue();
                    ex.AddTerm(CallParameters[i].EvaluableValue);
                    ex.AddOperator("=");
                    val.Value = parm[i].Value;
                    ex.AddTerm(val);
                    ex.Evaluate(evaluator, ct, threadId);
                    if (ct.IsCancellationRequested)
                    {
                        CallsStack.Instance.LogCanceled(logString, ct, threadId);
                        return null;
                    }
                }
            }
            CallsStack.Instance.LogCompleted(logString, ct, threadId);

            return retVal;
        }

        /// <summary>
        /// Named arguments must follow all positional ones: (a, n: b) passes and (n: b, a) throws.
        /// A null or empty list is accepted without checks.
        /// </summary>
        public void Validate()
        {
            if (CallParameters != null && CallParameters.Count > 0)
            {
                bool wasNamed = false;

                foreach (var candidate in CallParameters)
                {
                    if (wasNamed)
                    {
                        if (candidate.EvaluableName == null)
                            throw new Exception("All parameters after a named parameter must be named parameters too!");
                    }
                    if (candidate.EvaluableName != null)
                        wasNamed = true;
                }
            }
        }
    } 
}
