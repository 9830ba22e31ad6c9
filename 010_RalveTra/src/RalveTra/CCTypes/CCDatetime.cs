/*
 * Holds a date-and-time script value and exposes its comparisons, conversions, member reads and
 * date arithmetic to the engine. Text in and out goes through DATETIME_FORMAT with the invariant
 * culture, while numeric conversions use the raw tick count. Comparison operators convert the
 * right operand implicitly to this value's type, unwrap it as a CCDatetime and return a new bool
 * value; arithmetic and logic operators throw. Values returned from Get and Process are new, and
 * DatetimeValue changes only through ImportContent, Read, SetInnerValue and the From* setters.
 */
using System;
using System.Threading;
using System.Collections.Generic;

using BrileDex.Exceptions;
using BrileDex.Evaluable;
using System.Globalization;

namespace RalveTra.CCTypes
{
    public class CCDatetime : CCPrimitive
    {
        /// <summary>
        /// Layout used for all string output and exact parsing: four-digit year, month, day,
        /// 24-hour hour, minutes, seconds and three-digit milliseconds. Only milliseconds are kept,
        /// so ticks below a millisecond are lost whenever a value passes through text.
        /// </summary>
        public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// The only state of this value; every cast, comparison and member read works from it.
        /// </summary>
        public DateTime DatetimeValue { get; set; }

        public CCDatetime(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.datetime;
        }

        public override bool CastToBool()
        {
            // Zero ticks is DateTime.MinValue, so that is the only value that gives false.
            return (DatetimeValue.Ticks != 0);
        }

        public override double CastToDouble()
        {
            // Ticks count 100-nanosecond intervals since midnight of year one. A double holds them
            // nearly exactly, while CastToFloat keeps far fewer significant digits, so nearby
            // values can collapse to the same float.
            return (double)DatetimeValue.Ticks;
        }

        public override DateTime CastToDatetime()
        {
            return DatetimeValue;
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new NotImplementedException();
        }

        public override float CastToFloat()
        {
            return (float)DatetimeValue.Ticks;
        }

        public override int CastToInt()
        {
            return (int)DatetimeValue.Ticks;
        }

        public override long CastToLong()
        {
            return (long)DatetimeValue.Ticks;
        }

        public override void InitDefault()
        {
            // The default is the Unix epoch at midnight, with DateTimeKind.Unspecified.
            this.DatetimeValue = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        }

        public override void Read(string value)
        {
            var valueAsString = value;
            // DateTime.Parse uses the current culture and accepts many layouts, unlike FromString
            // and the static Parse, which demand DATETIME_FORMAT exactly. Unparseable text throws
            // FormatException.
            this.DatetimeValue = DateTime.Parse(valueAsString);
        }

        /// <summary>
        /// Equality by text: a reference-typed value never matches, and otherwise the CastToString
        /// outputs are compared. Two values 3000 and 7000 ticks into the same millisecond therefore
        /// count as equal here, while SO_Get_IsEqual_Result, which compares full ticks, returns
        /// false for them.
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

            return this.CastToString() == other.CastToString();
        }

