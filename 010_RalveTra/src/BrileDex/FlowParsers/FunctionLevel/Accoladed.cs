/*
 * Recognises a brace-delimited block at a token index and builds a CSAccoladed for it. Its
 * children are the statements inside, each read through Generic.ReadLine, which can come back here
 * for nested blocks.
 */
using BrileDex.CodeStructure;
using RalveTra;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class Accoladed
    {
        public static Boolean IsStart(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType == CodePartType.BlockStart)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Children are read from the token after the opening brace until the cursor reaches the
        /// closing one. For { a ; } at 0..3, FindEnd gives 3, one simple line covers 1..2, and the
        /// next cursor, 3, ends the loop.
        /// </summary>
        public static ICodeStructure Read(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            CSAccoladed accoladed = new CSAccoladed();
            accoladed.CodeStart = start;
            stop = FindEnd(start, max, codeFlow);
            accoladed.CodeStop = stop;
            accoladed.CodeView = codeFlow.GetCodeView(accoladed.CodeStart, accoladed.CodeStop);

            int current = start + 1;
            Int32 _s;
            while (accoladed.CodeStop > current)
            {
                ICodeStructure cs = Generic.ReadLine(current, max, codeFlow, out _s);
                accoladed.Childs.Add(cs);
                current = _s + 1;
            }

            return accoladed;
        }

        /// <summary>
        /// Returns the index of the BlockStop that balances the first BlockStart, scanning up to
        /// max inclusive. Without a balance it returns start, and Read then makes no children.
        /// </summary>
        private static Int32 FindEnd(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            Int32 _startCounter = 0;
            Int32 _stopCounter = 0;
            for (int idx = start; idx < max + 1; idx++)
            {
                if (codeFlow.Get(idx).CodePartType == CodePartType.BlockStart)
                {
                    _startCounter++;
                }
                else if (codeFlow.Get(idx).CodePartType == CodePartType.BlockStop)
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
