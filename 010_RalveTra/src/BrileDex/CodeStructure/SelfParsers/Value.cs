/*
 * Turns a single literal token (null, bool, string or number) into an EvValue holding a
 * VariableValue of the matching engine type, appends it to the list and returns start + 1. Any
 * other token type returns start and adds nothing.
 */
using System;
using System.Collections.Generic;

using RalveTra;
using BrileDex.Evaluable;
using RalveTra.CCTypes;
using BrileDex.FlowParsers.FlowParserHelpers;
using System.Threading;

namespace BrileDex.CodeStructure.SelfParsers
{
  internal class Value
  {
    internal static int TryRead(int start, int max, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, string threadId, List<Evaluable.IEvaluable> list)
    {
      var currentCodePartType = codeFlow.Get(start).CodePartType;

      if (currentCodePartType != CodePartType.Value_Bool
        && currentCodePartType != CodePartType.Value_Number
        && currentCodePartType != CodePartType.Value_Null
        && currentCodePartType != CodePartType.Value_String)
      {
        return start;
      }

      // Got it! Read the Value variable and create the matching IInnerVariableValue object.
      IInnerVariableValue innerValue;

      EvValue toReturn = new EvValue();
      var drag = codeFlow.Get(start).String;
      if (currentCodePartType == CodePartType.Value_Null)
      {
        // Null literals share the one CCNull instance instead of creating a new value.
        innerValue = CCNull.Instance;
      }
      else if (currentCodePartType == CodePartType.Value_Bool)
      {
        innerValue = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
        ((CCBool)innerValue).Read(drag);
      }
      else if (currentCodePartType == CodePartType.Value_String)
      {
        innerValue = new CCString(new ValueTypeDef(EEngineDataType.@string.ToString()));
        ((CCString)innerValue).Read(drag);
      }
      else if (currentCodePartType == CodePartType.Value_Number)
      {
        // Text that fits an int becomes an int, and anything else is typed by its last character:
        // 42l becomes long and 1.5f float, while 1.5 and 2147483648 (too big for int) fall to
        // double.
        if (int.TryParse(drag, out int iReader))
        {
          innerValue = new CCInt(new ValueTypeDef(EEngineDataType.@int.ToString()));
          ((CCInt)innerValue).Read(drag);
        }
        else
        {
          switch (drag[drag.Length - 1])
          {
            // A number with a trailing n still becomes an int, read by CCInt itself, because
            // int.TryParse rejects the suffix.
            case 'n':
              innerValue = new CCInt(new ValueTypeDef(EEngineDataType.@int.ToString()));
              ((CCInt)innerValue).Read(drag);
              break;
            case 'l':
              innerValue = new CCLong(new ValueTypeDef(EEngineDataType.@long.ToString()));
              ((CCLong)innerValue).Read(drag);
              break;
            case 'f':
              innerValue = new CCFloat(new ValueTypeDef(EEngineDataType.@float.ToString()));
              ((CCFloat)innerValue).Read(drag);
              break;
            case 'd':
            default:
              innerValue = new CCDouble(new ValueTypeDef(EEngineDataType.@double.ToString()));
              ((CCDouble)innerValue).Read(drag);
              break;
          }
        }
      }
      else
        throw new Exception("Unknown value type!");

      VariableValue varValue = new VariableValue(innerValue);

      toReturn.Value = varValue;

      list.Add(toReturn);

      // Exactly one token is consumed for every literal.
      return start + 1;
    }
  }
}
