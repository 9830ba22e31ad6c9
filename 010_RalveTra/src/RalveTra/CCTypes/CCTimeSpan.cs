/*
 * Wraps a System.TimeSpan as an engine primitive of data type timespan, so scripts can compare
 * durations, cast them, read their properties and call functions on them. Conversions to numbers
 * use the tick count in 100-nanosecond units as the number. Conversions from numbers build a span
 * of that many ticks. Text output, FromString and the static Parse use the invariant "c" format;
 * Read uses TimeSpan.Parse instead. Comparison operators cast the right operand to this type, then
 * compare the wrapped values. Arithmetic operators throw, and adding or subtracting spans goes
 * through the Add and Subtract functions in Process.
 */
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RalveTra.CCTypes
{
    public class CCTimeSpan : CCPrimitive
    {
        /// <summary>
        /// "c" is the constant format [-][d.]hh:mm:ss[.fffffff]. For example, 1 day 2 hours 3
        /// minutes 4.5 seconds prints as 1.02:03:04.5000000.
        /// </summary>
        public const string TIMESPAN_FORMAT = "c";
        public TimeSpan TimeSpanValue { get; set; }

        public CCTimeSpan(ValueTypeDef valueType) : base(valueType)
        {
            // _dataType is set to timespan whatever type name valueType carries.
            _dataType = EEngineDataType.timespan;
        }

        public override bool CastToBool()
        {
            // Any nonzero span is true, negative spans included.
            return TimeSpanValue.Ticks != 0;
        }

        public override double CastToDouble()
        {
            // Returns the raw tick count; one second gives 10,000,000.
            return TimeSpanValue.Ticks;
        }

        public override DateTime CastToDatetime()
        {
            throw new NotImplementedException();
        }

        public override TimeSpan CastToTimeSpan()
        {
            return TimeSpanValue;
        }

        public override float CastToFloat()
        {
            // A float keeps 24 mantissa bits, so tick counts above 16,777,216 (about 1.68 seconds)
            // are rounded to the nearest representable float.
            return TimeSpanValue.Ticks;
        }

        public override int CastToInt()
        {
            // Tick counts outside the int range, about ±214.7 seconds, do not survive this cast.
            return (int)TimeSpanValue.Ticks;
        }

        public override long CastToLong()
        {
            return TimeSpanValue.Ticks;
        }
        public override void InitDefault()
        {
            TimeSpanValue = TimeSpan.Zero;
        }
        public override void Read(string value)
        {
            // TimeSpan.Parse uses the current culture and accepts more layouts than "c". For
            // example, "1:30" reads as 1 hour 30 minutes.
            TimeSpanValue = TimeSpan.Parse(value);
        }

        /// <summary>
        /// Compares the text of both values. A value of another type whose CastToString matches
        /// this span's "c" text counts as equal, while a Reference never does.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
                return false;
            if (other.DataType == EEngineDataType.Reference)
                return false;
            return CastToString() == other.CastToString();
        }

        #region SELF_OPERATIONS

        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            // Arithmetic operators are rejected with CCEvaluationException; span arithmetic goes
            // through Add and Subtract in Process.
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_Not_Result()
        {
            // Not, And and Or throw NotImplementedException rather than the CCEvaluationException
            // used by the arithmetic operators.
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
        /// Each comparison casts right through its SO_TryCastImplicit to this type and expects the
        /// result to wrap a CCTimeSpan. It returns a new bool VariableValue and throws
        /// CCEvaluationException when the cast is refused.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                if (valA.TimeSpanValue == TimeSpanValue)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }
                else
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                if (valA.TimeSpanValue != TimeSpanValue)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }
                else
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// True when this span is smaller, tested from the right side as right &gt; this. With this
        /// = 00:00:05 and right = 00:00:10, the result is true.
        /// </summary>
        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                if (valA.TimeSpanValue > TimeSpanValue)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }
                else
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// True when this span is larger, tested as right &lt; this.
        /// </summary>
        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                if (valA.TimeSpanValue < TimeSpanValue)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }
                else
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// this &lt;= right, tested as right &gt;= this.
        /// </summary>
        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                if (valA.TimeSpanValue >= TimeSpanValue)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }
                else
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// this &gt;= right, tested as right &lt;= this.
        /// </summary>
        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            CCBool result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                if (valA.TimeSpanValue <= TimeSpanValue)
                {
                    result.BoolValue = true;
                    return new VariableValue(result);
                }
                else
                {
                    result.BoolValue = false;
                    return new VariableValue(result);
                }
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            // Compound assignment is rejected in the same way as the plain arithmetic operators.
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        /// <summary>
        /// Copies right's value into this instance in place and returns the same wrapper me, so
        /// every holder of me sees the new duration. me must wrap this exact object, which is
        /// checked through MemoryAddress.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            if (right.SO_TryCastImplicit(_valueType, out VariableValue val))
            {
                var valA = (CCTimeSpan)val.GetInnerVariable();
                TimeSpanValue = valA.TimeSpanValue;
                return me;
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// "timespan" returns me itself without creating a new object. "string" creates a new
        /// string value in "c" format. Any other type name returns false with castedValue null.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            castedValue = null;
            if (typeDef.TypeName == "timespan")
            {
                castedValue = me;
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                CCString result = new CCString(typeDef);
                result.StringValue = TimeSpanValue.ToString(TIMESPAN_FORMAT, CultureInfo.InvariantCulture);
                castedValue = new VariableValue(result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Explicit casts turn the tick count into int, double or float, give "c" text for string,
        /// and give nonzero-ticks for bool. Only these five names are accepted; any other name,
        /// timespan included, returns false.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            castedValue = null;
            if (typeDef.TypeName == "int")
            {
                CCInt result = new CCInt(typeDef);
                result.IntValue = (int)TimeSpanValue.Ticks;
                castedValue = new VariableValue(result);
                return true;
            }
            else if (typeDef.TypeName == "double")
            {
                CCDouble result = new CCDouble(typeDef);
                result.DoubleValue = TimeSpanValue.Ticks;
                castedValue = new VariableValue(result);
                return true;
            }
            else if (typeDef.TypeName == "float")
            {
                CCFloat result = new CCFloat(typeDef);
                result.FloatValue = TimeSpanValue.Ticks;
                castedValue = new VariableValue(result);
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                CCString result = new CCString(typeDef);
                result.StringValue = TimeSpanValue.ToString(TIMESPAN_FORMAT, CultureInfo.InvariantCulture);
                castedValue = new VariableValue(result);
                return true;
            }
            else if (typeDef.TypeName == "bool")
            {
                CCBool result = new CCBool(typeDef);
                result.BoolValue = TimeSpanValue.Ticks != 0;
                castedValue = new VariableValue(result);
                return true;
            }
            return false;
        }
        #endregion

        #region FROM_TO

        public override string CastToString()
        {
            // Uses the same format as the string casts, so this text parses back through
            // FromString.
            return TimeSpanValue.ToString(TIMESPAN_FORMAT, CultureInfo.InvariantCulture);
        }
        public override void FromBool(bool value)
        {
            // FromBool and FromFloat throw NotImplementedException.
            throw new NotImplementedException();
        }
        public override void FromDouble(double value)
        {
            // The double is truncated to whole ticks: 15,000,000.9 becomes 15,000,000 ticks, which
            // is 1.5 seconds.
            TimeSpanValue = new TimeSpan((long)value);
        }
        public override void FromDatetime(DateTime value)
        {
            // Uses the DateTime's tick count, which is its distance from DateTime.MinValue.
            TimeSpanValue = (new TimeSpan(value.Ticks));
        }
        public override void FromTimeSpan(TimeSpan value)
        {
            TimeSpanValue = (new TimeSpan(value.Ticks));
        }
        public override void FromFloat(float value)
        {
            throw new NotImplementedException();
        }
        public override void FromInt(int value)
        {
            // The int is widened to long and taken as ticks, so FromInt(10000) gives one
            // millisecond.
            TimeSpanValue = (new TimeSpan(value));
        }
        public override void FromLong(long value)
        {
            TimeSpanValue = new TimeSpan(value);
        }
        public override void FromString(string value)
        {
            // ParseExact with "c" and the invariant culture throws FormatException for text
            // outside that format.
            TimeSpanValue = TimeSpan.ParseExact(value, TIMESPAN_FORMAT, CultureInfo.InvariantCulture);
        }
        #endregion

        #region GET - SET
        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            // Instance properties are read-only; setting any name throws.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Names are matched case-sensitively. Ticks comes back as a long, the component properties
        /// as ints and the Total properties as doubles. For 1 hour 30 minutes: Hour = 1, Minute =
        /// 30, TotalMinutes = 90. An unknown name throws NotImplementedException.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            if (name == "Ticks")
            {
                return VariableValue.FromLong(TimeSpanValue.Ticks);
            }
            if (name == "Millisecond")
            {
                return VariableValue.FromInt(TimeSpanValue.Milliseconds);
            }
            if (name == "Second")
            {
                return VariableValue.FromInt(TimeSpanValue.Seconds);
            }
            if (name == "Minute")
            {
                return VariableValue.FromInt(TimeSpanValue.Minutes);
            }
            if (name == "Hour")
            {
                return VariableValue.FromInt(TimeSpanValue.Hours);
            }
            if (name == "Day")
            {
                return VariableValue.FromInt(TimeSpanValue.Days);
            }
            if (name == "TotalMilliseconds")
            {
                return VariableValue.FromDouble(TimeSpanValue.TotalMilliseconds);
            }
            if (name == "TotalSeconds")
            {
                return VariableValue.FromDouble(TimeSpanValue.TotalSeconds);
            }
            if (name == "TotalMinutes")
            {
                return VariableValue.FromDouble(TimeSpanValue.TotalMinutes);
            }
            if (name == "TotalHours")
            {
                return VariableValue.FromDouble(TimeSpanValue.TotalHours);
            }
            if (name == "TotalDays")
            {
                return VariableValue.FromDouble(TimeSpanValue.TotalDays);
            }
            throw new NotImplementedException();
        }
        #endregion

        #region PROCESS
        /// <summary>
        /// Each function returns a new value and leaves this span unchanged. Add and Subtract read
        /// parameters[0], so an empty list throws ArgumentOutOfRangeException. Negate and Duration
        /// of TimeSpan.MinValue throw OverflowException.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            if (functionName == "Subtract")
            {
                var secondTimeSpan = parameters[0].Value.CastToTimeSpan();
                return VariableValue.FromTimeSpan(TimeSpanValue.Subtract(secondTimeSpan));
            }
            if (functionName == "Add")
            {
                var secondTimeSpan = parameters[0].Value.CastToTimeSpan();
                return VariableValue.FromTimeSpan(TimeSpanValue.Add(secondTimeSpan));
            }
            if (functionName == "Negate")
            {
                return VariableValue.FromTimeSpan(TimeSpanValue.Negate());
            }
            if (functionName == "Duration")
            {
                return VariableValue.FromTimeSpan(TimeSpanValue.Duration());
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Parse uses the strict "c" format. The From functions take their argument as a double,
        /// except FromTicks, which takes a long; FromSeconds(1.5) gives 00:00:01.5000000. An
        /// unknown name throws NotImplementedException.
        /// </summary>
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (functionName == "Parse")
            {
                var dateTimeStr = parameters[0].Value.CastToString();
                return VariableValue.FromTimeSpan(TimeSpan.ParseExact(dateTimeStr, TIMESPAN_FORMAT, CultureInfo.InvariantCulture));
            }
            if (functionName == "FromMilliseconds")
            {
                var value = parameters[0].Value.CastToDouble();
                return VariableValue.FromTimeSpan(TimeSpan.FromMilliseconds(value));
            }
            if (functionName == "FromSeconds")
            {
                var value = parameters[0].Value.CastToDouble();
                return VariableValue.FromTimeSpan(TimeSpan.FromSeconds(value));
            }
            if (functionName == "FromMinutes")
            {
                var value = parameters[0].Value.CastToDouble();
                return VariableValue.FromTimeSpan(TimeSpan.FromMinutes(value));
            }
            if (functionName == "FromHours")
            {
                var value = parameters[0].Value.CastToDouble();
                return VariableValue.FromTimeSpan(TimeSpan.FromHours(value));
            }
            if (functionName == "FromDays")
            {
                var value = parameters[0].Value.CastToDouble();
                return VariableValue.FromTimeSpan(TimeSpan.FromDays(value));
            }
            if (functionName == "FromTicks")
            {
                var value = parameters[0].Value.CastToLong();
                return VariableValue.FromTimeSpan(TimeSpan.FromTicks(value));
            }
            throw new NotImplementedException();
        }
        public override VariableValue GetStatic(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            // Static members Zero, Min and Max map to TimeSpan.Zero, TimeSpan.MinValue and
            // TimeSpan.MaxValue.
            if (name == "Zero")
            {
                return VariableValue.FromTimeSpan(TimeSpan.Zero);
            }
            if (name == "Min")
            {
                return VariableValue.FromTimeSpan(TimeSpan.MinValue);
            }
            if (name == "Max")
            {
                return VariableValue.FromTimeSpan(TimeSpan.MaxValue);
            }
            throw new NotImplementedException();
        }
        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }
        #endregion

        public override object GetInnerValue()
        {
            // Returns the TimeSpan boxed as object.
            return TimeSpanValue;
        }

        public override void SetInnerValue(object newValue)
        {
            // The object must be a boxed TimeSpan. Any other type throws InvalidCastException, and
            // null throws NullReferenceException.
            TimeSpanValue = (TimeSpan)newValue;
        }
    }
}
