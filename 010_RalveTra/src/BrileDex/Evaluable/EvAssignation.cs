/*
 * Evaluates an assignment: the right-hand expression is evaluated first, then its value is stored
 * under the left variable's name through the evaluator's scope chain, and the step is logged on
 * the shared calls stack. If cancellation is requested before or after the right side runs, the
 * step returns null and nothing is stored.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvAssignation : IEvaluable
    {
        public NamedVariable Left { get; set; }
        public string OperatorString { get; set; }
        public IEvaluable Right { get; set; }
        public string DebugInfo
        {
            get
            {
                return "ASSIGNATION: What: " + Left.Name + ", Operator: " + OperatorString + ", ToWhat: " + Right.DebugInfo;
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

            var inner = CallsStack.Instance.Log("Evaluating Operation: " + OperatorString, ct, threadId);
            // Evaluating the right side can change evaluator.OnlyStatics, for example through a
            // call to a static function. The flag is captured here and restored before the store,
            // so the variable lookup uses the caller's scope.
            var prevOnlyStatics = evaluator.OnlyStatics;
            var value = Right.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
            {
                CallsStack.Instance.LogCanceled(inner, ct, threadId);
                return null;
            }
            evaluator.OnlyStatics = prevOnlyStatics;

            // SetVariable's result becomes the value of the assignment itself.
            var ans = evaluator.SetVariable(Left.Name, value, ct, threadId);
            CallsStack.Instance.LogCompleted(inner, ct, threadId);

            return ans;
        }
    }
}
