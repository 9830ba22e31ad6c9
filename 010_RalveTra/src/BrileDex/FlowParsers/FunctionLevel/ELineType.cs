/*
 * Kinds of statement line a function body is split into.
 */
using BrileDex.Evaluable;


namespace BrileDex.FlowParsers.FunctionLevel
{
  public enum ELineType
  {
    If,
    Accoladed,
    SimpleLine,
    While,
    Try,
    For
  }
}
