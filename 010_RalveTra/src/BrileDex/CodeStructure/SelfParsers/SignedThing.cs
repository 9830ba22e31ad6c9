/*
 * Parses a unary prefix: when the token at start is a math or logic operator whose text is the
 * add, subtract or not operator, it reads the operand at start + 1 and appends an EvSignedValue
 * wrapping that operand to the caller's list. As with the sibling readers, returning start means
 * nothing was read, and any larger value is the index just after the consumed tokens.
 */
using System;
using System.Collections.Generic;

using BrileDex.Evaluable;
using RalveTra;
using System.Threading;

namespace BrileDex.CodeStructure.SelfParsers
{
  internal class SignedThing
  {
    internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
    {
      var currentCodePartType = codeFlow.Get(start).CodePartType;

      switch (currentCodePartType)
      {
        case CodePartType.Operator_Math:
        case CodePartType.Operator_Logic:
          {
            var currentThing = codeFlow.Get(start).String;
            // Any other operator leaves the position untouched so the caller can try a different
            // reader.
            if (currentThing != Deffinitions.OPERATORS.MATH.ADD
              && currentThing != Deffinitions.OPERATORS.MATH.SUBSTRACT
              && currentThing != Deffinitions.OPERATORS.MATH.NOT)
              return start;

            // The operand goes into a private list, so only the wrapped EvSignedValue reaches the
            // caller's list.
            var sublist = new List<IEvaluable>();
            EvSignedValue toAdd = new EvSignedValue();
            toAdd.Operator = codeFlow.Get(start).String;
            // Operand readers are tried in the order cast, grouping, function call, variable,
            // literal, and the first one that moves past start + 1 wins.
            var maybeNext = Cast.TryRead(start + 1, max, codeFlow, evaluator, ct, threadId, sublist);
            // A reported parsing error aborts the whole prefix and returns start, even if the
            // reader advanced.
            if (evaluator.HasParsingErrors)
              return start;
            if (maybeNext != start + 1)
            {
              AddSignedThing(toAdd, list, sublist);
              return maybeNext;
            }

            maybeNext = Grouping.TryRead(start + 1, max, codeFlow, evaluator, ct, threadId, sublist);
            if (evaluator.HasParsingErrors)
              return start;
            if (maybeNext != start + 1)
            {
              AddSignedThing(toAdd, list, sublist);
              return maybeNext;
            }

            maybeNext = FunctionCall.TryRead(start + 1, max, codeFlow, evaluator, ct, threadId, sublist);
            if (evaluator.HasParsingErrors)
              return start;
            if (maybeNext != start + 1)
            {
              AddSignedThing(toAdd, list, sublist);
              return maybeNext;
            }

            maybeNext = Variable.TryRead(start + 1, max, codeFlow, evaluator, ct, threadId, sublist);
            if (evaluator.HasParsingErrors)
              return start;
            if (maybeNext != start + 1)
            {
              AddSignedThing(toAdd, list, sublist);
              return maybeNext;
            }

            maybeNext = Value.TryRead(start + 1, max, codeFlow, evaluator, ct, threadId, sublist);
            if (evaluator.HasParsingErrors)
              return start;
            if (maybeNext != start + 1)
            {
              AddSignedThing(toAdd, list, sublist);
              return maybeNext;
            }

            return start;
          }
      }
      return start;
    }

    private static void AddSignedThing(EvSignedValue evaluable, 
      List<Evaluable.IEvaluable> list, List<Evaluable.IEvaluable> sublist)
    {
      // Takes the first operand read, so the successful reader must have added at least one item.
      evaluable.Value = sublist[0];
      list.Add(evaluable);
    }
  }

}
