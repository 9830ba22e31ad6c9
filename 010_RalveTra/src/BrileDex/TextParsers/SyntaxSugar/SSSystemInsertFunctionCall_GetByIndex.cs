/*
 * Rewrites indexer access into a method call: each indexer start gets an instance dot and a
 * _getByIndex function name inserted before it and is turned into a group start. Each indexer stop
 * becomes a group stop, so a [ x ] reads as a . _getByIndex ( x ). Works in one forward pass, in
 * place; nested indexers are handled marker by marker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using static RalveTra.Deffinitions;

namespace BrileDex.TextParsers.SyntaxSugar
{
    class SSSystemInsertFunctionCall_GetByIndex
    {
        #region static Methods        
        public static void Process(List<CodePart> lineParts, CancellationToken ct, string threadId)
        {

            for (int i = 0; i < lineParts.Count; i++)
            {
                if (lineParts[i].CodePartType == CodePartType.IndexerStart)
                {
                    CodePart ip = lineParts[i];

                    CodePart ds = new CodePart()
                    {
                        CodePartType = CodePartType.DotSeparator,
                        StartingColumn = ip.StartingColumn,
                        StartingLinueNumber = ip.StartingLinueNumber,
                        StartingPosition = ip.StartingPosition,
                        String = NON_OPERATORS.DOT_SEPARATOR_INSTANCE.ToString()
                    };

                    CodePart fp = new CodePart()
                    {
                        CodePartType = CodePartType.Name_Of_Function,
                        StartingColumn = ip.StartingColumn,
                        StartingLinueNumber = ip.StartingLinueNumber,
                        StartingPosition = ip.StartingPosition,
                        String = "_getByIndex"
                    };

                    //Append name first

                    ip.CodePartType = CodePartType.GroupStart;
                    // The indexer part itself is reused as the group start and keeps its source
                    // position; the two new parts copy that position.
                    ip.String = NON_OPERATORS.GOUPING.GROUP_START.ToString();

                    lineParts.Insert(i,
                                     fp);

                    //Append new instance for dot function

                    lineParts.Insert(i, ds);


                    // Both inserts at i push the converted part to i + 2; moving i there means the
                    // scan continues after it.
                    i += 2;
                }
                else if (lineParts[i].CodePartType == CodePartType.IndexerStop)
                {
                    lineParts[i].CodePartType = CodePartType.GroupStop;
                    lineParts[i].String = NON_OPERATORS.GOUPING.GROUP_STOP.ToString();
                }
            }
        }
        #endregion
    }
}
