/*
 * Reads one Name_Of_Variable token into an EvVariable that holds only its name and returns start +
 * 1. Any other token type returns start unchanged and adds nothing.
 */
using System;
using System.Collections.Generic;

using RalveTra;
using BrileDex.FlowParsers.FlowParserHelpers;
using BrileDex.Evaluable;
using BrileDex.Diagnostics;
using System.Threading;

namespace BrileDex.CodeStructure.SelfParsers
{
  internal class Variable
  {
    internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
    {
      // Read the variable.
      var currentCodePartType = codeFlow.Get(start).CodePartType;

      if (currentCodePartType != CodePartType.Name_Of_Variable)
        return start;

      var name = codeFlow.Get(start).String;
      EvVariable toAdd = new EvVariable();
      toAdd.Name = name;

      list.Add(toAdd);

      return start + 1;
    }
  }
}
