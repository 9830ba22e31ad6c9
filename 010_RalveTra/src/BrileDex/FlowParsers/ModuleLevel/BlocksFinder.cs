/*
 * Splits a whole code flow into consecutive CodeBlocks, each running from its first token to the
 * token that ends it, inclusive. The blocks leave no gaps. ReadCodeBlocks walks the flow and asks
 * GetSimpleLineOrBlockEnd where each piece ends; the next block starts one past that end.
 */
using System;
using System.Collections.Generic;
using Language = RalveTra;

namespace BrileDex.FlowParsers.ModuleLevel
{
    public static class BlocksFinder
    {
        /// <summary>
        /// An empty flow gives an empty list. Otherwise every position from 0 to Count() - 1 falls
        /// into exactly one block.
        /// </summary>
        public static List<CodeBlock> ReadCodeBlocks(CodeFlow codeFlow)
        {
            var result = new List<CodeBlock>();
            CodeBlock block;
            int current = 0;
            int flowLenght = codeFlow.Count();
            while (current < flowLenght)
            {
                block = new CodeBlock();
                // For the tokens `a = 1 ;` starting at 0, the end is the LineStop at 3, so the
                // block is [0,3] and the next block starts at 4.
                int endOfBlock = GetSimpleLineOrBlockEnd(codeFlow, current);
                block.StartPosition = current;
                block.StopPosition = endOfBlock;
                result.Add(block);
                current = endOfBlock + 1;
            }
            return result;
        }

        /// <summary>
        /// Returns the index of the LineStop or BlockStop that closes the piece starting at
        /// startPosition. It counts BlockStart and BlockStop tokens after the first token. The
        /// first LineStop seen while the counts are equal ends the piece, and so does the BlockStop
        /// that makes them equal.
        /// </summary>
        private static int GetSimpleLineOrBlockEnd(CodeFlow codeFlow, int startPosition)
        {
            var curCodePart = codeFlow.Get(startPosition);
            // A terminator at the start becomes a one-token block. This keeps the outer loop
            // advancing by at least one position.
            if (curCodePart.CodePartType == Language.CodePartType.BlockStop ||
                curCodePart.CodePartType == Language.CodePartType.LineStop)
            {
                return startPosition;
            }
            int blockStarts = 0;
            int blockEnds = 0;
            int flowLenght = codeFlow.Count();
            // The scan begins after the first token, so that token is never counted as a
            // BlockStart.
            for (int i = startPosition + 1; i < flowLenght; i++)
            {
                curCodePart = codeFlow.Get(i);
                if (curCodePart.CodePartType == Language.CodePartType.BlockStart)
                {
                    blockStarts++;
                    continue;
                }
                if (curCodePart.CodePartType == Language.CodePartType.BlockStop)
                {
                    blockEnds++;
                    // Example: `f ( ) { x ; }` from 0 gives BlockStart at 3 (starts = 1). The ';'
                    // at 5 is passed because the counts differ, and the '}' at 6 makes ends = 1,
                    // so 6 is returned.
                    if (blockEnds == blockStarts)
                    {
                        //Block end found
                        return i;
                    }
                    continue;
                }
                if (curCodePart.CodePartType == Language.CodePartType.LineStop)
                {
                    // With equal counts, this LineStop is outside any open block and ends a plain
                    // statement.
                    if (blockEnds == blockStarts)
                    {
                        //Simple line end
                        return i;
                    }
                    continue;
                }
            }
            // Reaching the end of the flow without a terminator throws NotImplementedException,
            // which aborts ReadCodeBlocks.
            throw new NotImplementedException();
        }
    }
}
