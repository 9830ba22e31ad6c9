/*
 * Wraps one double as a script value and carries out the arithmetic, comparison,
 * compound-assignment, cast and member-call hooks that the evaluator sends to the double type.
 * Binary operators first ask the right operand to cast itself implicitly to this instance's type
 * and read the CCDouble inside the cast result. They then build a new CCDouble with the same type
 * definition, so neither operand changes. The compound forms instead change DoubleValue in place
 * and return the caller's own wrapper, after checking by MemoryAddress that it wraps this
 * instance. String casts use a fixed-point format, while CastToString and Equals use the default
 * invariant format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    public class CCDouble : CCPrimitive
    {
        /// <summary>
        /// Custom numeric format with one required integer digit and a long run of optional
        /// fractional digits, so values print without exponent notation and without trailing zeros,
        /// e.g. 2.0 gives "2", 1.5 gives "1.5" and 0.00001 gives "0.00001" instead of "1E-05".
        /// </summary>
        private const string DOUBLE_FIXED_POINT = "0.###################################################################################################################################################################################################################################################################################################################################################";

        public double DoubleValue { get; set; }

        /// <summary>
        /// Tags the instance with the double engine data type; the base class keeps the type
        /// definition passed in, and every result this instance builds reuses it.
        /// </summary>
        public CCDouble(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.@double;
        }

        /// <summary>
        /// Any non-zero value is true, NaN and the infinities included, since NaN != 0 holds.
        /// </summary>
        public override bool CastToBool()
        {
            return DoubleValue != 0;
        }

        public override double CastToDouble()
        {
            return DoubleValue;
        }

        public override DateTime CastToDatetime()
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new CCEvaluationException("Operation not supported by data type TimeSpan");
        }

        public override float CastToFloat()
        {
            return (float) DoubleValue;
        }

        /// <summary>
        /// Casts to integer types truncate toward zero, e.g. 2.7 gives 2 and -2.7 gives -2;
        /// CastToLong does the same.
        /// </summary>
        public override int CastToInt()
        {
            return (int)DoubleValue;
        }

        public override long CastToLong()
        {
            return (long)DoubleValue;
        }

        public override void InitDefault()
        {
            DoubleValue = 0;
        }

        /// <summary>
        /// Accepts an optional trailing d or D, as in the literal 1.5d, and cuts it off before
        /// parsing; the rest is parsed with invariant culture, so "1.5d" becomes 1.5, while text
        /// that double.Parse cannot read throws a FormatException.
        /// </summary>
        public override void Read(string value)
        {
            var v = value;
            if (value.EndsWith("d", StringComparison.CurrentCultureIgnoreCase))
            {
                v= value.Substring(0, value.Length -1);
            }

            DoubleValue = double.Parse(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Two values count as equal when their invariant string forms match, so the comparison
        /// goes by text and not by number; a reference-type value never equals a double.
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
        /// The cast result is read as a CCDouble, so the implicit cast of the right operand to this
        /// type must yield a double-backed value; if the cast is refused, an evaluation error names
        /// both type names. Minus, divide, multiply, modulo and power below follow the same steps.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var me = DoubleValue;
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                var result = me + them;
                return new VariableValue(new CCDouble(_valueType) { DoubleValue = result });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            // The left operand stays untouched; the difference goes into a new value, e.g. 5 - 7.5
            // gives -2.5.
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var me = DoubleValue;
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                var result = me - them;
                return new VariableValue(new CCDouble(_valueType) { DoubleValue = result });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var me = DoubleValue;
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                // Plain floating-point division: dividing by zero raises no error but gives
                // Infinity, -Infinity, or NaN for 0/0.
                var result = me / them;
                return new VariableValue(new CCDouble(_valueType) { DoubleValue = result });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var me = DoubleValue;
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                var result = me * them;
                return new VariableValue(new CCDouble(_valueType) { DoubleValue = result });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var me = DoubleValue;
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                // Floating-point remainder keeps the sign of the left operand, e.g. -7 % 3 gives
                // -1 and 7.5 % 2 gives 1.5.
                var result = me % them;
                return new VariableValue(new CCDouble(_valueType) { DoubleValue = result });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var me = DoubleValue;
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                // Math.Pow, e.g. 2 and 0.5 give about 1.414 and 2 and -1 give 0.5; a negative base
                // with a fractional exponent gives NaN.
                var result = Math.Pow(me, them);
                return new VariableValue(new CCDouble(_valueType) { DoubleValue = result });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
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
        /// Builds a new bool result instead of reusing either operand; NaN compares unequal to
        /// everything, itself included, so NaN == NaN yields false and NaN != NaN yields true.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                if (them == DoubleValue)
                {
                    me.BoolValue = true;
                    return new VariableValue(me);
                }
                me.BoolValue = false;
                return new VariableValue(me);
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                if (them != DoubleValue)
                {
                    me.BoolValue = true;
                    return new VariableValue(me);
                }
                me.BoolValue = false;
                return new VariableValue(me);
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                // The right value sits on the left of each comparison in this group, so them >
                // DoubleValue means this < right, e.g. 2 < 3 is true because 3 > 2.
                if (them > DoubleValue)
                {
                    me.BoolValue = true;
                    return new VariableValue(me);
                }
                me.BoolValue = false;
                return new VariableValue(me);
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;
                

                if (them < DoubleValue)
                {
                    me.BoolValue = true;
                    return new VariableValue(me);
                }
                me.BoolValue = false;
                return new VariableValue(me);
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;
                
                // them >= DoubleValue is this <= right, so 3 <= 3 and 2 <= 3 are true and 4 <= 3
                // is false; IsEqGreater below mirrors this with <=.
                if (them >= DoubleValue)
                {
                    me.BoolValue = true;
                    return new VariableValue(me);
                }
                me.BoolValue = false;
                return new VariableValue(me);
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var them = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;

                if (them <= DoubleValue)
                {
                    me.BoolValue = true;
                    return new VariableValue(me);
                }
                me.BoolValue = false;
                return new VariableValue(me);
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Compound assignment changes this instance in place and returns the same wrapper, so
        /// every variable sharing it sees the new value; the address check throws when the passed
        /// wrapper holds a different instance.
        /// </summary>
        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var thisVal = DoubleValue;
                var otherVal = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;
                // e.g. 1.5 += 2 leaves DoubleValue at 3.5 in the existing instance, with no new
                // value built.
                DoubleValue = thisVal + otherVal;

                return me;
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var thisVal = DoubleValue;
                var otherVal = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;
                DoubleValue = thisVal - otherVal;

                return me;
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Overwrites this instance with the implicitly cast right value, e.g. importing a value
        /// that casts to 4.0 sets DoubleValue to 4 and keeps the wrapper's identity.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out var castedVar))
            {
                var otherVal = ((CCDouble)castedVar.GetInnerVariable()).DoubleValue;
                DoubleValue = otherVal;

                return me;
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Only double and string can be reached implicitly. For double the caller's own wrapper is
        /// returned without a copy, so changes made through the result reach this instance. String
        /// gets a new value in fixed-point text. Any other target returns false with castedValue
        /// null.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;

            if (typeDef.TypeName == "double")
            {
                castedValue = me;
                return true;
            }

            if (typeDef.TypeName == "string")
            {
                var str = new CCString(typeDef) { StringValue = DoubleValue.ToString(DOUBLE_FIXED_POINT, CultureInfo.InvariantCulture) };
                castedValue = new VariableValue(str);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Explicit casts add int, float, bool and datetime to the implicit targets; each target
        /// other than double gets a new value.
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
                // Truncates toward zero like CastToInt, e.g. 9.99 gives 9.
                var intVar = new CCInt(typeDef) { IntValue = (int)DoubleValue };
                castedValue = new VariableValue(intVar);
                return true;
            }

            if (typeDef.TypeName == "double")
            {
                castedValue = me;
                return true;
            }

            if (typeDef.TypeName == "float")
            {
                var floatVar = new CCFloat(typeDef) { FloatValue = (float)DoubleValue };
                castedValue = new VariableValue(floatVar);
                return true;
            }

            if (typeDef.TypeName == "string")
            {
                var str = new CCString(typeDef) { StringValue = DoubleValue.ToString(DOUBLE_FIXED_POINT, CultureInfo.InvariantCulture) };
                castedValue = new VariableValue(str);
                return true;
            }

            if (typeDef.TypeName == "bool")
            {
                // Non-zero maps to true, so 0.1 and NaN both give true and only 0 or -0 give
                // false.
                var str = new CCBool(typeDef) { BoolValue = DoubleValue != 0};
                castedValue = new VariableValue(str);
                return true;
            }

            if (typeDef.TypeName == "datetime")
            {
                // The number is read as a tick count and truncated to long, e.g. 0 gives
                // DateTime.MinValue; a negative or too large count makes the DateTime constructor
                // throw ArgumentOutOfRangeException.
                var str = new CCDatetime(typeDef) { DatetimeValue = new DateTime((long)DoubleValue)};
                castedValue = new VariableValue(str);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Default invariant formatting, which may use exponent notation (0.00001 gives "1E-05");
        /// Equals compares this text, not the fixed-point text that string casts produce.
        /// </summary>
        public override string CastToString()
        {
            return  DoubleValue.ToString(CultureInfo.InvariantCulture);
        }

        public override void FromBool(bool value)
        {
            throw new NotImplementedException();
        }

        public override void FromDouble(double value)
        {
            DoubleValue = value;
        }

        public override void FromDatetime(DateTime value)
        {
            throw new NotImplementedException();
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        public override void FromFloat(float value)
        {
            DoubleValue = value;
        }

        public override void FromInt(int value)
        {
            DoubleValue = value;
        }

        /// <summary>
        /// A double holds integers exactly only up to 2^53, so larger longs may be rounded to the
        /// nearest representable value.
        /// </summary>
        public override void FromLong(long value)
        {
            DoubleValue = value;
        }

        public override void FromString(string value)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Instance calls. Round takes an optional first parameter for the number of decimals,
        /// default 0; Ceiling and Floor take none.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "Round")
            {
                var decimals = 0;
                if (parameters?.Count > 0)
                {
                    decimals = parameters[0].Value.CastToInt();
                }

                // Math.Round rounds midpoints to even, e.g. 2.5 gives 2 and 3.5 gives 4, and
                // throws ArgumentOutOfRangeException when decimals lies outside 0 to 15.
                return VariableValue.FromDouble(Math.Round(DoubleValue, decimals));
            }

            if (functionName == "Ceiling")
            {
                return VariableValue.FromDouble(Math.Ceiling(DoubleValue));
            }

            if (functionName == "Floor")
            {
                return VariableValue.FromDouble(Math.Floor(DoubleValue));
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Parse reads the first parameter's string form through Read, so the d suffix and
        /// invariant-culture rules apply; the result gets a new double type definition, not
        /// exactType.
        /// </summary>
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (functionName == "Parse")
            {
                var v = parameters[0].Value.CastToString();
                var str = new CCDouble(new ValueTypeDef("double"));
                str.Read(v);

                return new VariableValue(str);
            }

            throw new NotImplementedException();
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            // double.MinValue is the most negative finite double, not the smallest positive one.
            if (name == "Min")
            {
                return VariableValue.FromDouble(double.MinValue);
            }

            if (name == "Max")
            {
                return VariableValue.FromDouble(double.MaxValue);
            }

            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override object GetInnerValue()
        {
            return DoubleValue;
        }

        /// <summary>
        /// Unboxing needs a boxed double exactly; a boxed int or float throws InvalidCastException.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            DoubleValue = (double) newValue;
        }
    }
}
