/*
 * Parses while loops. The keyword must be followed by a parenthesised condition, kept as a
 * CSLinePart, and the loop body is the single statement after it, read through Generic.ReadLine;
 * the loop's stop is the body's stop.
 */
using BrileDex.CodeStructure;
using RalveTra;
using static RalveTra.Deffinitions;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class While
    {
        public static Boolean IsStart(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword ||
                codeFlow.Get(start).String != KEYWORDS.KEYW_WHILE)
            {
                return false;
            }
            if (!Grouping.IsStart(start + 1, max, codeFlow))
            {
                return false;
            }
            return true;
        }

        public static ICodeStructure Read(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            CSWhile fWhile = new CSWhile();
            fWhile.CodeStart = start;

            Int32 _s;
            ICodeStructure _condition = Grouping.Read(start + 1, max, codeFlow, out _s);
            CSLinePart condition = new CSLinePart();
            // The condition range drops the brackets, but its CodeView is taken over the full
            // group including them.
            condition.CodeStart = _condition.CodeStart + 1;
            condition.CodeStop = _condition.CodeStop - 1;
            condition.CodeView = codeFlow.GetCodeView(_condition.CodeStart, _condition.CodeStop);

            fWhile.ConditionCode = condition;
            // The body starts one past the condition's closing bracket; for while ( x ) a ; at
            // 0..5 it starts at 4 and stop becomes 5.
            Int32 _c = _s + 1;
            ICodeStructure _loopbody = null;
            Int32 _i = _c;
            _loopbody = Generic.ReadLine(_c, max, codeFlow, out _i);
            fWhile.LoopCode = _loopbody;

            stop = _i;
            fWhile.CodeStop = stop;
            fWhile.CodeView = codeFlow.GetCodeView(fWhile.CodeStart, fWhile.CodeStop);

            return fWhile;

        }
    }
}
