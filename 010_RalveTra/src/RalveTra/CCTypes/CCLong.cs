/*
 * Represents the script engine's 64-bit integer value and implements its operators, conversions
 * and static members. Binary operators first pass the right operand through its SO_TryCastImplicit
 * to this value's type, read the result as a CCLong and wrap the answer in a new VariableValue,
 * leaving both operands unchanged. A right operand that cannot convert raises a
 * CCEvaluationException. Compound assignment, content import, increment and decrement instead
 * change LongValue in place and hand back the caller's own holder after checking that it wraps
 * this object. Conversions to other primitives follow the C# rules for long.
 */
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace RalveTra.CCTypes
{
    public class CCLong : CCPrimitive
    {
        /// <summary>
        /// The wrapped number, which every operator and cast reads or writes.
        /// </summary>
        public long LongValue { get; set; }

        #region Overrides
        public CCLong(ValueTypeDef valueType) : base(valueType)
        {
            this._dataType = EEngineDataType.@long;
        }

        public override bool CastToBool()
        {
            // Any value that isn't zero is true: 0 gives false, while -1 and 5 give true.
            return LongValue != 0;
        }

        public override double CastToDouble()
        {
            // Every long converts, but past 2^53 the nearest double is used, so 9007199254740993
            // becomes 9007199254740992.
            return LongValue;
        }

        public override DateTime CastToDatetime()
        {
            // Date and time conversions are refused with an evaluation error rather than guessed.
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new CCEvaluationException("Operation not supported by data type TimeSpan");
        }

        public override float CastToFloat()
        {
            // A float keeps 24 bits of precision, so 16777217 becomes 16777216.
            return LongValue;
        }

        public override int CastToInt()
        {
            // In an unchecked context the narrowing keeps the low 32 bits: 4294967297 becomes 1
            // and 2147483648 becomes -2147483648.
            return (int)LongValue;
        }

        public override long CastToLong()
        {
            return this.LongValue;
        }

        public override void InitDefault()
        {
            this.LongValue = 0;
        }

        public override void Read(string value)
        {
            var toProc = value;
            // A trailing l or L suffix is stripped before parsing, so "42L" reads as 42.
            // long.Parse uses the current culture and throws on decimals, on values outside the
            // long range and on empty text; "L" alone becomes empty and throws.
            if (value.EndsWith("l", StringComparison.CurrentCultureIgnoreCase))
                toProc = value.Substring(0, value.Length - 1);

            this.LongValue = long.Parse(toProc);
        }

        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
                return false;

            // A reference value never equals a long. Other values match when their text forms
            // agree, so long 5 equals any primitive whose CastToString gives "5".
            if (other.DataType == EEngineDataType.Reference)
                return false;

            return this.CastToString() == other.CastToString();
        }

        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            // With this at 7 and the right side converting to 3, the new value holds 10 and
            // carries this value's type definition.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myVar = this.LongValue;
                var otherVar = ((CCLong)vv.GetInnerVariable()).LongValue;

                var retVar = myVar + otherVar;
                return new VariableValue(new CCLong(this._valueType) { LongValue = retVar });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myVar = this.LongValue;
                var otherVar = ((CCLong)vv.GetInnerVariable()).LongValue;

                var retVar = myVar - otherVar;
                return new VariableValue(new CCLong(this._valueType) { LongValue = retVar });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myVar = this.LongValue;
                var otherVar = ((CCLong)vv.GetInnerVariable()).LongValue;

                // Long division truncates toward zero, so -7 / 2 gives -3. A right side of 0
                // raises the runtime's DivideByZeroException.
                var retVar = myVar / otherVar;
                return new VariableValue(new CCLong(this._valueType) { LongValue = retVar });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myVar = this.LongValue;
                var otherVar = ((CCLong)vv.GetInnerVariable()).LongValue;

                var retVar = myVar * otherVar;
                return new VariableValue(new CCLong(this._valueType) { LongValue = retVar });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myVar = this.LongValue;
                var otherVar = ((CCLong)vv.GetInnerVariable()).LongValue;

                // The remainder takes the sign of the left operand: -7 % 3 gives -2 and 7 % -3
                // gives 1.
                var retVar = myVar % otherVar;
                return new VariableValue(new CCLong(this._valueType) { LongValue = retVar });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myVar = this.LongValue;
                var otherVar = ((CCLong)vv.GetInnerVariable()).LongValue;

                // Computed as a double and then truncated: 2 to the 10 gives 1024, while 2 to the
                // -1 gives 0.5, which becomes 0. Results past 2^53 can lose their low digits.
                var retVar = Math.Pow(myVar, otherVar);
                return new VariableValue(new CCLong(this._valueType) { LongValue = (long)retVar });
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Not_Result()
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_And_Result(VariableValue right)
        {
            // Unlike the arithmetic operators, the result is typed with a new "long" definition
            // instead of this value's own. Bitwise: 12 & 10 gives 8.
            CCLong retVal = new CCLong(new ValueTypeDef("long"));

            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted))
            {
                var casted2 = (CCLong)casted.GetInnerVariable();
                var result = casted2.LongValue & this.LongValue;

                retVal.LongValue = result;

                return new VariableValue(retVal);
            }


            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Or_Result(VariableValue right)
        {
            // Bitwise on the converted right side: 12 | 10 gives 14, with a new "long" type
            // definition.
            CCLong retVal = new CCLong(new ValueTypeDef("long"));

            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted))
            {
                var casted2 = (CCLong)casted.GetInnerVariable();
                var result = casted2.LongValue | this.LongValue;

                retVal.LongValue = result;

                return new VariableValue(retVal);
            }


            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            // The comparison is numeric after the right side converts, unlike Equals, which
            // compares text.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted2))
            {
                var casted = (CCLong)casted2.GetInnerVariable();
                if (casted.LongValue == this.LongValue)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
                else
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted2))
            {
                var casted = (CCLong)casted2.GetInnerVariable();
                if (casted.LongValue != this.LongValue)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
                else
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            // The right side sits on the left of the comparison, so this returns this < right:
            // with this at 3 and right at 5, 5 > 3 gives true.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted2))
            {
                var casted = (CCLong)casted2.GetInnerVariable();
                if (casted.LongValue > this.LongValue)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
                else
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            // Returns this > right: with this at 5 and right at 3 the result is true.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted2))
            {
                var casted = (CCLong)casted2.GetInnerVariable();
                if (casted.LongValue < this.LongValue)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
                else
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            // Returns this <= right, so equal values give true.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted2))
            {
                var casted = (CCLong)casted2.GetInnerVariable();
                if (casted.LongValue >= this.LongValue)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
                else
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            // Returns this >= right, so equal values give true.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue casted2))
            {
                var casted = (CCLong)casted2.GetInnerVariable();
                if (casted.LongValue <= this.LongValue)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
                else
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }


        public override void Increment()
        {
            // Changes the value in place and creates no new holder, so every reference to this
            // object sees the change.
            this.LongValue++;
        }

        public override void Decrement()
        {
            this.LongValue--;
        }


        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            //check parent reference
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");

            // Adds into this object and returns me, the holder passed in, not a new value: 7 and 3
            // leave LongValue at 10.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myInt = this.LongValue;
                var otherInt = ((CCLong)vv.GetInnerVariable()).LongValue;

                this.LongValue = myInt + otherInt;
                return me;
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            //check parent reference
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");

            // Subtracts in place: 7 and 3 leave 4, and me is returned.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var myInt = this.LongValue;
                var otherInt = ((CCLong)vv.GetInnerVariable()).LongValue;

                this.LongValue = myInt - otherInt;
                return me;
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            //check parent reference
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");

            // Only the number is copied in from the converted right side; me keeps its identity.
            if (right.SO_TryCastImplicit(_valueType, out VariableValue vv))
            {
                var otherInt = ((CCLong)vv.GetInnerVariable()).LongValue;

                this.LongValue = otherInt;
                return me;
            }

            throw new CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            //check parent reference
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");

            //cast default
            castedValue = null;

            // The same type returns me itself. Every other target gets a new holder, so changing
            // it leaves this value alone.
            if (typeDef.TypeName == "long")
            {
                castedValue = me;
                return true;
            }
            else if (typeDef.TypeName == "double")
            {
                CCDouble retVal = new CCDouble(typeDef);
                retVal.DoubleValue = LongValue;
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "int")
            {
                CCInt retVal = new CCInt(typeDef);
                // The narrowing keeps the low 32 bits, as CastToInt does.
                retVal.IntValue = (int)LongValue;
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "float")
            {
                CCFloat retVal = new CCFloat(typeDef);
                retVal.FloatValue = LongValue;
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                CCString retVal = new CCString(typeDef);
                retVal.StringValue = LongValue.ToString();
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "bool")
            {
                CCBool retVal = new CCBool(typeDef);
                // 0 converts to false and any other value to true.
                retVal.BoolValue = LongValue != 0;
                castedValue = new VariableValue(retVal);
                return true;
            }

            return false;
        }

        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            //check parent reference
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");

            //cast default
            castedValue = null;

            // Accepts the same six targets with the same results as the implicit casts; any other
            // target returns false with castedValue null.
            if (typeDef.TypeName == "long")
            {
                castedValue = me;
                return true;
            }
            else if (typeDef.TypeName == "double")
            {
                CCDouble retVal = new CCDouble(typeDef);
                retVal.DoubleValue = LongValue;
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "int")
            {
                CCInt retVal = new CCInt(typeDef);
                retVal.IntValue = (int)LongValue;
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "float")
            {
                CCFloat retVal = new CCFloat(typeDef);
                retVal.FloatValue = LongValue;
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                CCString retVal = new CCString(typeDef);
                retVal.StringValue = LongValue.ToString();
                castedValue = new VariableValue(retVal);
                return true;
            }
            else if (typeDef.TypeName == "bool")
            {
                CCBool retVal = new CCBool(typeDef);
                retVal.BoolValue = LongValue != 0;
                castedValue = new VariableValue(retVal);
                return true;
            }

            return false;
        }
        #endregion

        #region Casts
        public override string CastToString()
        {
            return LongValue.ToString();
        }
        public override void FromBool(bool value)
        {
            throw new NotImplementedException();
        }

        public override void FromDouble(double value)
        {
            // Truncates toward zero: 3.9 becomes 3 and -3.9 becomes -3.
            this.LongValue = (long)value;
        }

        public override void FromDatetime(DateTime value)
        {
            // Stores the DateTime's tick count in 100-nanosecond units, so ordinary dates give
            // very large numbers.
            this.LongValue = value.Ticks;
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        public override void FromFloat(float value)
        {
            this.LongValue = (long)value;
        }

        public override void FromInt(int value)
        {
            this.LongValue = value;
        }

        public override void FromLong(long value)
        {
            this.LongValue = value;
        }

        public override void FromString(string value)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Members
        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // ToString is the only instance function and returns the decimal text, so -42 gives
            // "-42"; any other name throws.
            if (functionName == "ToString")
            {
                return VariableValue.FromString(LongValue.ToString());
            }
            else
            {
                throw new NotImplementedException();
            }
        }
        #endregion

        #region Statics
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (functionName == "Parse")
            {
                // The first argument's text goes through Read, so the same suffix and culture
                // rules apply: "123l" gives 123.
                var value = parameters[0].Value.CastToString();
                CCLong retVal = new CCLong(new ValueTypeDef("long"));
                retVal.Read(value);

                return new VariableValue(retVal);
            }
            else if (functionName == "Compare")
            {
                var arg1 = parameters[0].Value.CastToLong();
                var arg2 = parameters[1].Value.CastToLong();

                // Both arguments pass through CastToLong first; CompareTo gives a negative, zero
                // or positive int, so Compare(2, 5) is negative.
                var retVal = arg1.CompareTo(arg2);
                return VariableValue.FromInt(retVal);
            }
            else
            {
                throw new NotImplementedException();
            }

        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (name == "Min")
            {
                // Min and Max give -9223372036854775808 and 9223372036854775807.
                return VariableValue.FromLong(long.MinValue);
            }
            else if (name == "Max")
            {
                return VariableValue.FromLong(long.MaxValue);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override object GetInnerValue()
        {
            // Returned as a boxed long.
            return LongValue;
        }

        public override void SetInnerValue(object newValue)
        {
            // The unboxing cast needs a boxed long exactly; a boxed int throws
            // InvalidCastException.
            this.LongValue = (long)newValue;
        }

        #endregion
    }
}
