/*
 * Recognises a type name at a given token position and, on success, appends it to an evaluable
 * list as an EvType. The name may be followed by a generics block of comma-separated type
 * arguments, which TypeReader parses, and then by square-bracket blocks, which SquareBlockReader
 * parses. A match counts only when a DotSeparator token follows the whole type.
 */
using System;
using System.Collections.Generic;

using BrileDex.Evaluable;
using RalveTra;

using System.Threading;
using BrileDex.FlowParsers;
using BrileDex.FlowParsers.FlowParserHelpers;

namespace BrileDex.CodeStructure.SelfParsers
{
  internal class Typename
  {
    /// <summary>
    /// Returns the index of the trailing dot and adds one EvType on success; otherwise it returns
    /// start and leaves the list unchanged.
    /// </summary>
    internal static int TryRead(int start, int max, 
      CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
    {
      int position = start;
      var maybeNext = TryRead(start, max, codeFlow, evaluator, ct, threadId, ref position, out var typeDef);
      // The private overload returns its unchanged position on failure, so equality with position
      // means nothing was matched.
      if (maybeNext == position)
        return start;
      EvType toAdd = new EvType();
      toAdd.ValueTypeDef = typeDef;
      list.Add(toAdd);
      return maybeNext;
    }

    /// <summary>
    /// The first token is taken as the name without checking its type; position itself is never
    /// modified, and only the local copy advances.
    /// </summary>
    private static int TryRead(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, ref int position, out ValueTypeDef valueType)
    {
      int position1 = position;
      string name = codeFlow.Get(position1).String;
      position1 += 1;
      List<List<VariableValue>> values = new List<List<VariableValue>>();
      var genericDefinitions = new List<ValueTypeDef>();
      ValueTypeDef toAdd = null;
      if (position1 <= max)
      {
        var tpGenerics = codeFlow.Get(position1);
        if (tpGenerics.CodePartType == CodePartType.GenericsEnumStart)
        {
          position1++;
          if (position1 <= max)
          {
            // TypeReader advances position1 past each type argument it reads.
            TypeReader.Read(new CodeBlock(start, max), codeFlow, evaluator, ct, threadId, ref position1, out toAdd);
            if (toAdd != null)
            {
              genericDefinitions.Add(toAdd);

              var cp = codeFlow.Get(position1);
              // Further type arguments follow each GroupSeparator, so for List<int, string> two
              // definitions are collected before the stop token.
              while (cp.CodePartType == CodePartType.GroupSeparator)
              {
                position1 += 1;
                TypeReader.Read(new CodeBlock(start, max), codeFlow, evaluator, ct, threadId, ref position1, out toAdd);
                if (toAdd != null)
                {
                  genericDefinitions.Add(toAdd);
                }
                cp = codeFlow.Get(position1);
              }

              // This check runs only when the first argument parsed; a null first argument skips
              // it silently.
              if (cp.CodePartType != CodePartType.GenericsEnumStop)
                throw new Exception("Generics end block missing!");
              position1 += 1;
            }
          }
        }
      }
      bool doContinue = true;
      if (position1 <= max)
      {
        // ReadAll is called until it returns false or position1 passes max.
        while (doContinue)
        {
          if (position1 > max)
            break;
          doContinue = SquareBlockReader.ReadAll(new CodeBlock(start, max),
            codeFlow, evaluator, ct, threadId, ref position1, out values);
        }
      }
      // Also has to follow up with a separator.
      if (position1 > max || codeFlow.LineParts[position1].CodePartType != CodePartType.DotSeparator)
      {
        // A type with no dot after it is rejected.
        valueType = null;
        return position;
      }

      // On success the returned index points at the dot itself, not past it.
      valueType = new ValueTypeDef(name, values, genericDefinitions);
      return position1;
    }
  }
}
