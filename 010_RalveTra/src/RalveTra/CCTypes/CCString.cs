/*
 * Wraps a script-level string value and implements the engine's operator, cast and member hooks
 * for it. The text lives in StringValue. The Cast* methods parse it into other primitives, and the
 * From* methods write other primitives back as text. Most SO_* operator methods return a new
 * VariableValue, while += and content import change this instance and return the caller's wrapper.
 * Those in-place and cast hooks first check that the passed wrapper holds this same instance by
 * comparing MemoryAddress. Process, Get, ProcessStatic and GetStatic map script member names such
 * as Substring or Length onto .NET string methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    public class CCString : CCPrimitive, IEquatable<IInnerVariableValue>
    {
        /// <summary>
        /// Raw text of the value. InitDefault sets it to empty, and the member functions call
        /// string methods on it directly, so a null here makes them throw NullReferenceException.
        /// </summary>
        public string StringValue { get; set; }

        public CCString(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.@string;
        }

        /// <summary>
        /// Tries the parsers in a fixed order: a boolean literal first, then float, double and int,
        /// with any non-zero number counting as true. For example "True" gives true, "0.0" parses
        /// as float 0 and gives false, and "2" gives true. Text that none of them accept, such as
        /// "abc" or an empty string, gives false instead of throwing. These TryParse calls use the
        /// current culture, unlike CastToDouble and CastToFloat.
        /// </summary>
        public override bool CastToBool()
        {
            if (bool.TryParse(StringValue, out var res))
            {
                return res;
            }

            if (float.TryParse(StringValue, out var resF))
            {
                return resF != 0.0f;
            }

            if (double.TryParse(StringValue, out var resD))
            {
                return resD != 0.0d;
            }

            if (int.TryParse(StringValue, out var resI))
            {
                return resI != 0;
            }

            return false;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.5" is read the same on every machine. Text that
        /// is not a number makes double.Parse throw FormatException.
        /// </summary>
        public override double CastToDouble()
        {
            return double.Parse(StringValue, CultureInfo.InvariantCulture);
        }

        public override DateTime CastToDatetime()
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new CCEvaluationException("Operation not supported by data type TimeSpan");
        }

        /// <summary>
        /// Same invariant-culture parsing as CastToDouble, at float precision.
        /// </summary>
        public override float CastToFloat()
        {
            return float.Parse(StringValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Goes through double so that decimal text is accepted and then truncated toward zero by
        /// the cast: "3.9" gives 3 and "-2.5" gives -2.
        /// </summary>
        public override int CastToInt()
        {
            return (int)double.Parse(StringValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unlike the other numeric casts, this uses long.Parse with the current culture and no
        /// double step, so "3.9" throws FormatException.
        /// </summary>
        public override long CastToLong()
        {
            return long.Parse(StringValue);
        }

        public override void InitDefault()
        {
            StringValue = "";
        }

        public override void Read(string value)
        {
            StringValue = value;
        }

        /// <summary>
        /// Compares by text. Any non-reference value of any type is equal when its CastToString
        /// output matches this string exactly (ordinal, case-sensitive), so a number whose text
        /// matches compares equal. References and null are never equal.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.DataType == EEngineDataType.Reference)
            {
                return false;
            }

            return CastToString() == other.CastToString();
        }

        /// <summary>
        /// Concatenates into a new CCString and leaves both operands unchanged. The right side must
        /// first pass its own implicit cast to this string type, and the cast result is then read
        /// as a CCString.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out var castedRight))
            {

                var left = StringValue;
                var rightCasted = ((CCString)castedRight.GetInnerVariable()).StringValue;
                var result = left + rightCasted;

                return new VariableValue(new CCString(_valueType) { StringValue = result });
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
        }
        public override VariableValue SO_Get_Not_Result()
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_And_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Or_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True only when both sides carry the same type name and identical text (ordinal,
        /// case-sensitive). The right value is cast to CCString only after the type name matches,
        /// so a right side of another type gives false rather than an exception.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var resultObj = new CCBool(new ValueTypeDef("bool"));

            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCString)right.GetInnerVariable()).StringValue == StringValue)
            {
                resultObj.BoolValue = true;
                return new VariableValue(resultObj);
            }

            resultObj.BoolValue = false;
            return new VariableValue(resultObj);
        }

        /// <summary>
        /// Exact negation of SO_Get_IsEqual_Result, using the same type-name and text test.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var resultObj = new CCBool(new ValueTypeDef("bool"));

            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCString)right.GetInnerVariable()).StringValue == StringValue)
            {
                resultObj.BoolValue = false;
                return new VariableValue(resultObj);
            }

            resultObj.BoolValue = true;
            return new VariableValue(resultObj);
        }

        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Appends in place. The guard confirms that me wraps this very instance, then the right
        /// value is implicitly cast to string and the combined text replaces StringValue, so every
        /// holder of this instance sees the change. The method returns me rather than a new value.
        /// </summary>
        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out var castedRight))
            {

                var left = StringValue;
                var rightCasted = ((CCString)castedRight.GetInnerVariable()).StringValue;
                StringValue = left + rightCasted;

                return me;
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Overwrites this instance's text with the right value's text, after the same
        /// parent-reference guard and implicit cast. It returns me, so the caller keeps the same
        /// wrapper.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out var castedRight))
            {
                var rightCasted = ((CCString)castedRight.GetInnerVariable()).StringValue;
                StringValue = rightCasted;

                return me;
            }
            else
            {
                throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
            }
        }

        /// <summary>
        /// Only a string target succeeds, and it returns me itself, not a copy. Any other target
        /// throws CCEvaluationException rather than returning false, so this type never reports
        /// false to a caller that checks the boolean result.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "string")
            {
                castedValue = me;
                return true;
            }

            throw new CCEvaluationException("Unable to cast from type \"" + typeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
        }

        /// <summary>
        /// Each supported target gets a fresh value of that type, filled through its own
        /// Read(StringValue), so the parsing rules are those of the target type's Read. "string"
        /// returns me itself, and an unlisted target name throws CCEvaluationException.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "int")
            {
                var converted = new CCInt(typeDef);
                converted.Read(StringValue);
                castedValue = new VariableValue(converted);
                return true;
            }

            if (typeDef.TypeName == "double")
            {
                var converted = new CCDouble(typeDef);
                converted.Read(StringValue);
                castedValue = new VariableValue(converted);
                return true;
            }

            if (typeDef.TypeName == "datetime")
            {
                var converted = new CCDatetime(typeDef);
                converted.Read(StringValue);
                castedValue = new VariableValue(converted);
                return true;
            }

            if (typeDef.TypeName == "float")
            {
                var converted = new CCFloat(typeDef);
                converted.Read(StringValue);
                castedValue = new VariableValue(converted);
                return true;
            }

            if (typeDef.TypeName == "string")
            {
                castedValue = me;
                return true;
            }

            if (typeDef.TypeName == "bool")
            {
                var converted = new CCBool(typeDef);
                converted.Read(StringValue);
                castedValue = new VariableValue(converted);
                return true;
            }

            throw new CCEvaluationException("Unable to cast from type \"" + typeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
        }

        public override string CastToString()
        {
            return StringValue;
        }

        /// <summary>
        /// This and the other numeric From* methods use ToString() with the current culture, so 1.5
        /// may become "1,5" under a comma-decimal culture. Dates and time spans below use fixed
        /// invariant formats instead.
        /// </summary>
        public override void FromBool(bool value)
        {
            StringValue = value.ToString();
        }

        public override void FromDouble(double value)
        {
            StringValue = value.ToString();
        }

        public override void FromDatetime(DateTime value)
        {
            // Year-month-day, then a 24-hour time with milliseconds, independent of culture.
            StringValue = value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The "c" constant format prints [-][d.]hh:mm:ss[.fffffff], so one day and two hours
        /// becomes "1.02:00:00".
        /// </summary>
        public override void FromTimeSpan(TimeSpan value)
        {
            StringValue = value.ToString("c", CultureInfo.InvariantCulture);
        }

        public override void FromFloat(float value)
        {
            StringValue = value.ToString();
        }

        public override void FromInt(int value)
        {
            StringValue = value.ToString();
        }

        public override void FromLong(long value)
        {
            StringValue = value.ToString();
        }

        public override void FromString(string value)
        {
            StringValue = value;
        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Length is the only readable property and counts UTF-16 code units. Any other name throws
        /// NotImplementedException.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            switch (name)
            {
                case "Length":
                    return VariableValue.FromInt(StringValue.Length);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Instance methods never modify StringValue; each returns a new value built from a .NET
        /// string call. Parameters arrive in script order and their count is not checked, so a
        /// missing required argument throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator,
            CancellationToken ct, string threadId)
        {
            switch (functionName)
            {
                // Uses StringValue as the format pattern and every parameter as an argument. Each
                // argument is turned into text by an explicit cast to string before formatting, so
                // a numeric specifier like {0:N2} receives a string and has no effect. An argument
                // whose cast returns false becomes an empty string, and a placeholder index beyond
                // the argument count makes string.Format throw FormatException.
                case "Format":
                    object[] args = new object[parameters.Count];
                    var stringTypeDef = new ValueTypeDef("string");
                    for (var i = 0; i < args.Length; i++)
                    {
                        if (parameters[i].Value.SO_TryCastExplicit(stringTypeDef, out var converted))
                        {
                            args[i] = converted.CastToString();
                        }
                        else
                        {
                            args[i] = "";
                        }
                    }

                    return VariableValue.FromString(string.Format(StringValue, args));
                case "Replace":
                    return VariableValue.FromString(StringValue.Replace(parameters[0].Value.CastToString(), parameters[1].Value.CastToString()));
                case "PadLeft":
                    // The pad character is the first character of the second argument, so
                    // PadLeft(5, "0") turns "42" into "00042". An empty pad string throws
                    // IndexOutOfRangeException.
                    return VariableValue.FromString(StringValue.PadLeft(parameters[0].Value.CastToInt(), parameters[1].Value.CastToString()[0]));
                case "PadRight":
                    return VariableValue.FromString(StringValue.PadRight(parameters[0].Value.CastToInt(), parameters[1].Value.CastToString()[0]));
                case "Split":
                    // Splits on the whole separator string and keeps empty entries: "a,,b" split
                    // on "," gives ["a", "", "b"].
                    return VariableValue.FromStringArray(StringValue.Split(new []{parameters[0].Value.CastToString()}, StringSplitOptions.None), ct, threadId);
                case "EndsWith":
                    // Comparison defaults to culture-invariant. An optional second argument names
                    // a StringComparison member such as "OrdinalIgnoreCase", and an unknown name
                    // makes Enum.Parse throw ArgumentException. StartsWith below follows the same
                    // rule.
                    var endsComparison = StringComparison.InvariantCulture;
                    if (parameters.Count > 1)
                    {
                        endsComparison = (StringComparison) Enum.Parse(typeof(StringComparison), parameters[1].Value.CastToString());
                    }

                    return VariableValue.FromBool(StringValue.EndsWith(parameters[0].Value.CastToString(), endsComparison));
                case "StartsWith":
                    var startsComparison = StringComparison.InvariantCulture;
                    if (parameters.Count > 1)
                    {
                        startsComparison = (StringComparison) Enum.Parse(typeof(StringComparison), parameters[1].Value.CastToString());
                    }

                    return VariableValue.FromBool(StringValue.StartsWith(parameters[0].Value.CastToString(), startsComparison));
                case "ToLowerInvariant":

                    return VariableValue.FromString(StringValue.ToLowerInvariant());
                case "ToUpperInvariant":
                    return VariableValue.FromString(StringValue.ToUpperInvariant());
                // One argument takes everything from start; two arguments add a length. For
                // example, "hello" with start 3 and length 2 gives "lo", and out-of-range values
                // throw ArgumentOutOfRangeException.
                case "Substring":
                    var start = parameters[0].Value.CastToInt();
                    string result;
                    if (parameters.Count > 1)
                    {
                        var length = parameters[1].Value.CastToInt();
                        result = StringValue.Substring(start, length);
                    }
                    else
                    {
                        result = StringValue.Substring(start);
                    }

                    return VariableValue.FromString(result);
                // The arguments are the search text, then an optional start index, then an
                // optional comparison name. A comparison can only be given together with a start
                // index. The result is -1 when the text is not found.
                case "IndexOf":
                    var search = parameters[0].Value.CastToString();
                    int indexOf;
                    var indexOfComparison = StringComparison.InvariantCulture;
                    if (parameters.Count > 1)
                    {
                        if (parameters.Count > 2)
                        {
                            indexOfComparison = (StringComparison) Enum.Parse(typeof(StringComparison), parameters[2].Value.CastToString());
                        }

                        var counter = parameters[1].Value.CastToInt();
                        indexOf = StringValue.IndexOf(search, counter, indexOfComparison);
                    }
                    else
                    {
                        indexOf = StringValue.IndexOf(search, indexOfComparison);
                    }
                    return VariableValue.FromInt(indexOf);
                case "Contains":
                    var contains = parameters[0].Value.CastToString();

                    // Contains takes no comparison argument and is ordinal and case-sensitive.
                    return VariableValue.FromBool(StringValue.Contains(contains));
                // Same argument layout as IndexOf, but with a start index the search runs backward
                // from that position toward the beginning.
                case "LastIndexOf":
                    var searchLast = parameters[0].Value.CastToString();
                    int lastIndexOf;
                    var lastIndexOfComparison = StringComparison.InvariantCulture;
                    if (parameters.Count > 1)
                    {
                        if (parameters.Count > 2)
                        {
                            lastIndexOfComparison = (StringComparison) Enum.Parse(typeof(StringComparison), parameters[2].Value.CastToString());
                        }

                        var counter = parameters[1].Value.CastToInt();
                        lastIndexOf = StringValue.LastIndexOf(searchLast, counter, lastIndexOfComparison);
                    }
                    else
                    {
                        lastIndexOf = StringValue.LastIndexOf(searchLast,  lastIndexOfComparison);
                    }
                    return VariableValue.FromInt(lastIndexOf);
                default:
                    throw new NotImplementedException();
            }
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator,
            CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            switch (functionName)
            {
                // The first parameter is the pattern and the rest are arguments, so indexes shift
                // by one: with three parameters, args has two slots filled from parameters[1] and
                // parameters[2]. Conversion to text follows the instance Format. With no
                // parameters at all, parameters.Count-1 is -1 and the array allocation throws
                // OverflowException.
                case "Format":
                    var format = parameters[0].Value.CastToString();
                    
                    var args = new object[parameters.Count-1];
                    var stringTypeDef = new ValueTypeDef("string");
                    for (var i = 1; i <  args.Length+1; i++)
                    {
                        if (parameters[i].Value.SO_TryCastExplicit(stringTypeDef, out var converted))
                        {
                            args[i-1] = converted.CastToString();
                        }
                        else
                        {
                            args[i-1] = "";
                        }
                    }

                    return VariableValue.FromString(string.Format(format, args));
                // Needs three arguments: the two strings and a StringComparison name. Unlike the
                // instance methods, an unknown name raises CCEvaluationException. The result is
                // negative, zero or positive as string.Compare orders left against right; for
                // example "a" against "b" with "Ordinal" is negative.
                case "Compare":
                    var leftC = parameters[0].Value.CastToString();
                    var rightC = parameters[1].Value.CastToString();
                    var comparer = parameters[2].Value.CastToString();

                    if (!Enum.TryParse(comparer, out StringComparison sComparer))
                    {
                        throw new CCEvaluationException($"Invalid string comparison mode \"{comparer}\"");
                    }

                    return VariableValue.FromInt(string.Compare(leftC, rightC, sComparer));
                default:
                    throw new NotImplementedException();
            }
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId,
            ValueTypeDef exactType)
        {
            switch (name)
            {
                case "NewLine":
                    // NewLine is "\r\n" regardless of the host platform's Environment.NewLine.
                    return VariableValue.FromString("\r\n");
                case "Empty":
                    return VariableValue.FromString(String.Empty);
                default:
                    throw new NotImplementedException();
            }
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct,
            string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override object GetInnerValue()
        {
            return StringValue;
        }

        public override void SetInnerValue(object newValue)
        {
            // The cast throws InvalidCastException for any non-string object.
            StringValue = (string) newValue;
        }
    }
}
