/*
 * Reads a plain statement as the tokens from start through the next LineStop, which becomes both
 * CodeStop and the returned stop.
 */
using BrileDex.CodeStructure;
using RalveTra;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class SimpleLine
    {

        public static ICodeStructure Read(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            CSSimpleLine simpleLine = new CSSimpleLine();
            simpleLine.CodeStart = start;
            stop = FindEnd(start, max, codeFlow);
            simpleLine.CodeStop = stop;
            simpleLine.CodeView = codeFlow.GetCodeView(simpleLine.CodeStart, simpleLine.CodeStop);

            return simpleLine;
        }

        /// <summary>
        /// Searches up to max inclusive; when no LineStop is found it returns start, so the line
        /// covers a single token.
        /// </summary>
        private static Int32 FindEnd(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            for (int idx = start; idx < max + 1; idx++)
            {
                if (codeFlow.Get(idx).CodePartType == CodePartType.LineStop)
                {
                    return idx;
                }
            }
            return start;
        }
    }
}
