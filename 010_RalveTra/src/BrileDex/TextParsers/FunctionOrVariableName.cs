/*
 * Reads one identifier-like token from a given position and appends it to a CodeFlow as a typed
 * part. TryRead accepts a letter, '_', ':' or '@' as the first character and scans forward to the
 * first character that cannot belong to the name. AppendName then classifies the text against
 * fixed sets of keywords, type names, boolean and null literals and parameter attributes, falling
 * back to an unknown name. A leading ':' opens a section that runs to the next ':' and accepts any
 * character valid in a file path. Each read is logged through CallsStack.
 */
using BrileDex.Diagnostics;
using BrileDex.Exceptions;
using RalveTra;
using System.IO;
using System.Threading;

namespace BrileDex.TextParsers
{
    /// <summary>
    /// Class that can parse and interpret the given string according to RalveTra rules.
    /// </summary>
    public static class FunctionOrVariableName
    {
        /// <summary>
        /// True only for the out and inout attribute names defined in Deffinitions.
        /// </summary>
        static bool IsWellKnownParameterAttribute(string blockName)
        {
            return
                   blockName == Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_OUT ||
                   blockName == Deffinitions.WELL_KNOWN_ATTRIBUTES.WKA_INOUT;
        }
        static bool IsKeyword(string blockName)
        {
            return
                   blockName == Deffinitions.KEYWORDS.KEYW_WHILE ||
                   blockName == Deffinitions.KEYWORDS.KEYW_FOR ||
                   blockName == Deffinitions.KEYWORDS.KEYW_IF ||
                   blockName == Deffinitions.KEYWORDS.KEYW_ELSE ||
                   blockName == Deffinitions.KEYWORDS.KEYW_TRY ||
                   blockName == Deffinitions.KEYWORDS.KEYW_CATCH ||
                   blockName == Deffinitions.KEYWORDS.KEYW_FINALLY ||
                   blockName == Deffinitions.KEYWORDS.KEYW_FUNCTION ||
                   blockName == Deffinitions.KEYWORDS.KEYW_PROPERTTY ||
                   blockName == Deffinitions.KEYWORDS.KEYW_GET ||
                   blockName == Deffinitions.KEYWORDS.KEYW_SET ||
                   blockName == Deffinitions.KEYWORDS.KEYW_RETURN ||
                   blockName == Deffinitions.KEYWORDS.KEYW_BREAK ||
                   blockName == Deffinitions.KEYWORDS.KEYW_CONTINUE ||
                   blockName == Deffinitions.KEYWORDS.KEYW_THROW ||
                   blockName == Deffinitions.KEYWORDS.KEYW_NEW
                ;
        }
        static bool IsTypeName(string blockName)
        {
            return
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_STRING ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_BOOL ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_INT ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_LONG ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_FLOAT ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_DOUBLE ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_DATETIME ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_TIMESPAN ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_SERIALIZABLE ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_VOID ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_SCRIPT ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_FCT ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_LIST ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_STRINGDICTIONARY ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_MEMORYSTREAM ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_JSON ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_STOPWATCH ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_EVENT ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_INSTANCE ||
                   blockName == Deffinitions.FUNDAMENTAL_TYPES.TYPE_EXCEPTION
                ;
        }
        static bool IsBooleanValue(string blockName)
        {
            return
                   blockName == Deffinitions.BOOL.TRUE ||
                   blockName == Deffinitions.BOOL.FALSE ||
                   blockName == Deffinitions.BOOL.TRUE_CAP ||
                   blockName == Deffinitions.BOOL.FALSE_CAP
                ;
        }
        static bool IsNullValue(string blockName)
        {
            return
                   blockName == Deffinitions.KEYWORDS.KEYW_NULL
                ;
        }

        /// <summary>
        /// The checks run in the order keyword, type name, boolean, null, parameter attribute, so a
        /// name found in more than one set takes the first matching type. Every branch records the
        /// start position and advances column by the name length, leaving lineNumber unchanged.
        /// </summary>
        static void AppendName(string name, CodeFlow cv, int position, ref int lineNumber, ref int column)
        {
            if (IsKeyword(name))
            {
                cv.AppendLineContent(CodePart.Define(
                        name, CodePartType.Keyword, position, lineNumber, column
                        ));
                column += name.Length;
            }
            else if (IsTypeName(name))
            {
                cv.AppendLineContent(CodePart.Define(
                        name, CodePartType.TypeName, position, lineNumber, column
                        ));
                column += name.Length;
            }
            else if (IsBooleanValue(name))
            {
                cv.AppendLineContent(CodePart.Define(
                        name, CodePartType.Value_Bool, position, lineNumber, column
                        ));
                column += name.Length;
            }
            else if (IsNullValue(name))
            {
                cv.AppendLineContent(CodePart.Define(
                        name, CodePartType.Value_Null, position, lineNumber, column
                        ));
                column += name.Length;
            }
            else if(IsWellKnownParameterAttribute(name))
            {
                cv.AppendLineContent(CodePart.Define(
                        name, CodePartType.Name_Of_Attribute, position, lineNumber, column
                        ));
                column += name.Length;
            }
            else
            {
                cv.AppendLineContent(CodePart.Define(
                        name, CodePartType.Name_Of_Unknown, position, lineNumber, column
                        ));
                column += name.Length;
            }
        }

