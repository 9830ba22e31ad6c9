/*
 * Scans script text for include directives and splices the content they name into the text,
 * returning a CodeFlow that holds only the directive parts found. Parse walks the text one
 * character at a time and lets CommentBlock.TryRead and StringLiteral.TryRead append parts to a
 * CodeFlow. When CommentBlock.TryRead consumes text and the last part is a Directive with one of
 * three include prefixes, the directive is resolved through the evaluator and the ExecutionSpace.
 * Its replacement text is then spliced in and scanning restarts from the beginning. The expanded
 * text is handed back through finalContent.
 */
using BrileDex.Diagnostics;
using BrileDex.EngineManagement;
using BrileDex.Extensions;
using RalveTra;
using System;
using System.Text;
using System.Threading;

namespace BrileDex.TextParsers
{
    static class DirectivesReader
    {
        /// <summary>
        /// Content must be non-empty, because the first character is read before the loop condition
        /// is tested. Because each splice is followed by a full rescan, directives inside included
        /// content are expanded as well.
        /// </summary>
        public static CodeFlow Parse(ExecutionSpace executionSpace, Evaluable.Evaluator evaluatorStatic,
            CancellationToken ct, string threadId, string content, out string finalContent)
        {
            finalContent = content;
            // Restart point after every splice: the position, the line and column counters and the
            // CodeFlow are all rebuilt, since the inserted text shifts every later index.
            Reload:
            finalContent = finalContent.Replace('\t'.ToString(), "    ");
            int position = 0;
            int lineNumber = 1;
            int column = 1;
            var cv = new CodeFlow();

            char c;
            do
            {
                c = finalContent[position];

                if (c == '\r' || c == '\n')
                {
                    // A "\r\n" pair is consumed as one line break, so lineNumber grows by one
                    // rather than two.
                    if (c == '\r' && position + 1 < finalContent.Length && finalContent[position + 1] == '\n')
                        position++;
                    lineNumber++;
                    column = 1;
                    position++;
                    continue;
                }
                else if (c == ' ')
                {
                    column++;
                    position++;
                    continue;
                }

                int positionOut;
                positionOut = CommentBlock.TryRead(ref finalContent, position, cv, ref lineNumber, ref column, ct, threadId);
                // A string literal is tried only when CommentBlock.TryRead did not advance. Text
                // the literal reader consumes is jumped over and never checked for directives, and
                // any other character moves the scan one step on.
                if (position == positionOut)
                {
                    positionOut = StringLiteral.TryRead(ref finalContent, position, cv, ref lineNumber, ref column, ct, threadId);
                    if (position != positionOut)
                        position = positionOut;
                    else
                        position++;
                    continue;
                }

                // Reached only after CommentBlock.TryRead consumed text, so the last part in cv is
                // checked to see whether what was read is a directive.
                var lastOnStack = cv.LineParts[cv.LineParts.Count - 1];
                if (lastOnStack.CodePartType == CodePartType.Directive)
                {
                    if (lastOnStack.String.StartsWith("#include "))
                    {
                        //#include file
                        string includeFilePathName = lastOnStack.String.Substring("#include ".Length);
                        // The path expression ends at the first LINE_STOP character, if any, and
                        // the rest of the directive text is dropped.
                        int positionOfSpace = includeFilePathName.IndexOf(Deffinitions.NON_OPERATORS.LINE_STOP);
                        if (positionOfSpace >= 0)
                            includeFilePathName = includeFilePathName.Substring(0, positionOfSpace);

                        // The expression is wrapped as a code block and evaluated, and its string
                        // result goes to OnQueryFileContent, which supplies the text that replaces
                        // the directive.
                        var includeContentScript = evaluatorStatic.EvaluateCodeBlock("{" + includeFilePathName + ";}", ct, threadId).CastToString();
                        var includeContentCode = executionSpace.OnQueryFileContent(includeContentScript, ct, threadId);
                        var appendedFinalContent = new StringBuilder ();
                        var appendLeft = finalContent.Substring(0, position);
                        var appendRight = finalContent.Substring(positionOut - 1);
                        appendedFinalContent.Append(appendLeft);
                        appendedFinalContent.Append(includeContentCode);
                        appendedFinalContent.Append(appendRight);
                        finalContent = appendedFinalContent.ToString();
                        goto Reload;
                    }
                    else if (lastOnStack.String.StartsWith("#include_type "))
                    {
                        //#include type definition
                        string includeTypeName = lastOnStack.String.Substring("#include_type ".Length);
                        int positionOfSpace = includeTypeName.IndexOf(Deffinitions.NON_OPERATORS.LINE_STOP);
                        if (positionOfSpace >= 0)
                            includeTypeName = includeTypeName.Substring(0, positionOfSpace);

                        // Only letters, digits, '_' and '.' are allowed in the type name, and any
                        // other character aborts parsing with an exception.
                        for (int i = 0; i < includeTypeName.Length; i++)
                        {
                            c = includeTypeName[i];
                            if (!char.IsLetterOrDigit(c) && c != '_' && c != '.') //is invalid
                            {
                                throw new Exception("Invalid directive code: #include_type !");
                            }
                        }

                        // The type name is mapped to a script through the ExecutionSpace, and
                        // semicolons are trimmed from that script before its file content is
                        // requested.
                        var includeTypeScript = executionSpace.GetScriptForTypeName(includeTypeName);
                        includeTypeScript = includeTypeScript.TrimSemicolons();
                        var includeTypeContentCode = executionSpace.OnQueryFileContent(includeTypeScript, ct, threadId);
                        var appendedFinalContent = new StringBuilder();
                        var appendLeft = finalContent.Substring(0, position);
                        var appendRight = finalContent.Substring(positionOut - 1);
                        appendedFinalContent.Append(appendLeft);
                        appendedFinalContent.Append(includeTypeContentCode);
                        appendedFinalContent.Append(appendRight);
                        finalContent = appendedFinalContent.ToString();
                        goto Reload;
                    }
                    else if (lastOnStack.String.StartsWith("#include_typename "))
                    {
                        //#include type definition of object whose name is calculated script
                        string includeTypeNameCalc = lastOnStack.String.Substring("#include_typename ".Length);
                        int positionOfSpace = includeTypeNameCalc.IndexOf(Deffinitions.NON_OPERATORS.LINE_STOP);
                        if (positionOfSpace >= 0)
                            includeTypeNameCalc = includeTypeNameCalc.Substring(0, positionOfSpace);

                        // Unlike #include, the expression is evaluated as a return statement, and
                        // its string result is the type name to look up.
                        var includeTypeNameScript = evaluatorStatic.EvaluateCodeBlock("{ return " + includeTypeNameCalc + ";}", ct, threadId).CastToString();
                        var includeTypeNameScript2 = executionSpace.GetScriptForTypeName(includeTypeNameScript);
                        includeTypeNameScript2 = includeTypeNameScript2.TrimSemicolons();
                        var includeTypeNameContentCode = executionSpace.OnQueryFileContent(includeTypeNameScript2, ct, threadId);
                        var appendedFinalContent = new StringBuilder();
                        var appendLeft = finalContent.Substring(0, position);
                        var appendRight = finalContent.Substring(positionOut - 1);
                        appendedFinalContent.Append(appendLeft);
                        appendedFinalContent.Append(includeTypeNameContentCode);
                        appendedFinalContent.Append(appendRight);
                        finalContent = appendedFinalContent.ToString();                            
                        goto Reload;
                    }
                }

                position = positionOut;
            }
            while (position < finalContent.Length);

            // Walks backward so that RemoveAt does not shift entries not yet visited; afterwards
            // cv holds only Directive parts.
            for (int i = cv.LineParts.Count - 1; i > -1; i--)
            {
                if (cv.LineParts[i].CodePartType != CodePartType.Directive)
                {
                    cv.LineParts.RemoveAt(i);
                }
            }

            return cv;
        }
    }
}
