/*
 * Parses if statements. The condition group is kept as a CSLinePart, and the then branch and an
 * optional else branch are each read as one statement through Generic.ReadLine, so an else
 * followed by if chains another IfThenElse.
 */
using BrileDex.CodeStructure;
using RalveTra;
using static RalveTra.Deffinitions;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class IfThenElse
    {
        public static Boolean IsStart(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword ||
                codeFlow.Get(start).String != KEYWORDS.KEYW_IF)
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
            CSIfThenElse fIf = new CSIfThenElse();
            fIf.CodeStart = start;

            Int32 _s;
            ICodeStructure _condition = Grouping.Read(start + 1, max, codeFlow, out _s);
            CSLinePart condition = new CSLinePart();
            // The condition's code range excludes the brackets, while its CodeView covers the
            // whole group including them.
            condition.CodeStart = _condition.CodeStart +1;
            condition.CodeStop = _condition.CodeStop-1;
            condition.CodeView = codeFlow.GetCodeView(_condition.CodeStart, _condition.CodeStop);

            fIf.ConditionCode = condition;
            Int32 _c = _s + 1;
            ICodeStructure _then = null;
            Int32 _i = _c;
            _then = Generic.ReadLine(_c, max, codeFlow, out _i);
            fIf.ThenCode = _then;

            // else must be the very next token after the last token of the then statement. For if
            // ( x ) a ; else b ; at 0..8, the then line ends at 5, else is at 6, the else line
            // ends at 8 and stop is 8.
            if (Generic.IsKeyword(KEYWORDS.KEYW_ELSE, _i + 1, max, codeFlow))
            {
                Int32 _m = 0;
                ICodeStructure _else = Generic.ReadLine(_i + 2, max, codeFlow, out _m);
                stop = _m;
                fIf.CodeStop = stop;
                fIf.CodeView = codeFlow.GetCodeView(fIf.CodeStart, fIf.CodeStop);
                fIf.ElseCode = _else;
            }
            else
            {
                stop = _i;
                fIf.CodeStop = stop;
                fIf.CodeView = codeFlow.GetCodeView(fIf.CodeStart, fIf.CodeStop);

            }

            return fIf;
        }
    }
}
