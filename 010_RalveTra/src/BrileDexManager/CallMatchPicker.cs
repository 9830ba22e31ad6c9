/*
 * Chooses which registered overload of a function fits a list of argument values. RateSignature
 * gives a signature 1 when each argument's type name equals the declared type or the declared type
 * is any, and 0 otherwise; one params parameter absorbs a run of arguments. PickBestCallMatch
 * returns the index of the only matching signature, -1 when none match and -4 when several do.
 */
using RalveTra;

using System;
using System.Collections.Generic;
using System.Collections.Immutable;


namespace BrileDexManager
{
  internal static class CallMatchPicker
  {
    /// <summary>
    /// Based on a rating system, safe.
    /// Ratings:
    /// - 0 : nothing matched
    /// - 1 : something matched
    /// </summary>
    internal static int PickBestCallMatch(ImmutableArray<FunctionDetails> availableCombinations, List<VariableValue> parameters)
    {
      int matchIndex = 0;
      int bestRating = 0;
      // Counts the signatures that share the best rating; ratings are only 0 or 1, so f(int) and
      // f(any) called with one int tie and give -4.
      int amountBestRating = 0;
      for(int i = 0; i < availableCombinations.Length; i++)
      {
        var rate = RateSignature(availableCombinations[i], parameters);
        if (rate != 0)
        {
          if (rate > bestRating)
          {
            bestRating = rate;
            matchIndex = i;
            amountBestRating = 1;
          }
          else if (rate == bestRating)
          {
            amountBestRating++;
          }
        }
      }
      // The tie test runs first; with no match the count stays 0, so the result is -1.
      if (amountBestRating > 1)
      {
        return -4;
      }
      if (bestRating == 0)
      {
        return -1;
      }
      return matchIndex;
    }

    private static int RateSignature(FunctionDetails signature, List<VariableValue> parameters)
    {
      if (signature.Parameters.Length == 0 &&  parameters.Count == 0)
        return 1;
      else if (signature.Parameters.Length == 0)
        return 0;
      else if (parameters.Count == 0)
        return 0;

      // Parameters before params are checked front to back, those after it back to front from both
      // ends, and the span between them is checked last against the params type.
      bool bContinue = true;
      bool beforeParamsMode = true;
      bool afterParamsMode = false;
      int i1 = -1, i2 = -1;
      int afterParamsStarter = parameters.Count;
      int paramsSignatureParameterStarter = signature.Parameters.Length;
      int paramsListStarter = -1;
      int paramsListStopper = -1;

      string paramsTypeName = "";
      int maxCount = Math.Max(parameters.Count, signature.Parameters.Length);
      int actualCount = 0;
      int loopCounter = 0;
      while (bContinue)
      {
        if (beforeParamsMode)
        {
          i1++;
          i2++;
          if (i2 >= signature.Parameters.Length) return 0;
          // continue skips the loop counter, so switching mode does not use up one of the maxCount
          // iterations.
          if (signature.Parameters[i2].ElementAttribute == "params")
          {
            beforeParamsMode = false;
            afterParamsMode = true;
            paramsListStarter = i1;
            paramsTypeName = signature.Parameters[i2].ElementType;
            continue;
          }
          if (i1 >= parameters.Count) return 0;
          if (signature.Parameters[i2].ElementType == parameters[i1].TypeDef.TypeName
            || signature.Parameters[i2].ElementType == "any")
            actualCount++;
          else return 0;
        }
        if (afterParamsMode)
        {
          afterParamsStarter--;
          paramsSignatureParameterStarter--;
          if (i2 >= signature.Parameters.Length) return 0;
          if (signature.Parameters[paramsSignatureParameterStarter].ElementAttribute == "params")
          {
            beforeParamsMode = false;
            afterParamsMode = false;
            paramsListStopper = afterParamsStarter;
            continue;
          }
          if (afterParamsStarter < paramsListStarter) return 0;
          if (signature.Parameters[paramsSignatureParameterStarter].ElementType == parameters[afterParamsStarter].TypeDef.TypeName
            || signature.Parameters[paramsSignatureParameterStarter].ElementType == "any")
            actualCount++;
          else return 0;
        }

        // For example, signature (string, params int, bool) with arguments (string, int, int,
        // bool) checks string first, then bool from the end, and here checks arguments 1 to 2 as
        // int.
        if (!beforeParamsMode && !afterParamsMode)
        {
          for (int i = paramsListStarter; i <= paramsListStopper; i++)
          {
            if (parameters[i].TypeDef.TypeName == paramsTypeName || paramsTypeName == "any")
              actualCount++;
            else return 0;
          }
          loopCounter = maxCount;
        }

        loopCounter++;
        bContinue = loopCounter < maxCount;
      }
      return 1;
    }
  }
}
