/*
 * Parsed nodes that evaluate to a VariableValue for a given thread.
 */
using System.Threading;

using RalveTra;
using RalveTra.CCTypes;

namespace BrileDex.Evaluable
{
  public interface IEvaluable
  {
    string DebugInfo { get; }
    VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId);
    void AutoBind();
  }
}
