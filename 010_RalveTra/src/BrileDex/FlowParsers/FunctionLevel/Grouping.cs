/*
 * Finds the extent of a parenthesised group in a code flow and wraps it as a CSGrouping whose
 * CodeStart and CodeStop are the two bracket tokens. The keyword parsers use it for conditions,
 * for headers and for catch declarations.
 */
using BrileDex.CodeStructure;
using RalveTra;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class Grouping
    {
        public static Boolean IsStart(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType == CodePartType.GroupStart)
            {
                return true;
            }
            return false;
        }

        public static ICodeStructure Read(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            CSGrouping grouping = new CSGrouping();
            grouping.CodeStart = start;
            stop = FindEnd(start, max, codeFlow);
            grouping.CodeStop = stop;
            grouping.CodeView = codeFlow.GetCodeView(grouping.CodeStart, grouping.CodeStop);

            return grouping;
        }

        /// <summary>
        /// Counts GroupStart and GroupStop from start up to max inclusive and returns the stop that
        /// balances them; for ( ( ) ) at 0..3 that is 3. Without a balance it returns start.
        /// </summary>
        private static Int32 FindEnd(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            Int32 _startCounter = 0;
            Int32 _stopCounter = 0;
            for (int idx = start; idx < max + 1; idx++)
            {
                if (codeFlow.Get(idx).CodePartType == CodePartType.GroupStart)
                {
                    _startCounter++;
                }
                else if (codeFlow.Get(idx).CodePartType == CodePartType.GroupStop)
                {
                    _stopCounter++;

                    if (_startCounter == _stopCounter)
                    {
                        return idx;
                    }
                }
            }
            return start;
        }
    }
}
