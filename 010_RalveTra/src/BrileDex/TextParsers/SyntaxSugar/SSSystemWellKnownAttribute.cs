/*
 * Wraps each bare attribute name in attribute start and stop markers, replacing the name part with
 * a start marker, a copy of the name and a stop marker, all carrying the name's source position.
 * The list is scanned from the end, so the inserts, which only shift later indices, never move a
 * part still to be visited.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using static RalveTra.Deffinitions;

namespace BrileDex.TextParsers.SyntaxSugar
{
    class SSSystemWellKnownAttribute
    {
        #region static Methods        
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {
            for (int i = lineParts.Count-1; i >= 0; i-- )
            {
                if (lineParts[i].CodePartType == CodePartType.Name_Of_Attribute)
                {
                    // A marker on either side counts as already wrapped; only names with neither
                    // neighbour are rewritten.
                    if (i > 0 && lineParts[i - 1].CodePartType == CodePartType.AttributeStart)
                    {
                        continue;
                    }
                    if (i < lineParts.Count - 1 && lineParts[i + 1].CodePartType == CodePartType.AttributeStop)
                    {
                        continue;
                    }

                    CodePart codePart = lineParts[i];

                    //Create attribute stuff
                    CodePart attributeStart = new CodePart()
                    {
                        CodePartType = CodePartType.AttributeStart,
                        StartingColumn = codePart.StartingColumn,
                        StartingLinueNumber = codePart.StartingLinueNumber,
                        StartingPosition = codePart.StartingPosition,
                        String = NON_OPERATORS.SQUARING.SQUARE_START.ToString()
                    };

                    CodePart attributeStop = new CodePart()
                    {
                        CodePartType = CodePartType.AttributeStop,
                        StartingColumn = codePart.StartingColumn,
                        StartingLinueNumber = codePart.StartingLinueNumber,
                        StartingPosition = codePart.StartingPosition,
                        String = NON_OPERATORS.SQUARING.SQUARE_STOP.ToString()
                    };

                    CodePart attributeName = new CodePart()
                    {
                        CodePartType = CodePartType.Name_Of_Attribute,
                        StartingColumn = codePart.StartingColumn,
                        StartingLinueNumber = codePart.StartingLinueNumber,
                        StartingPosition = codePart.StartingPosition,
                        String = codePart.String
                    }; 

                    //Change things
                    lineParts.RemoveAt(i);

                    // The three inserts at i each go ahead of the previous one, giving start,
                    // name, stop. For example, x Attr y at 0 to 2 becomes x, start marker, Attr,
                    // stop marker, y, and index 0 is visited next.
                    lineParts.Insert(i, attributeStop);
                    lineParts.Insert(i, attributeName);
                    lineParts.Insert(i, attributeStart);
                }
            }
        }
        #endregion
    }
}
