/*
 * Parses a for statement: the keyword must be followed by a parenthesised group, and the body
 * after that group is read as one statement through Generic.ReadLine.
 */
using BrileDex.CodeStructure;
using RalveTra;
using static RalveTra.Deffinitions;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class For
    {
        public static Boolean IsStart(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword ||
                codeFlow.Get(start).String != KEYWORDS.KEYW_FOR)
            {
                return false;
            }
            if (!Grouping.IsStart(start+1, max, codeFlow))
            {
                return false;
            }
            return true;
        }

        public static ICodeStructure Read(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            CSFor fFor = new CSFor();
            fFor.CodeStart = start;

            Int32 _s;
            Int32 _p = start + 1;

            // Only the closing-bracket index _s is used from this group; the body begins right
            // after it.
            Grouping.Read(_p, max, codeFlow, out _s);

            // The three header parts are read as simple lines, each starting one past the previous
            // part's LineStop. stop serves as that cursor and is later replaced by the end of the
            // body.
            ICodeStructure _initCode = SimpleLine.Read(_p +1 , max, codeFlow, out stop);
            ICodeStructure _conditionCode = SimpleLine.Read(stop + 1, max, codeFlow, out stop);
            ICodeStructure _incrementCode = SimpleLine.Read(stop + 1, max, codeFlow, out stop);

            fFor.InitCode = _initCode;
            fFor.ConditionCode = _conditionCode;
            fFor.IncrementCode = _incrementCode;

            Int32 _c = _s + 1;
            ICodeStructure _statement = null;
            Int32 _i = _c;
            _statement = Generic.ReadLine(_c, max, codeFlow, out _i);
            fFor.StatementCode = _statement;

            stop = _i;
            fFor.CodeStop = stop;
            fFor.CodeView = codeFlow.GetCodeView(fFor.CodeStart, fFor.CodeStop);

            return fFor;
        }
    }
}