        /// <summary>
        /// Arithmetic operators all throw; shifting a date goes through the Add* methods in Process
        /// instead.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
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

        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            // The result type is built from the enum name "bool"; a right operand that cannot be
            // cast implicitly to this value's type raises an evaluation error naming both types.
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                // DateTime equality compares ticks only and ignores Kind, so a local and a UTC
                // value with the same ticks are equal.
                if (realRight.DatetimeValue == this.DatetimeValue)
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
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                if (realRight.DatetimeValue != this.DatetimeValue)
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
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                // The test is written with the operands swapped: this < right appears as right >
                // this. For example, this at 10 ticks and right at 20 ticks gives true.
                if (realRight.DatetimeValue > this.DatetimeValue)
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
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                // Expresses this > right as right < this, so equal values give false.
                if (realRight.DatetimeValue < this.DatetimeValue)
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
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                // Expresses this <= right as right >= this, so equal values give true.
                if (realRight.DatetimeValue >= this.DatetimeValue)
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
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                // Expresses this >= right as right <= this, so equal values give true.
                if (realRight.DatetimeValue <= this.DatetimeValue)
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
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// Compound += and -= are rejected for this type, like the plain arithmetic operators.
        /// </summary>
        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        /// <summary>
        /// Assignment into the existing variable. me must wrap this instance, as the memory-address
        /// check enforces. The right operand is converted implicitly, its DateTime is copied in,
        /// and me is returned.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new BrileDex.Exceptions.CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(this._valueType, out var desRight))
            {
                var realRight = (CCDatetime)desRight.GetInnerVariable();
                this.DatetimeValue = realRight.DatetimeValue;
                return me;
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// For "datetime" the same wrapper me is returned without a copy, and for "string" a new
        /// CCString with the formatted text is built. Other type names return false with
        /// castedValue null, which makes the operators above throw.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new BrileDex.Exceptions.CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "datetime")
            {
                castedValue = me;
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                var newValue = new CCString(typeDef)
                {
                    StringValue = DatetimeValue.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture)
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else
            {
                return false;
            }
        }

            /// <summary>
            /// Explicit casts: "int", "double" and "float" take the tick count, "string" takes the
            /// formatted text, and "bool" is true unless ticks are zero; any other name returns
            /// false.
            /// </summary>
            public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new BrileDex.Exceptions.CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "int")
            {
                var newValue = new CCInt(typeDef)
                {
                    IntValue = (int)DatetimeValue.Ticks
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "double")
            {
                var newValue = new CCDouble(typeDef)
                {
                    DoubleValue = DatetimeValue.Ticks
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "float")
            {
                var newValue = new CCFloat(typeDef)
                {
                    FloatValue = DatetimeValue.Ticks
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                var newValue = new CCString(typeDef)
                {
                    StringValue = DatetimeValue.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture)
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "bool")
            {
                var newValue = new CCBool(typeDef)
                {
                    BoolValue = DatetimeValue.Ticks != 0
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string CastToString()
        {
            return DatetimeValue.ToString(DATETIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public override void FromBool(bool value)
        {
            throw new NotImplementedException();
        }

        public override void FromDouble(double value)
        {
            // The double is truncated to whole ticks. The DateTime constructor throws
            // ArgumentOutOfRangeException for a negative count or one above
            // DateTime.MaxValue.Ticks.
            DatetimeValue = new DateTime((long)value);
        }

        public override void FromDatetime(DateTime value)
        {
            DatetimeValue = value;
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        public override void FromFloat(float value)
        {
            throw new NotImplementedException();
        }

        public override void FromInt(int value)
        {
            // The int is widened to a tick count, so even int.MaxValue lands only about 214.7
            // seconds after midnight of year one; negative values throw.
            DatetimeValue = new DateTime((long)value);
        }

        public override void FromLong(long value)
        {
            DatetimeValue = new DateTime((long)value);
        }

        public override void FromString(string value)
        {
            // Requires exactly DATETIME_FORMAT, so text without the milliseconds part or in
            // another layout throws FormatException.
            DatetimeValue = DateTime.ParseExact(value, DATETIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each recognized member name, matched case-sensitively, returns a new value from the
        /// matching DateTime property. DayOfWeek comes back as its enum name such as "Monday", Date
        /// is the same day at midnight, and TimeOfDay is a time span. Unknown names throw
        /// NotImplementedException.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == "Ticks")
            {
                return VariableValue.FromLong(DatetimeValue.Ticks);
            }
            if (name == "Millisecond")
            {
                return VariableValue.FromInt(DatetimeValue.Millisecond);
            }
            if (name == "Second")
            {
                return VariableValue.FromInt(DatetimeValue.Second);
            }
            if (name == "Minute")
            {
                return VariableValue.FromInt(DatetimeValue.Minute);
            }
            if (name == "Hour")
            {
                return VariableValue.FromInt(DatetimeValue.Hour);
            }
            if (name == "Day")
            {
                return VariableValue.FromInt(DatetimeValue.Day);
            }
            if (name == "Month")
            {
                return VariableValue.FromInt(DatetimeValue.Month);
            }
            if (name == "Year")
            {
                return VariableValue.FromInt(DatetimeValue.Year);
            }
            if (name == "DayOfWeek")
            {
                return VariableValue.FromString(DatetimeValue.DayOfWeek.ToString());
            }
            if (name == "DayOfYear")
            {
                return VariableValue.FromInt(DatetimeValue.DayOfYear);
            }
            if (name == "Date")
            {
                return VariableValue.FromDatetime(DatetimeValue.Date);
            }
            if (name == "TimeOfDay")
            {
                return VariableValue.FromTimeSpan(DatetimeValue.TimeOfDay);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns new values and leaves this one unchanged. Each Add* reads its amount from the
        /// first argument through CastToInt, so whole units are added, e.g. AddDays with 2 moves
        /// the value forward 48 hours. Results outside the DateTime range throw
        /// ArgumentOutOfRangeException. ToUniversalTime treats an Unspecified Kind as local time,
        /// while ToLocalTime treats it as UTC.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "ToUniversalTime")
            {
                return VariableValue.FromDatetime(DatetimeValue.ToUniversalTime());
            }
            if (functionName == "ToLocalTime")
            {
                return VariableValue.FromDatetime(DatetimeValue.ToLocalTime());
            }
            if (functionName == "AddYears")
            {
                var years = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddYears(years));
            }
            if (functionName == "AddMonths")
            {
                var months = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddMonths(months));
            }
            if (functionName == "AddDays")
            {
                var days = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddDays(days));
            }
            if (functionName == "AddHours")
            {
                var hours = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddHours(hours));
            }
            if (functionName == "AddMinutes")
            {
                var mins = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddMinutes(mins));
            }
            if (functionName == "AddSeconds")
            {
                var secs = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddSeconds(secs));
            }
            if (functionName == "AddMilliseconds")
            {
                var msecs = parameters[0].Value.CastToInt();
                return VariableValue.FromDatetime(DatetimeValue.AddMilliseconds(msecs));
            }
            throw new NotImplementedException();
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            // Static
            if (functionName == "Parse")
            {
                // Parses the first argument's string form with the same exact format and invariant
                // culture as FromString.
                return VariableValue.FromDatetime(DateTime.ParseExact(parameters[0].Value.CastToString(), DATETIME_FORMAT, CultureInfo.InvariantCulture));
            }
            throw new NotImplementedException();
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (name == "Now")
            {
                // Now reads the local clock at call time. Min and Max are the DateTime range
                // bounds, and Min has zero ticks, so it casts to bool as false.
                return VariableValue.FromDatetime(DateTime.Now);
            }
            if (name == "Min")
            {
                return VariableValue.FromDatetime(DateTime.MinValue);
            }
            if (name == "Max")
            {
                return VariableValue.FromDatetime(DateTime.MaxValue);
            }
            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override object GetInnerValue()
        {
            return this.DatetimeValue;
        }

        public override void SetInnerValue(object newValue)
        {
            // Unboxes to DateTime, so a null or any other boxed type makes this cast throw.
            this.DatetimeValue = (DateTime)newValue;
        }
    }
}
