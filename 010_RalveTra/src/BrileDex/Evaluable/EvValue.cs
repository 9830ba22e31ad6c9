using RalveTra;
using System.Threading;

namespace BrileDex.Evaluable
{
    /// <summary>
    /// A actual value that is beeing evaluated, e.g. a number or a string.
    /// </summary>
    public class EvValue : IEvaluable
    {
        public VariableValue Value { get; set; }

        /// <summary>
        /// Value and its TypeDef must both be set before DebugInfo is read.
        /// </summary>
        public string DebugInfo { get { return "\"" + Value.CastToString() + "\"(" + Value.TypeDef.TypeName + ")"; } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;

            // The stored instance itself is returned on every evaluation.
            return Value;
        }

    }
}
