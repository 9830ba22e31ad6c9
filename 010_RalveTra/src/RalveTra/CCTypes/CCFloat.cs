/*
 * Holds a script value of single-precision float type and carries out its operators, conversions
 * and member functions. Binary operators first convert the right operand through its own
 * SO_TryCastImplicit to this value's type, then read the float out of the result. Plain operators
 * such as + return a new CCFloat. The compound operators +=, -= and content import overwrite
 * FloatValue in place and return the caller's wrapper, after checking that the wrapper belongs to
 * this object. Text input and output use the invariant culture, and the member functions Round,
 * Ceiling, Floor and the static Parse, Min and Max produce new float values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using Newtonsoft.Json;

namespace RalveTra.CCTypes
{
    /// <summary>
    ///     This type represents a <i>float</i> (single precision floating point) value.
    /// </summary>
    public class CCFloat : CCPrimitive
    {
        #region [ - - - Values - - - ]
        /// <summary>
        /// Raw value that every operator, conversion and member function in this type reads or
        /// writes.
        /// </summary>
        public float FloatValue { get; set; }

        #endregion

        #region [ - - - Interfaces - - - ]

        public override object GetInnerValue()
        {
            return this.FloatValue;
        }

        /// <summary>
        /// The object must be a boxed float; unboxing a boxed int or double with this cast throws
        /// InvalidCastException.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            this.FloatValue = (float)newValue;
        }

        public CCFloat(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.@float;
        }

        /// <summary>
        /// Any non-zero value, including NaN, gives true; only 0 and -0 give false.
        /// </summary>
        public override bool CastToBool()
        {
            return FloatValue != 0f;
        }

        public override double CastToDouble()
        {
            return FloatValue;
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
            return FloatValue;
        }

        /// <summary>
        /// The conversion truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
        /// </summary>
        public override int CastToInt()
        {
            return (int)FloatValue;
        }

        public override long CastToLong()
        {
            return (long)FloatValue;
        }

        public override void InitDefault()
        {
            FloatValue = 0f;
        }

        /// <summary>
        /// Accepts literals with or without a trailing f or F suffix and parses the rest with the
        /// invariant culture, so "1.5f" and "1.5" both give 1.5 whatever the machine's locale.
        /// </summary>
        public override void Read(string value)
        {
            string copyVal = value;
            // The suffix check ignores case, so "2F" is stripped to "2" as well.
            if (value.EndsWith("f", StringComparison.CurrentCultureIgnoreCase))
            {
                // remove last char
                copyVal = value.Substring(0, value.Length - 1);
            }
            // Text that is not a valid number, including a lone "f" that strips to an empty
            // string, makes float.Parse throw FormatException.
            FloatValue = float.Parse(copyVal, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Two values are equal when their text forms match, so a float equals another
        /// non-reference value whenever that value's CastToString produces the same text;
        /// references never match.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
                return false;
            if (other.DataType == EEngineDataType.Reference)
                return false;
            return this.CastToString() == other.CastToString();
        }
        #endregion

        #region [ - - - Operations - - - ]

        #region [ - - - Simple operations - - - ]

        /// <summary>
        /// The right operand is converted to this value's type before adding; the sum is returned
        /// as a new CCFloat of the same type, and neither operand changes.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            VariableValue val;
            // Every binary operator below relies on this conversion producing a float-backed
            // value, because the next step casts the inner variable to CCFloat.
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            float valueResult = (leftFloat + rightFloat);
            return new VariableValue(new CCFloat(this._valueType) { FloatValue = valueResult });
        }
        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            float valueResult = (leftFloat - rightFloat);
            return new VariableValue(new CCFloat(this._valueType) { FloatValue = valueResult });
        }
        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // Float division does not throw on zero: 1 / 0 gives positive infinity and 0 / 0 gives
            // NaN.
            float valueResult = (leftFloat / rightFloat);
            return new VariableValue(new CCFloat(this._valueType) { FloatValue = valueResult });
        }
        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            float valueResult = (leftFloat * rightFloat);
            return new VariableValue(new CCFloat(this._valueType) { FloatValue = valueResult });
        }
        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // The remainder keeps the sign of the left operand, so -5 % 3 gives -2, and x % 0
            // gives NaN.
            float valueResult = (leftFloat % rightFloat);
            return new VariableValue(new CCFloat(this._valueType) { FloatValue = valueResult });
        }
        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // Math.Pow works in double and the result is narrowed back to float, so 2 and 10 give
            // 1024, while results beyond float range become infinity.
            float valueResult = ((float)Math.Pow(leftFloat, rightFloat));
            return new VariableValue(new CCFloat(this._valueType) { FloatValue = valueResult });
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
        /// Compares with exact float equality after converting the right side, so values that
        /// differ in the last bit are unequal.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // NaN never equals anything, so a NaN on either side makes this false and the
            // not-equal operator true.
            if (rightFloat == this.FloatValue)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }

        /// <summary>
        /// Negation of SO_Get_IsEqual_Result using the same conversion and comparison.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            if (rightFloat == this.FloatValue)
            {
                res.BoolValue = false;
                return new VariableValue(res);
            }
            res.BoolValue = true;
            return new VariableValue(res);
        }

        /// <summary>
        /// Tests left &lt; right written as right &gt; left: for 1.5 and 2.0, rightFloat 2.0 &gt;
        /// 1.5 gives true.
        /// </summary>
        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            if (rightFloat > this.FloatValue)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // Tests left > right written as right < left; for 3.0 and 2.0 this is true.
            if (rightFloat < this.FloatValue)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // Tests left <= right; equal values such as 2.0 and 2.0 give true.
            if (rightFloat >= this.FloatValue)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            VariableValue val;
            if (!right.SO_TryCastImplicit(this._valueType, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{this._valueType.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            // Tests left >= right; with either side NaN all four ordering operators return false.
            if (rightFloat <= this.FloatValue)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }

        /// <summary>
        /// Unlike the plain + operator, this one changes this object's FloatValue and returns the
        /// same wrapper it was given, so every holder of that wrapper sees the new value.
        /// </summary>
        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            // The wrapper passed in must be the one holding this object; the memory address
            // comparison enforces that before anything is changed.
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }
            VariableValue val;
            var typeCompare = this._valueType;
            if (!right.SO_TryCastImplicit(typeCompare, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{typeCompare.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            this.FloatValue = (leftFloat + rightFloat);
            return me;
        }

        /// <summary>
        /// Same steps as +=, storing left minus right in place.
        /// </summary>
        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }
            VariableValue val;
            var typeCompare = this._valueType;
            if (!right.SO_TryCastImplicit(typeCompare, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{typeCompare.TypeName}\"");
            }
            float leftFloat = FloatValue;
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            this.FloatValue = (leftFloat - rightFloat);
            return me;
        }

        /// <summary>
        /// Replaces this value with the converted right operand and returns the same wrapper, so
        /// assignment keeps the identity of the target.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }
            VariableValue val;
            var typeCompare = this._valueType;
            if (!right.SO_TryCastImplicit(typeCompare, out val))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{typeCompare.TypeName}\"");
            }
            float rightFloat = ((CCFloat)val.GetInnerVariable()).FloatValue;
            this.FloatValue = (rightFloat);
            return me;
        }

        #endregion
        #region [ - - - Cast operations - - - ]

        /// <summary>
        /// Implicit conversion succeeds only for the target type names "float" and "string"; every
        /// other target returns false with castedValue left null.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            // Converting to float returns the same wrapper rather than a new value.
            if (typeDef.TypeName == "float")
            {
                castedValue = me;
                return true;
            }
            // Produces invariant-culture text such as "1.5", the same text CastToString yields.
            if (typeDef.TypeName == "string")
            {
                var objVal = new CCString(typeDef)
                {
                    StringValue = this.FloatValue.ToString(CultureInfo.InvariantCulture),
                };
                castedValue = new VariableValue(objVal);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Explicit conversion additionally allows "int", "double" and "bool" besides the implicit
        /// targets.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            // The explicit int conversion truncates toward zero like CastToInt.
            if (typeDef.TypeName == "int")
            {
                var objVal = new CCInt(typeDef)
                {
                    IntValue = (int)this.FloatValue
                };
                castedValue = new VariableValue(objVal);
                return true;
            }
            // Float to double is a widening step, so the numeric value is kept as stored.
            if (typeDef.TypeName == "double")
            {
                var objVal = new CCDouble(typeDef)
                {
                    DoubleValue = this.FloatValue
                };
                castedValue = new VariableValue(objVal);
                return true;
            }
            if (typeDef.TypeName == "float")
            {
                castedValue = me;
                return true;
            }
            if (typeDef.TypeName == "string")
            {
                var objVal = new CCString(typeDef)
                {
                    StringValue = this.FloatValue.ToString(CultureInfo.InvariantCulture),
                };
                castedValue = new VariableValue(objVal);
                return true;
            }
            // The bool result follows CastToBool: any non-zero value gives true.
            if (typeDef.TypeName == "bool")
            {
                var objVal = new CCBool(typeDef)
                {
                    BoolValue = (FloatValue != 0f)
                };
                castedValue = new VariableValue(objVal);
                return true;
            }
            return false;
        }
        #endregion

        #region [ - - - Convertion functions - - - ]
        /// <summary>
        /// The invariant culture keeps the dot as decimal separator, so the text parses back
        /// through Read on any locale.
        /// </summary>
        public override string CastToString()
        {
            return FloatValue.ToString(CultureInfo.InvariantCulture);
        }

        public override void FromBool(bool value)
        {
            throw new NotImplementedException();
        }

        public override void FromDouble(double value)
        {
            this.FloatValue = (float)value;
        }

        /// <summary>
        /// Stores the tick count of the date as a float, which keeps only about seven significant
        /// digits of that count.
        /// </summary>
        public override void FromDatetime(DateTime value)
        {
            this.FloatValue = value.Ticks;
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        public override void FromFloat(float value)
        {
            this.FloatValue = value;
        }

        public override void FromInt(int value)
        {
            this.FloatValue = value;
        }

        /// <summary>
        /// Large longs are rounded to the nearest representable float.
        /// </summary>
        public override void FromLong(long value)
        {
            this.FloatValue = value;
        }

        public override void FromString(string value)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Get(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Instance member functions: Round takes an optional number of decimals, while Ceiling and
        /// Floor take none; each returns a new float and leaves this value unchanged.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters,
            Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            if (functionName == "Round")
            {
                int decimals = 0;
                // The null-conditional makes a null parameter list behave like an empty one, so
                // Round defaults to 0 decimals.
                if (parameters?.Count > 0)
                {
                    decimals = parameters[0].Value.CastToInt();
                }
                // Math.Round rounds midpoints to the even neighbour by default, so 2.5 gives 2 and
                // 3.5 gives 4; decimals outside 0 to 15 make it throw.
                return VariableValue.FromFloat((float)Math.Round(this.FloatValue, decimals));
            }
            else if (functionName == "Ceiling")
            {
                // Ceiling moves toward positive infinity: -1.5 gives -1 and 1.2 gives 2.
                return VariableValue.FromFloat((float)Math.Ceiling(this.FloatValue));
            }
            else if (functionName == "Floor")
            {
                // Floor moves toward negative infinity: -1.5 gives -2 and 1.8 gives 1.
                return VariableValue.FromFloat((float)Math.Floor(this.FloatValue));
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the static "Parse" is handled; it reads its first parameter as text.
        /// </summary>
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters,
            Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (functionName == "Parse")
            {
                string val = parameters[0].Value.CastToString();
                // Parsing goes through Read, so the static Parse also accepts a trailing f suffix
                // and uses the invariant culture.
                var resultValue = new CCFloat(new ValueTypeDef("float" ));
                resultValue.Read(val);
                return new VariableValue( resultValue );
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static members "Min" and "Max" give the float limits; any other name throws
        /// NotImplementedException.
        /// </summary>
        public override VariableValue GetStatic(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (name == "Min")
            {
                // float.MinValue is the most negative finite float, not the smallest positive one.
                var valueRes = float.MinValue;
                var resultValue = VariableValue.FromFloat(valueRes);
                return resultValue;
            }
            if (name == "Max")
            {
                var valueRes = float.MaxValue;
                var resultValue = VariableValue.FromFloat(valueRes);
                return resultValue;
            }
            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }
    }
}
