using System.Collections.Generic;
using System.Threading;

using BrileDex.Evaluable;

namespace BrileDex.CodeStructure
{
  /// <summary>
  /// This interface is the base of all elements in the code, it's the core of the language.
  /// </summary>
  public interface ICodeStructure
  {
    /// <summary>
    /// The code that this element represent.
    /// </summary>
    string CodeView { get; set; }
    /// <summary>
    /// The start of search position in the global scope.
    /// </summary>
    int CodeStart { get; set; }
    /// <summary>
    /// The end of search position in the global scope.
    /// </summary>
    int CodeStop { get; set; }
    /// <summary>
    /// Turns the code flow between start and max into evaluables for the given evaluator,
    /// cancellation token and thread id.
    /// </summary>
    List<IEvaluable> PrepareEval(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId);
  }
}
