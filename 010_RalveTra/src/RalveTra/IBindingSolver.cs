/*
 * Registration surface for host functions and namespaces; Solver implements it and stores them in
 * its namespace tree.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RalveTra
{
  public interface IBindingSolver
  {
    void RegisterSolver(string fullPath, Documented functionName, DocumentedParameter[] parameters, Func<string, List<VariableValue>, CancellationToken, string, VariableValue> proccessor);
    void RegisterNamespace(Documented fullNamespace);
  }
}
