/*
 * One registered overload: its documentation, the parameters used for call matching, and the
 * delegate that runs it.
 */
using RalveTra;
using System;
using System.Collections.Generic;

namespace BrileDexManager
{
  internal class FunctionDetails
  {
    public Documented Documentation;
    public DocumentedParameter[] Parameters;
    public Func<string, List<VariableValue>, System.Threading.CancellationToken, string, VariableValue> Proccessor;
  }
}
