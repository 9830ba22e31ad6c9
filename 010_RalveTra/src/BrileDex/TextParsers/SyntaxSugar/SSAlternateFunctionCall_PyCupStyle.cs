/*
 * Rewrites a call written as a name followed by a NamedParamterEnd into grouped form, in place in
 * a line's token list. Walking backwards, each NamedParamterEnd whose token two places back is not
 * a GroupSeparator, GroupStart or NamedParamterEnd becomes a GroupStart. A GroupStop is then
 * inserted before the next LineStop, and the token before the marker is marked Name_Of_Function.
 */
using RalveTra;
using System.Collections.Generic;
using System.Threading;
using Language = RalveTra;

namespace BrileDex.TextParsers.SyntaxSugar
{
    class SSAlternateFunctionCall_PyCupStyle
    {
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {
            var cv = new CodeFlow();
            cv.LineParts = lineParts;
            CodePart cp;
            
            // Going from the end keeps indices below i valid, since every insertion lands after i.
            for (int i = lineParts.Count - 1; i > -1; i--)
            {
                var cpp = lineParts[i];
                if(cpp.CodePartType != CodePartType.NamedParamterEnd) continue;
                // At index 0 there is no preceding token to become the function name.
                if(i < 1) continue;
                if(i >= 2 && (lineParts[i - 2].CodePartType == CodePartType.GroupSeparator ||
                    lineParts[i - 2].CodePartType == CodePartType.GroupStart ||
                    lineParts[i - 2].CodePartType == CodePartType.NamedParamterEnd)) continue;
                cpp.CodePartType = CodePartType.GroupStart;
                cpp.String = "" + Language.Deffinitions.NON_OPERATORS.GOUPING.GROUP_START;

                for (int n = i; n < lineParts.Count; n++)
                {
                    if (lineParts[n].CodePartType == CodePartType.LineStop)
                    {
                        cp = new CodePart();
                        cpp = lineParts[n];
                        cp.String = "" + Deffinitions.NON_OPERATORS.GOUPING.GROUP_STOP;
                        cp.CodePartType = CodePartType.GroupStop;
                        cp.StartingColumn = cpp.StartingColumn;
                        cp.StartingLinueNumber = cpp.StartingLinueNumber;
                        cp.StartingPosition = cpp.StartingPosition;
                        lineParts.Insert(n, cp);
                        break;
                    }
                }

                lineParts[i - 1].CodePartType = CodePartType.Name_Of_Function;

            }
        }
    }
}
