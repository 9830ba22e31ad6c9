using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using RalveTra;
using GameData;
using GuiCommons.Exceptions;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// Contains method used for string management.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Registers all the handlers provided by this module.
        /// </summary>
        public static void RegisterModules()
        {
            // Formats a string
            List<DocumentedParameter> parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToFormat", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "partsValues", ElementType = "any", ElementDocumentation = "", ElementAttribute = "params" },
            };
            // The "params" attribute lets a script pass any number of trailing values, so
            // Hnd_format walks parameters.Count rather than a fixed arity.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "format", ElementDocumentation = "" }, parameters.ToArray(), Hnd_format);

            // Checks if a string is empty
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "isEmpty", ElementDocumentation = "" }, parameters.ToArray(), Hnd_isEmpty);

            // Gets the number of occurrences of a certain term
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "" },
            };
            // Despite its name, "contains" returns an int count of occurrences, not a bool. A
            // script tests for presence by checking for a count above zero.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "contains", ElementDocumentation = "" }, parameters.ToArray(), Hnd_contains);

            // Checks if a string ends with a prefix
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "endsWith", ElementDocumentation = "" }, parameters.ToArray(), Hnd_endsWith);

            // Checks if a string starts with a prefix
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "startsWith", ElementDocumentation = "" }, parameters.ToArray(), Hnd_startsWith);

            // Checks if a string ends with any of the given prefixes
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "", ElementAttribute = "params" },
            };
            // "term" is marked "params", so any number of suffixes may follow the string. With
            // none given, the result is false.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "endsWithAny", ElementDocumentation = "" }, parameters.ToArray(), Hnd_endsWithAny);

            // Removes all instances of the specified term from the string
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "removeAll", ElementDocumentation = "" }, parameters.ToArray(), Hnd_removeAll);

            // Gets the position of the Nth occurrence of a string
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "occurrence", ElementType = "int", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "indexOf", ElementDocumentation = "" }, parameters.ToArray(), Hnd_indexOf);

            // Gets the position of the Nth occurrence (from last)
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "stringToCheck", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "term", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "occurrence", ElementType = "int", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "lastIndexOf", ElementDocumentation = "" }, parameters.ToArray(), Hnd_lastIndexOf);

            // Gets a part of the string from "index" to the end
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "string", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "index", ElementType = "int", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "substring", ElementDocumentation = "" }, parameters.ToArray(), Hnd_substring);

            // Gets a part of the string of the given length starting from "index"
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "string", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "index", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "length", ElementType = "int", ElementDocumentation = "" },
            };
            // This reuses the "substring" name and differs only by the extra "length" parameter.
            // Hnd_substring_Alt01 serves this three-argument form.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "substring", ElementDocumentation = "" }, parameters.ToArray(), Hnd_substring_Alt01);

            // Return a literal version of a string
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "string", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "toLiteral", ElementDocumentation = "" }, parameters.ToArray(), Hnd_toLiteral);

            // Replaces all the "special" characters with their literal value
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "string", ElementType = "string", ElementDocumentation = "" },
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "fromLiteral", ElementDocumentation = "" }, parameters.ToArray(), Hnd_fromLiteral);

            // Compares two strings
            parameters = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "string1", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "string2", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "comparisonMode", ElementType = "string", ElementDocumentation = "" },
            };
            // "comparisonMode" must name a StringComparison member, for example
            // "OrdinalIgnoreCase".
            BrileDexManager.Solver.Instance.RegisterSolver("modules.string", new Documented() { ElementName = "compare", ElementDocumentation = "" }, parameters.ToArray(), Hnd_compare);
        }

        /// <summary>
        /// Returns the formatted string.
        /// </summary>
        public static VariableValue Hnd_format(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Get the arguments
            string stringToFormat = parameters[0].CastToString();
            // Values are unwrapped into their CLR types (string, int, float, bool, double) so that
            // string.Format can apply numeric and other format specifiers to them.
            List<object> parsedParameters = new List<object>();
            for (int i = 1; i < parameters.Count; i++)
            {
                // If there are only two parameters and the second one is an array we will use this array content
                if (i == 1 && parameters[i].TypeDef.IsArray && parameters.Count == 2)
                {
                    // Example: format("{0}-{1}", [1, 2]) spreads the array into two arguments and
                    // gives "1-2".
                    int innerCount = ((RalveTra.CCTypes.CCArray)parameters[i].GetInnerVariable()).ValueAsArray.Length;
                    for (int j = 0; j < innerCount; j++)
                    {
                        VariableValue item = ((RalveTra.CCTypes.CCArray)parameters[i].GetInnerVariable()).ValueAsArray[j];
                        // Each element is type-checked here because the reference check in the
                        // other branch only looks at the outer value.
                        switch (item.TypeDef.InnerDataType)
                        {
                            case EEngineDataType.Void:
                                throw new UnexpectedConditionException("Invalid use of 'void'");
                            case EEngineDataType.String:
                                parsedParameters.Add(item.CastToString());
                                break;
                            case EEngineDataType.Int:
                                parsedParameters.Add(item.CastToInt());
                                break;
                            case EEngineDataType.Float:
                                parsedParameters.Add(item.CastToFloat());
                                break;
                            case EEngineDataType.Bool:
                                parsedParameters.Add(item.CastToBool());
                                break;
                            case EEngineDataType.Double:
                                parsedParameters.Add(item.CastToDouble());
                                break;
                            case EEngineDataType.Ref:
                                throw new UnexpectedConditionException("\"format\" method doesn not accept reference values as parameters!");
                            default:
                                throw UnknowEnumMemberException.Create<EEngineDataType>(item.TypeDef.InnerDataType);
                        }
                    }
                }
                // Otherwise we will iterate normally
                else
                {
                    // References are rejected before the type switch, so a reference of any inner
                    // type never reaches string.Format.
                    if (parameters[i].IsRefernce)
                    {
                        throw new UnexpectedConditionException($"\"format\" method doesn'y not accept reference values as parameters!");
                    }
                    switch (parameters[i].TypeDef.InnerDataType)
                    {
                        case EEngineDataType.Void:
                            throw new UnexpectedConditionException("Invalid use of 'void'");
                        case EEngineDataType.String:
                            parsedParameters.Add(parameters[i].CastToString());
                            break;
                        case EEngineDataType.Int:
                            parsedParameters.Add(parameters[i].CastToInt());
                            break;
                        case EEngineDataType.Float:
                            parsedParameters.Add(parameters[i].CastToFloat());
                            break;
                        case EEngineDataType.Bool:
                            parsedParameters.Add(parameters[i].CastToBool());
                            break;
                        case EEngineDataType.Double:
                            parsedParameters.Add(parameters[i].CastToDouble());
                            break;
                        case EEngineDataType.Ref:
                            throw new UnexpectedConditionException("\"format\" method doesn't not accept reference values as parameters!");
                        default:
                            throw UnknowEnumMemberException.Create<EEngineDataType>(parameters[i].TypeDef.InnerDataType);
                    }
                }
            }

            // Stash the returned value
            string value = string.Format(stringToFormat, parsedParameters.ToArray());

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            // To get here, string.Format must have accepted the template. A placeholder at or past
            // the value count, such as "{2}" with two values, throws FormatException earlier.
            // Formatting follows the current thread culture.
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Returns if a string contains nothing.
        /// </summary>
        public static VariableValue Hnd_isEmpty(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();

            // Stash the returned value
            bool returnBool = string.IsNullOrEmpty(toCheck);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("bool"));
            // Both null and "" give true. A string of only spaces gives false, because
            // IsNullOrEmpty does not trim.
            returnValue.SetValue(returnBool);
            return returnValue;
        }

        /// <summary>
        /// Returns the number of occurrences of a given term.
        /// </summary>
        public static VariableValue Hnd_contains(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();
            string term = parameters[1].CastToString();

            // Stash the returned value
            int count = 0;
            // An empty term returns 0 straight away. IndexOf("") matches at every start index, and
            // with term.Length 0 the loop below would never advance.
            int index = string.IsNullOrEmpty(term) ? -1 : toCheck.IndexOf(term, 0);
            while (index != -1)
            {
                // The search resumes after the whole match, so occurrences do not overlap: "aaaa"
                // with "aa" counts 2, not 3.
                index = toCheck.IndexOf(term, index + term.Length);
                count++;
            }

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("int"));
            returnValue.SetValue(count);
            return returnValue;
        }

        /// <summary>
        /// Returns if a given string ends with a given prefix.
        /// </summary>
        public static VariableValue Hnd_endsWith(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters values
            string str1 = parameters[0].CastToString();
            // The string overload of EndsWith compares using the current culture, which can differ
            // from an ordinal check. An empty term always gives true.
            string str2 = parameters[1].CastToString();

            // Stash the returned value
            bool value = str1.EndsWith(str2);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("bool"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Returns if a given string starts with a given prefix.
        /// </summary>
        public static VariableValue Hnd_startsWith(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters values
            string str1 = parameters[0].CastToString();
            // As in Hnd_endsWith, the comparison uses the current culture, and an empty prefix
            // always gives true.
            string str2 = parameters[1].CastToString();

            // Stash the returned value
            bool value = str1.StartsWith(str2);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("bool"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Returns if a given string ends with any of the given prefixes.
        /// </summary>
        public static VariableValue Hnd_endsWithAny(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters values
            string str1 = parameters[0].CastToString();
            // Every argument after the first is a candidate suffix. With no extras the loop never
            // runs and the result stays false.
            int countPrefixes = parameters.Count - 1;
            string str2;

            // Stash the returned value
            bool value = false;
            for (int i = 0; i < countPrefixes; i++)
            {
                str2 = parameters[1 + i].CastToString();
                // The first match ends the search, so the order of the suffixes does not change
                // the result.
                if (str1.EndsWith(str2))
                {
                    value = true;
                    break;
                }
            }

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("bool"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Returns the string without any instance of a given term.
        /// </summary>
        public static VariableValue Hnd_removeAll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();
            // String.Replace throws ArgumentException on an empty term, so removeAll with "" fails
            // rather than returning the input. Matching is ordinal.
            string term = parameters[1].CastToString();

            // Removes the term
            toCheck = toCheck.Replace(term, "");

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(toCheck);
            return returnValue;
        }

        /// <summary>
        /// Returns the position of the Nth occurrence of a given term.
        /// </summary>
        public static VariableValue Hnd_indexOf(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();
            string term = parameters[1].CastToString();
            // "occurrence" is 1-based. Zero or a negative value skips the search and returns -1.
            int occurrence = parameters[2].CastToInt();

            // Stash the returned value
            int value = -1;
            int index;

            // Iterates until we found the N-th occurrence
            if (occurrence > 0)
            {
                // Starting at -1 makes the first search begin at 0. Each later search starts one
                // past the previous hit, so overlapping matches count: "aaa" with "aa" at
                // occurrence 2 gives 1.
                index = -1;
                for (int i = 0; i < occurrence + 1; i++)
                {
                    // Find the index of this occurrence
                    index = toCheck.IndexOf(term, index + 1);

                    // If it's out out limits then we cannot give the results
                    if (index < 0)
                    {
                        value = -1;
                        break;
                    }

                    // If we properly found the index and this is the N-th occurrence, then we found the looking for index
                    if (i + 1 == occurrence)
                    {
                        value = index;
                        break;
                    }
                }
            }

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("int"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Returns the position of the Nth occurrence (from last) of a given term.
        /// </summary>
        public static VariableValue Hnd_lastIndexOf(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();
            string term = parameters[1].CastToString();
            int occurrence = parameters[2].CastToInt();

            // Stash the returned value
            int value = -1;
            // Starting at Length makes the first search begin at the last character, Length - 1,
            // and scan backwards.
            int index = toCheck.Length;

            // Iterates until we found the N-th occurrence
            if (occurrence > 0)
            {
                // Each search starts one before the previous hit, and a match must end at or
                // before that start. For example, "abcabc" with "bc" gives 4 at occurrence 1 and 1
                // at occurrence 2.
                for (int i = 0; i < occurrence + 1; i++)
                {
                    // Find the index of this occurrence
                    index = toCheck.LastIndexOf(term, index - 1);

                    // If it's out out limits then we cannot give the results
                    if (index < 0)
                    {
                        value = -1;
                        break;
                    }

                    // If we properly found the index and this is the N-th occurrence, then we found the looking for index
                    if (i + 1 == occurrence)
                    {
                        value = index;
                        break;
                    }

                    // Nothing is left before the first character
                    if (index == 0)
                    {
                        // A hit at 0 leaves nothing earlier to search. The next call would pass -1
                        // as the start index, which LastIndexOf rejects on a non-empty string.
                        break;
                    }
                }
            }

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("int"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Gets a part of the string from "index" to the end.
        /// </summary>
        public static VariableValue Hnd_substring(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();
            // Substring throws ArgumentOutOfRangeException for a negative index or one past the
            // end. An index equal to the length gives "".
            int index = parameters[1].CastToInt();

            // Stash the returned value
            string value = toCheck.Substring(index);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Gets a part of the string of the given length starting from "index".
        /// </summary>
        public static VariableValue Hnd_substring_Alt01(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string toCheck = parameters[0].CastToString();
            int index = parameters[1].CastToInt();
            // index + length must not exceed the string length, or Substring throws. For example,
            // "abcdef" with 2 and 3 gives "cde".
            int length = parameters[2].CastToInt();

            // Stash the returned value
            string value = toCheck.Substring(index, length);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(value);
            return returnValue;
        }

        /// <summary>
        /// Return a literal version of a string.
        /// </summary>
        public static VariableValue Hnd_toLiteral(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stashes the parameters value
            string toFormat = parameters[0].CastToString();

            // Stash the returned value
            StringBuilder format = new StringBuilder(toFormat.Length);
            // The output is wrapped in double quotes, and each listed control character, quote or
            // backslash becomes a two-character escape. For example, a, tab, b becomes six
            // characters: quote, a, backslash, t, b, quote.
            format.Append("\"");
            foreach (char c in toFormat)
            {
                switch (c)
                {
                    case '\0': format.Append("\\0"); break;
                    case '\a': format.Append("\\a"); break;
                    case '\b': format.Append("\\b"); break;
                    case '\t': format.Append("\\t"); break;
                    case '\n': format.Append("\\n"); break;
                    case '\v': format.Append("\\v"); break;
                    case '\f': format.Append("\\f"); break;
                    case '\r': format.Append("\\r"); break;
                    case '\"': format.Append("\\\""); break;
                    case '\\': format.Append("\\\\"); break;
                    default:
                        if (c >= ' ')
                        {
                            format.Append(c);
                        }
                        else
                        {
                            format.Append(c);
                        }

                        break;
                }
            }
            format.Append("\"");
            string formattedString = format.ToString();

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(formattedString);
            return returnValue;
        }

        /// <summary>
        /// Replaces all the "special" characters with their literal value.
        /// </summary>
        public static VariableValue Hnd_fromLiteral(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stashes the parameters value
            string literalString = parameters[0].CastToString();

            // Stash the returned value
            StringBuilder result = new StringBuilder(literalString.Length);
            int ind;
            // Each pass copies the text up to the next backslash, decodes the pair, then jumps
            // past both characters. As a result, a decoded backslash is never re-read as the start
            // of another escape.
            for (int i = 0; i < literalString.Length; i = (ind + 2))
            {
                ind = literalString.IndexOf('\\', i);
                // A backslash as the last character has no partner, so it is copied as plain text
                // along with the rest and the loop ends.
                if (ind < 0 || ind == (literalString.Length - 1))
                {
                    ind = (literalString.Length);
                }
                result.Append(literalString, i, ind - i);

                if (ind >= literalString.Length)
                {
                    break;
                }

                // Only \\, \n, \r and \t are decoded. Any other pair, such as \" or \0, is kept as
                // both characters, and surrounding quotes are left in place.
                switch (literalString[ind + 1])
                {
                    case '\\': result.Append('\\'); break;
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    default: result.Append('\\').Append(literalString[ind + 1]); break;
                }
            }
            string formattedString = result.ToString();

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("string"));
            returnValue.SetValue(formattedString);
            return returnValue;
        }

        /// <summary>
        /// Compares two strings.
        /// </summary>
        public static VariableValue Hnd_compare(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // Stash the parameters value
            string string1 = parameters[0].CastToString();
            string string2 = parameters[1].CastToString();
            string comparisonMode = parameters[2].CastToString();

            // Enum.TryParse is case-sensitive here, so "ordinal" is rejected while "Ordinal" is
            // accepted. Numeric text also parses, even a number with no matching member, which
            // string.Compare then rejects with ArgumentException.
            if (!Enum.TryParse(comparisonMode, out StringComparison stringComparison))
            {
                throw new UnknowEnumMemberException($"Invalid string comparison mode \"{comparisonMode}\"");
            }

            // Stash the returned value
            int comparisonValue = string.Compare(string1, string2, stringComparison);

            // Create the return value
            VariableValue returnValue = new VariableValue(new ValueTypeDef("int"));
            // Only the sign is meaningful: negative when string1 sorts first, 0 when the strings
            // are equal, positive otherwise. The magnitude is not limited to -1 and 1.
            returnValue.SetValue(comparisonValue);
            return returnValue;
        }
    }
}
