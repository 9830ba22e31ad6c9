/*
 * Sends a statement that starts at a token index to the parser for its kind. Every statement
 * parser reads nested bodies through ReadLine, so statements of any depth are parsed by recursion.
 */
using BrileDex.CodeStructure;
using RalveTra;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class Generic
    { 
        /// <summary>
        /// Matches the token's type and exact text; the statement parsers use it for the else,
        /// catch and finally keywords that follow a statement.
        /// </summary>
        public static Boolean IsKeyword(String keyword, Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType == CodePartType.Keyword &&
                codeFlow.Get(start).String == keyword)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Each kind is tried in turn, and anything that matches none is a simple line. A keyword
        /// such as if without a following group is therefore read up to the next LineStop.
        /// </summary>
        private static ELineType GetLineType(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (IfThenElse.IsStart(start, max, codeFlow))
            {
                return ELineType.If;
            }
            if (TryCatchFinally.IsStart(start, max, codeFlow))
            {
                return ELineType.Try;
            }
            if (While.IsStart(start, max, codeFlow))
            {
                return ELineType.While;
            }
            if (For.IsStart(start, max, codeFlow))
            {
                return ELineType.For;
            }
            if (Accoladed.IsStart(start, max, codeFlow))
            {
                return ELineType.Accoladed;
            }
            return ELineType.SimpleLine;
        }

        public static ICodeStructure ReadLine(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            switch (GetLineType(start, max, codeFlow))
            {
                case ELineType.If:
                    return IfThenElse.Read(start, max, codeFlow, out stop);
                case ELineType.Try:
                    return TryCatchFinally.Read(start, max, codeFlow, out stop);
                case ELineType.While:
                    return While.Read(start, max, codeFlow, out stop);
                case ELineType.For:
                    return For.Read(start, max, codeFlow, out stop);
                case ELineType.Accoladed:
                    return Accoladed.Read(start, max, codeFlow, out stop);
                case ELineType.SimpleLine:
                    return SimpleLine.Read(start, max, codeFlow, out stop); 
            }
            // GetLineType yields only the six values handled above, so this line is not reached
            // with the kinds shown.
            throw new InvalidOperationException();
        }
    }
}
