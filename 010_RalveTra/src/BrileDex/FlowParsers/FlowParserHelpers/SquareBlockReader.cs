/*
 * Reads or steps over square-bracket dimension groups in a code flow. Skip calls SkipOne
 * repeatedly, so back-to-back groups are passed in one call. ReadAll calls Read repeatedly and
 * keeps one list of evaluated values per group. Read walks the tokens of one group, evaluates each
 * part between separators through Expression.TryRead and an EvExpression, and recurses when a
 * bracket opens inside the group. A group whose brackets never balance before StopPosition makes
 * the reading methods throw.
 */
using BrileDex.CodeStructure.SelfParsers;
using BrileDex.Evaluable;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.FlowParsers.FlowParserHelpers
{
    static class SquareBlockReader
    {

        /// <summary>
        /// Stops as soon as SkipOne leaves position unchanged, which happens when the current token
        /// is not a DimensionStart.
        /// </summary>
        public static void Skip(CodeBlock codeBlock, CodeFlow codeFlow, ref int position)
        {
            int lastPosition = position;
            while (true)
            {
                SkipOne(codeBlock, codeFlow, ref position);
                if (lastPosition == position)
                {
                    return;
                }
                lastPosition = position;
            }
        }

        /// <summary>
        /// Counts opening and closing dimension tokens from position, and when they balance, moves
        /// position one past the closing token. For [ [ ] ] at 0..3 the counts balance at 3 and
        /// position becomes 4.
        /// </summary>
        private static void SkipOne(CodeBlock codeBlock, CodeFlow codeFlow, ref int position)
        {
            CodePart codePart;
            int _startBlockCounter = 0;
            int _endBlockCounter = 0;

            codePart = codeFlow.Get(position);
            if (codePart.CodePartType != CodePartType.DimensionStart)
            {
                return;
            }

            for (int idx = position; idx < codeBlock.StopPosition; idx++)
            {
                codePart = codeFlow.Get(idx);
                if (codePart.CodePartType == CodePartType.DimensionStart)
                {
                    _startBlockCounter++;
                }
                else if (codePart.CodePartType == CodePartType.DimensionStop)
                {
                    _endBlockCounter++;
                    if (_startBlockCounter == _endBlockCounter)
                    {
                        position = idx + 1;
                        return;
                    }
                }
            }
            throw new Exception("Invalid squared block format!");
        }

        /// <summary>
        /// Fills allDimensions with one slot per part of the group: the opening bracket creates
        /// slot 0, each GroupSeparator appends another, and each part's value goes into the slot
        /// current at that point. For [ 1 , 2 ] the list ends with two values and position is set
        /// after the closing bracket. Returns false with an empty list when position is not on a
        /// DimensionStart.
        /// </summary>
        private static Boolean Read(CodeBlock codeBlock, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, String threadId, ref int position, out List<VariableValue> allDimensions)
        {
            CodePart codePart;
            int _startBlockCounter = 0;
            int _endBlockCounter = 0;
            allDimensions = new List<VariableValue>();
            int currentDimension = -1;

            codePart = codeFlow.Get(position);
            if (codePart.CodePartType != CodePartType.DimensionStart)
            {
                return false;
            }

            for (int idx = position; idx < codeBlock.StopPosition; idx++)
            {
                codePart = codeFlow.Get(idx);
                if (codePart.CodePartType == CodePartType.DimensionStart)
                {
                    currentDimension++;
                    allDimensions.Add(null);
                    // A DimensionStart met after the group's opening bracket is handed to a
                    // recursive Read, which advances idx past its own closing bracket; the
                    // decrement offsets the loop's increment. Only the outer bracket is counted in
                    // _startBlockCounter.
                    if (currentDimension != 0)
                    {
                        List<VariableValue> vV;
                        Read(codeBlock, codeFlow, evaluator, ct, threadId, ref idx, out vV);
                        idx--;
                        allDimensions[currentDimension] = VVListToVV(vV);
                    }
                    else
                    {
                        _startBlockCounter++;
                    }
                }
                else if (codePart.CodePartType == CodePartType.DimensionStop)
                {
                    _endBlockCounter++;
                    currentDimension = -1;
                    if (_startBlockCounter == _endBlockCounter)
                    {
                        position = idx + 1;
                        return true;
                    }
                }
                else if (codePart.CodePartType == CodePartType.GroupSeparator)
                {
                    currentDimension++;
                    allDimensions.Add(null);
                }
                else
                {
                    EvExpression evExpression = new EvExpression();
                    List<IEvaluable> evaluables = new List<IEvaluable>();
                    // Scanning resumes at the index TryRead returns, and the decrement offsets the
                    // loop's increment. The parsed terms arrive in evaluables.
                    idx = Expression.TryRead(idx, codeBlock.StopPosition, codeFlow, evaluator, ct, threadId, evaluables);
                    idx--;
                    for (int evIdx = 0; evIdx < evaluables.Count; evIdx++)
                    {
                        evExpression.AddTerm(evaluables[evIdx]);
                    }

                    // Evaluate may change OnlyStatics on the shared evaluator, so the caller's
                    // setting is saved and put back afterwards.
                    Boolean oldValue = evaluator.OnlyStatics;
                    VariableValue variableValue = evExpression.Evaluate(evaluator, ct, threadId);
                    evaluator.OnlyStatics = oldValue;
                    allDimensions[currentDimension] = variableValue;
                }
            }

            throw new Exception("Invalid squared block format!");
        }

        private static VariableValue VVListToVV(List<VariableValue> allDimensions)
        {
            return new VariableValue();
        }



        /// <summary>
        /// Appends one list per consecutive bracket group and skips empty lists; the loop ends on
        /// the first Read that finds no DimensionStart. For [1][2] followed by another token,
        /// allDimensions holds two single-value lists and position sits on that token.
        /// </summary>
        public static Boolean ReadAll(CodeBlock codeBlock, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, String threadId, ref int position, out List<List<VariableValue>> allDimensions)
        {
            allDimensions = new List<List<VariableValue>>();
            List<VariableValue> one = new List<VariableValue>();
            bool wasOne = true;
            while (wasOne)
            {
                wasOne = Read(codeBlock, codeFlow, evaluator, ct, threadId, ref position, out one);
                
                if (one.Count != 0)
                {
                    allDimensions.Add(one);
                }
            }
            return one.Count != 0;
        }
    }
}
