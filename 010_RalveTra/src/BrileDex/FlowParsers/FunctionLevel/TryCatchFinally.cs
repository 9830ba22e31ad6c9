/*
 * Parses try statements. The try keyword must be followed directly by a braced block, and after it
 * an optional catch, with or without a parenthesised declaration, and an optional finally are each
 * read as one statement through Generic.ReadLine. CodeStop and CodeView are set again after each
 * part, so they end at the last part read.
 */
using BrileDex.CodeStructure;
using RalveTra;
using static RalveTra.Deffinitions;
using System;

namespace BrileDex.FlowParsers.FunctionLevel
{
    public class TryCatchFinally
    {
        public static Boolean IsStart(Int32 start, Int32 max, CodeFlow codeFlow)
        {
            if (codeFlow.Get(start).CodePartType != CodePartType.Keyword ||
                codeFlow.Get(start).String != KEYWORDS.KEYW_TRY)
            {
                return false;
            }
            if (!Accoladed.IsStart(start + 1, max, codeFlow))
            {
                return false;
            }
            return true;
        }

        public static ICodeStructure Read(Int32 start, Int32 max, CodeFlow codeFlow, out Int32 stop)
        {
            CSTryCatchFinally tFF = new CSTryCatchFinally();
            tFF.CodeStart = start;

            // The try body starts right after the keyword. Entered through Generic.ReadLine,
            // IsStart has already required a BlockStart there, so the body parses as an Accoladed
            // block.
            Int32 _s = start + 1;
            Int32 _g = 0;
            ICodeStructure _tryCode = null;
            Int32 _i = _s;
            _tryCode = Generic.ReadLine(_s, max, codeFlow, out _i);
            tFF.TryCode = _tryCode;

            Int32 _r = 0;
            Int32 _c = 0;
            if (Generic.IsKeyword(KEYWORDS.KEYW_CATCH, _i + 1, max, codeFlow))
            {
                // When a declaration group is present, it becomes a CSSimpleLine whose range
                // excludes the brackets but whose CodeView includes them. The catch body then
                // starts one past the group's closing bracket.
                if (codeFlow.Get(_i + 2).CodePartType == CodePartType.GroupStart)
                {
                    ICodeStructure _catchDeclaration = Grouping.Read(_i + 2, max, codeFlow, out _g);
                    CSSimpleLine catchDeclaration = new CSSimpleLine();
                    catchDeclaration.CodeStart = _catchDeclaration.CodeStart + 1;
                    catchDeclaration.CodeStop = _catchDeclaration.CodeStop - 1;
                    catchDeclaration.CodeView = codeFlow.GetCodeView(_catchDeclaration.CodeStart, _catchDeclaration.CodeStop);
                    tFF.CatchDeclaration = catchDeclaration;
                    _r = _g + 1;
                }
                else
                {
                    _r = _i + 2;
                }

                ICodeStructure _catchCode = Generic.ReadLine(_r, max, codeFlow, out _c);
                stop = _c;
                tFF.CodeStop = stop;
                tFF.CodeView = codeFlow.GetCodeView(tFF.CodeStart, tFF.CodeStop);
                tFF.CatchCode = _catchCode;
            }
            else
            {
                // Without a catch, _c also holds the end of the try body, so the finally check
                // below can fall back to it.
                stop = _i;
                _c = _i;
                tFF.CodeStop = stop;
                tFF.CodeView = codeFlow.GetCodeView(tFF.CodeStart, tFF.CodeStop);
            }

            // finally is looked for right after whatever part ended last. For try { } finally { }
            // at 0..5, the try block ends at 2, finally is at 3 and the final stop is 5.
            if (Generic.IsKeyword(KEYWORDS.KEYW_FINALLY, stop + 1, max, codeFlow))
            {
                _r = stop + 2;
                ICodeStructure _finalCode = Generic.ReadLine(_r, max, codeFlow, out _c);
                stop = _c;
                tFF.CodeStop = stop;
                tFF.CodeView = codeFlow.GetCodeView(tFF.CodeStart, tFF.CodeStop);
                tFF.FinallyCode = _finalCode;
            }
            else
            {
                stop = _c;
                tFF.CodeStop = stop;
                tFF.CodeView = codeFlow.GetCodeView(tFF.CodeStart, tFF.CodeStop);
            }

            return tFF;
        }
    }
}
