/*
 * Holds the literal text of the script language's punctuation, operators, type names, boolean
 * spellings, keywords and declaration attributes, grouped in nested classes, plus two helpers for
 * finding them in source text. IsItThere tests whether a literal starts at a given index.
 * ReadKeyword builds on it to record a matched keyword as a CodePart in a CodeFlow and to move the
 * caller's position and column past it.
 */
using System;
using BrileDex;
using BrileDex.Evaluable;

namespace RalveTra
{
    public class Deffinitions
    {
        public class NON_OPERATORS
        {
            /// <summary>
            /// LINE_STOP and DOT_SEPARATOR_STATIC are strings while the other single-symbol markers
            /// are chars. A string is matched with IsItThere; a char is compared directly with a
            /// text character.
            /// </summary>
            public static readonly string LINE_STOP = ";";
            public static readonly char BLOCK_START = '{';
            public static readonly char BLOCK_STOP = '}';
            public static readonly char STRING_ESCAPE = '\\';
            public static readonly char STRING_ENDS = '"';
            /// <summary>
            /// The decimal separator and the instance member separator are the same '.' character,
            /// so these fields alone cannot tell a number's fraction from member access.
            /// </summary>
            public static readonly char NUMBER_DECIMALS_SEPARATOR = '.';
            public static readonly char DOT_SEPARATOR_INSTANCE = '.';
            public static readonly string DOT_SEPARATOR_STATIC = "->";
            public static readonly char SCRIPT_NAME_SERPARATOR = ':';
            public static readonly string NAMED_PARAMTER_END = ":";
            public class GOUPING
            {
                public static readonly char GROUP_SEPARATOR = ',';
                public static readonly char GROUP_START = '(';
                public static readonly char GROUP_STOP = ')';
            }
            public class SQUARING
            {
                public static readonly char SQUARE_SEPARATOR = ',';
                public static readonly char SQUARE_START = '[';
                public static readonly char SQUARE_STOP = ']';
            }
            public class COMMENTING
            {
                public static readonly string LINE_START = "//";
                public static readonly string DIRECTIVE_START = "#";
                public static readonly string GROUP_START = "/*";
                public static readonly string GROUP_STOP = "*/";
            }
        }
        public class OPERATORS
        {
            public class MATH
            {
                /// <summary>
                /// Several literals are prefixes of longer ones: '&amp;' of '&amp;&amp;', '|' of
                /// '||', '!' of '!=', '+' and '-' of '+=', '++', '-=' and '--', '&lt;' and '&gt;'
                /// of '&lt;=', '&gt;=' and '&lt;&gt;', and '=' of '=='. IsItThere reports the
                /// shorter match wherever the longer one stands.
                /// </summary>
                public static readonly string ADD = "+";
                public static readonly string SUBSTRACT = "-";
                public static readonly string MULTIPLY = "*";
                public static readonly string DIVIDE = "/";
                public static readonly string POWER = "^";
                public static readonly string MODULO = "%";
                public static readonly string AND = "&";
                public static readonly string OR = "|";
                public static readonly string AND_SHORT = "&&";
                public static readonly string OR_SHORT = "||";
                public static readonly string NOT = "!";
            }
            public class ASSIGN
            {
                public static readonly string SET = "=";
                public static readonly string INCREMENT = "+=";
                public static readonly string INCREMENT_1 = "++";
                public static readonly string DECREMENT = "-=";
                public static readonly string DECREMENT_1 = "--";
            }
            public class COMPARISON
            {
                public static readonly string IS_EQUAL = "==";
                public static readonly string IS_SMALLER = "<";
                public static readonly string IS_GREATER = ">";
                public static readonly string IS_EQUAL_OR_SMALLER = "<=";
                public static readonly string IS_EQUAL_OR_GREATER = ">=";
                public static readonly string IS_EQUAL_OR_SMALLER_ALT = "=<";
                public static readonly string IS_EQUAL_OR_GREATER_ALT = "=<";
                public static readonly string IS_NOT_EQUAL = "!=";
                public static readonly string IS_NOT_EQUAL_ALT = "<>";
                public static readonly string IS_NOT_EQUAL_ALT2 = "><";
            }
        }
        public class FUNDAMENTAL_TYPES
        {
            /// <summary>
            /// IsItThere matches characters exactly, so 'list' does not match TYPE_LIST. The
            /// primitive names are lowercase, while the object types such as Serialized, List and
            /// JSON are capitalised.
            /// </summary>
            public static string TYPE_VOID = "void";
            public static string TYPE_INT = "int";
            public static string TYPE_LONG = "long";
            public static string TYPE_FLOAT = "float";
            public static string TYPE_DOUBLE = "double";
            public static string TYPE_DATETIME = "datetime";
            public static string TYPE_TIMESPAN = "timespan";
            public static string TYPE_SERIALIZABLE = "Serialized";
            public static string TYPE_STRING = "string";
            public static string TYPE_BOOL = "bool";
            public static string TYPE_SCRIPT = "Script";
            public static string TYPE_FCT = "Fct";
            public static string TYPE_LIST = "List";
            public static string TYPE_MEMORYSTREAM = "MemoryStream";
            public static string TYPE_STRINGDICTIONARY = "StringDictionary";
            public static string TYPE_JSON = "JSON";
            public static string TYPE_STOPWATCH = "Stopwatch";
            public static string TYPE_EVENT = "Event";
            public static string TYPE_INSTANCE = "Instance";
            public static string TYPE_EXCEPTION = "Exception";

        }
        public class BOOL
        {
            /// <summary>
            /// Only these two casings of each boolean literal are listed.
            /// </summary>
            public static string TRUE = "true";
            public static string FALSE = "false";
            public static string TRUE_CAP = "True";
            public static string FALSE_CAP = "False";
        }
		public class KEYWORDS
		{
            public static string KEYW_IF = "if";
            public static string KEYW_ELSE = "else";
            public static string KEYW_TRY = "try";
            public static string KEYW_CATCH = "catch";
            public static string KEYW_FINALLY = "finally";
            public static string KEYW_WHILE = "while";
            public static string KEYW_FOR = "for";
            public static string KEYW_FUNCTION = "function";
            public static string KEYW_RETURN = "return";
            public static string KEYW_BREAK = "break";
            public static string KEYW_CONTINUE = "continue";
            public static string KEYW_PROPERTTY = "property";
            public static string KEYW_GET = "get";
            public static string KEYW_SET = "set";
            public static string KEYW_NULL = "null";
            public static string KEYW_NEW = "new";
            public static string KEYW_THROW = "throw";
        }
		public class WELL_KNOWN_ATTRIBUTES
		{
            /// <summary>
            /// These are the attribute words that ModuleFunction.Validate, NamedVariable.Validate
            /// and the parameter Analyse methods compare against. Those methods repeat the literals
            /// rather than reading these fields.
            /// </summary>
            public static string WKA_PRIVATE = "private";
            public static string WKA_PUBLIC = "public";
            public static string WKA_STATIC = "static";
            public static string WKA_ASYNC = "async";
            public static string WKA_SERIALIZABLE = "serializable";
            public static string WKA_OVERWRITE = "overwrite";
            public static string WKA_CONSTANT = "const";
            public static string WKA_OUT = "out";
            public static string WKA_INOUT = "inout";
        }
		#region Helper Functions
        /// <summary>
        /// Compares keyword with text character by character, with exact case, starting at
        /// position. A keyword that would run past the end gives false: for text "a+=" (length 3)
        /// and keyword "+=", position 2 fails since 2 + 2 &gt; 3, while position 1 fits and
        /// matches. An empty keyword gives true unless position is past the end.
        /// </summary>
        public static bool IsItThere(string text, int position, string keyword)
        {
            int i = 0;
            if (keyword.Length + position > text.Length)
                return false;
            foreach (char c2 in keyword)
            {
                if (text[position + i] != keyword[i])
                    return false;
                ++i;
            }
            return true;
        }

        /// <summary>
        /// If keyword is not at position, returns position unchanged and records nothing, so
        /// callers detect a miss by comparing the result with their input. On a match it appends a
        /// CodePart of type asType to cv, carrying the keyword, start position, line and column. It
        /// then adds the keyword length to column and returns the index just past it, e.g. "else"
        /// at 10 returns 14. lineNumber and text are not changed.
        /// </summary>
        public static int ReadKeyword(ref string text, int position, CodeFlow cv, ref int lineNumber, ref int column, string keyword, CodePartType asType)
        {
            if (!Deffinitions.IsItThere(text, position, keyword))
                return position;
            cv.AppendLineContent(CodePart.Define(keyword, asType, position, lineNumber, column));
            column += keyword.Length;
            return position + keyword.Length;
        }
        #endregion
    }
}