        /// <summary>
        /// Returns position unchanged when nothing is read; otherwise it returns the index just
        /// after the name, where the next reader starts.
        /// </summary>
        public static int TryRead(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column,
            CancellationToken ct, string threadId)
        {
            char c = text[position];

            if (!char.IsLetter(c) && c != '_' && c != ':' && c != '@')
            {
                return position;
            }
            bool isFunctionKeyword = c == ':';
            int filePathMarkNameStart = c == '@' ? 1 : 0;
            bool filePathMarkNameStop = false;

            if (isFunctionKeyword)
            {
                // A ':' start needs at least two more characters, and the next one must be a
                // letter, digit, '_', ':' or '@'. Otherwise the character is left for other
                // readers.
                if (text.Length <= position + 2) //Needs at least two bytes.
                    return position;
                char nextSecondChar = text[position + 1];
                if (!char.IsLetterOrDigit(nextSecondChar) && nextSecondChar != '_' && nextSecondChar != ':' && nextSecondChar != '@')
                    return position;
                if (nextSecondChar == '\n')
                    return position;
            }

            var logKey = CallsStack.Instance.Log("Reading type/function/variable name...", ct, threadId);
            // Inside the path section any character is accepted except those that
            // Path.GetInvalidPathChars reports for the platform.
            var invalidPathChars = System.IO.Path.GetInvalidPathChars();
            int lastCharPosition = position;
            #region Read
            for (int i = position + 1; i < text.Length; i++)
            {
                lastCharPosition = i;
                c = text[i];

                //Handle Files Paths
                if (isFunctionKeyword && !filePathMarkNameStop)
                {
                    // The second ':' closes the path section, and the characters after it follow
                    // the normal name rules.
                    if(c== ':')
                    {
                        filePathMarkNameStop = true;
                        continue;
                    }
                    else if (c == '@')
                    {
                        filePathMarkNameStart++;
                        continue;
                    }
                    else //Check for invalid file path chars.
                    {
                        // A single invalid path character rejects the whole token: nothing is
                        // appended and the start position is returned.
                        for(int j = 0; j < invalidPathChars.Length; j++)
                        {
                            if(invalidPathChars[j]== c)
                            {
                                CallsStack.Instance.LogCompletedAndUpdate(logKey, "Reading type/function/variable name (no name)",
                                    ct, threadId);
                                return position;
                            }
                        }
                        continue;
                    }
                }

                //Mark end of file path and continue parsing name of variable.
                if (c == ':' && filePathMarkNameStop)
                {
                    // A ':' met after the path section was closed reopens it, so the characters
                    // that follow are read by the path rules again.
                    filePathMarkNameStop = false;
                }
                else if (!char.IsLetterOrDigit(c) && c != '_' && 
                    c != '\\' && 
                    c != '/' &&
                    c != '@' &&
                    c != '~')
                {
                    // Name characters are letters, digits, '_', '\\', '/', '@' and '~', and the
                    // first other character ends the name without being included. For
                    // ":lib/a.txt:Foo(" read from 0, the path section covers indices 1 to 9 and
                    // the ':' at 10 closes it. The '(' at 14 then ends the name, giving
                    // ":lib/a.txt:Foo" and a return value of 14.
                    string functionOrVariableOrTypeOrOperatorName = text.Substring(position, i - position);
                    AppendName(functionOrVariableOrTypeOrOperatorName, cv, position, ref lineNumber, ref column);
                    CallsStack.Instance.LogCompletedAndUpdate(logKey, $"Reading type/function/variable name ({functionOrVariableOrTypeOrOperatorName})",
                        ct, threadId);
                    return i;
                }
            }
            #endregion

            // Reaching the end of the text while a path section is still open is a format error.
            if (isFunctionKeyword && !filePathMarkNameStop)
                throw new CCParsingException("Incorrectly formatted type/function/variable name!");

            // Otherwise the name runs to the last character of the text, and the returned index
            // equals text.Length. When the start is the final character, the loop never runs and
            // the name is that single character.
            string functionOrVariableOrTypeOrOperatorNameOut = text.Substring(position, lastCharPosition - position + 1);
            AppendName(functionOrVariableOrTypeOrOperatorNameOut, cv, position, ref lineNumber, ref column);
            CallsStack.Instance.LogCompletedAndUpdate(logKey, $"Reading type/function/variable name ({functionOrVariableOrTypeOrOperatorNameOut})",
                ct, threadId);
            return (lastCharPosition + 1);
        }
    }
}
