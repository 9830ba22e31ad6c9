/*
 * Reads a variable's value from the evaluator by name and logs the lookup in CallsStack. Names
 * beginning with "@" are first passed through the evaluator's SolveName, and the resolved string
 * is looked up instead; other names are looked up as written. Whatever GetInternalVariable returns
 * is passed back as it is.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Threading;

namespace BrileDex.Evaluable
{
    /// <summary>
    /// A variable, e.g. a variable.
    /// </summary>
    public class EvVariable : IEvaluable
    {
        public string Name { get; set; }

        public string DebugInfo { get { return "val:\"" + Name + "\""; } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;

            var ls = CallsStack.Instance.Log("Evaluating variable: " + Name, ct, threadId);
            VariableValue res = null;
            if (Name.StartsWith("@"))
            {
                var solvedString = evaluator.SolveName(Name, ct, threadId);
                res = evaluator.GetInternalVariable(solvedString, ct, threadId);

            }
            else
            {
                res = evaluator.GetInternalVariable(Name, ct, threadId);
            }

            CallsStack.Instance.LogCompleted(ls, ct, threadId);
            return res;
        }


    }
}
