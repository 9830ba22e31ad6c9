/*
 * CCInt is the script engine's 32-bit integer value. It wraps an int and turns each script
 * operator, cast, member call and static member into plain C# integer work. Binary operators first
 * ask the right operand to cast itself implicitly to this value's type, then read the int out of
 * the cast result. Arithmetic and comparison operators return new VariableValue wrappers and leave
 * both operands unchanged. Compound assignments, increment, decrement and content import change
 * IntValue in place and return the caller's own wrapper. The cast methods check that the wrapper
 * they are given really holds this instance before they do anything.
 */
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RalveTra.CCTypes
{
    public class CCInt : CCPrimitive
    {
        /// <summary>
        /// The raw integer behind the script value, read and written directly by every operator,
        /// cast and conversion below.
        /// </summary>
        public int IntValue { get; set; }

        /// <summary>
        /// The given type definition is what the operators use as the target of their implicit
        /// casts, and it is also given to the results of arithmetic and in-place updates.
        /// </summary>
        public CCInt(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.@int;
        }

        /// <summary>
        /// Any nonzero value counts as true, so -1 and 7 are both true and only 0 is false, which
        /// matches the bool branch of the casts further down.
        /// </summary>
        public override bool CastToBool()
        {
            return IntValue != 0;
        }

        public override double CastToDouble()
        {
            return (double)IntValue;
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
        /// Float keeps only 24 bits of mantissa, so large magnitudes can round: 16,777,217 comes
        /// back as 16,777,216.
        /// </summary>
        public override float CastToFloat()
        {
            return (float)IntValue;
        }

        public override int CastToInt()
        {
            return (int)IntValue;
        }

        /// <summary>
        /// Widening to long is exact for every int.
        /// </summary>
        public override long CastToLong()
        {
            return IntValue;
        }

        public override void InitDefault()
        {
            IntValue = 0;
        }

        /// <summary>
        /// A trailing "n" or "N" is treated as a numeric suffix and stripped before parsing, so
        /// "42n" sets IntValue to 42. The rest goes to int.Parse with the current culture. Text
        /// that is empty, that is a lone "n", or that is not a valid int throws FormatException,
        /// and an out-of-range number throws OverflowException. A null value fails at EndsWith.
        /// </summary>
        public override void Read(string value)
        {
            string valueToParse = value;
            if (value.EndsWith("n", StringComparison.CurrentCultureIgnoreCase))
            {
                valueToParse = value.Substring(0, value.Length - 1);
            }
            IntValue = int.Parse(valueToParse);
        }

        /// <summary>
        /// Equality works on the text form, not the type. Any non-reference value whose
        /// CastToString gives "5" is equal to an int holding 5, and that includes a string "5".
        /// References are never equal to an int.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
            {
                return false;
            }

            if(other.DataType == EEngineDataType.Reference)
            {
                return false;
            }

            return CastToString() == other.CastToString();
        }

        /// <summary>
        /// The right side is cast implicitly to this value's type, and the inner variable of the
        /// result is expected to be a CCInt. If that cast is refused, a CCEvaluationException names
        /// both type names. Sums use C#'s default int arithmetic, so they wrap on overflow unless
        /// the build turns on checked arithmetic.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt + rightInt;
                return new VariableValue(new CCInt(_valueType) { IntValue = result });
            }

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Same cast-then-compute path as addition, so 7 minus 10 gives a new int holding -3.
        /// </summary>
        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt - rightInt;
                return new VariableValue(new CCInt(_valueType) { IntValue = result });
            }

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Integer division truncates toward zero: 7 / 2 is 3 and -7 / 2 is -3. A zero right
        /// operand throws .NET's DivideByZeroException here, not a CCEvaluationException.
        /// </summary>
        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt / rightInt;
                return new VariableValue(new CCInt(_valueType) { IntValue = result });
            }

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Under default unchecked arithmetic the product wraps, so 65536 * 65536 yields 0.
        /// </summary>
        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt * rightInt;
                return new VariableValue(new CCInt(_valueType) { IntValue = result });
            }

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// The remainder takes the sign of the left operand, so -7 % 3 is -1 and 7 % -3 is 1. A
        /// zero divisor throws DivideByZeroException.
        /// </summary>
        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt % rightInt;
                return new VariableValue(new CCInt(_valueType) { IntValue = result });
            }

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// The power is computed in double precision and then truncated back to int. 2 to the 10th
        /// gives 1024, while 2 to the -1 gives 0.5, which is stored as 0.
        /// </summary>
        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = (int)Math.Pow(leftInt, rightInt);
                return new VariableValue(new CCInt(_valueType) { IntValue = result });
            }

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_Not_Result()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The bitwise AND result is built with a fresh "int" type definition instead of this
        /// value's own type. For example, 6 &amp; 3 gives 2.
        /// </summary>
        public override VariableValue SO_Get_And_Result(VariableValue right)
        {
            var result = new CCInt(new ValueTypeDef("int"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                var rightInt = (CCInt)rightCasted.GetInnerVariable();

                var calculated = rightInt.IntValue & this.IntValue;
                result.IntValue = calculated;

                return new VariableValue(result);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// This is a bitwise OR, not a logical one, so 6 | 3 gives 7 and is not reduced to true or
        /// false.
        /// </summary>
        public override VariableValue SO_Get_Or_Result(VariableValue right)
        {
            var result = new CCInt(new ValueTypeDef("int"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                var rightInt = (CCInt)rightCasted.GetInnerVariable();

                var calculated = rightInt.IntValue | this.IntValue;
                result.IntValue = calculated;

                return new VariableValue(result);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// The right side is cast to int first, so the comparison is between two ints, and the
        /// answer is wrapped in a new bool value.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                if (leftInt == rightInt)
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

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                if (leftInt != rightInt)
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

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// This method answers "left is smaller than right", written as right &gt; left. With left
        /// 3 and right 5 it returns true, and with equal values it returns false.
        /// </summary>
        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                if (rightInt > leftInt)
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

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// This method answers "left is greater than right", written as right &lt; left. With left
        /// 5 and right 3 it returns true.
        /// </summary>
        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                if (rightInt < leftInt)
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

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// This is left &lt;= right written from the right operand's side, so equal values give
        /// true.
        /// </summary>
        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                if (rightInt >= leftInt)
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

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// This is left &gt;= right, so 4 against 4 gives true and 3 against 4 gives false.
        /// </summary>
        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef("bool"));
            if (right.SO_TryCastImplicit(_valueType, out var rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                if (rightInt <= leftInt)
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

            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Increment and decrement change this instance in place and return nothing. Every wrapper
        /// that holds this instance sees the new value.
        /// </summary>
        public override void Increment()
        {
            IntValue++;
        }

        public override void Decrement()
        {
            IntValue--;
        }

        /// <summary>
        /// The address check makes sure that me wraps this very instance. Without it, IntValue
        /// would be updated here while a different wrapper got returned. Once the cast succeeds,
        /// the sum is written into IntValue and me is returned, so the compound assignment gives
        /// back the updated variable itself. With 10 += 5, IntValue becomes 15 and the same wrapper
        /// comes back.
        /// </summary>
        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            if(me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt + rightInt;
                IntValue = result;
                return me;
            }
            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// This follows the same rules as += but subtracts, and it changes this instance in place.
        /// </summary>
        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int leftInt = (int)IntValue;
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                int result = leftInt - rightInt;
                IntValue = result;
                return me;
            }
            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// The right operand's value is copied into this instance, after it has been cast
        /// implicitly to this value's type, and the existing wrapper is returned. So a variable
        /// holding 3 that imports 9 now holds 9, and its identity stays the same.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (right.SO_TryCastImplicit(_valueType, out VariableValue rightCasted))
            {
                int rightInt = ((CCInt)rightCasted.GetInnerVariable()).IntValue;
                IntValue = rightInt;
                return me;
            }
            throw new BrileDex.Exceptions.CCEvaluationException($"Cannot implicitly cast from type \"{right.TypeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// The target is chosen by type name alone. Casting to "int" hands back me itself, not a
        /// copy, so later in-place changes through the cast result also change the original.
        /// "double", "float", "string" and "bool" each build a new wrapper from the current value,
        /// using the requested type definition, for example 0 to false and 12 to "12". Any other
        /// name returns false and leaves castedValue null.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "int")
            {
                castedValue = me;
                return true;
            }

            if (typeDef.TypeName == "double")
            {
                var result = new CCDouble(typeDef) { DoubleValue = this.IntValue };
                castedValue = new VariableValue(result);
                return true;
            }

            if (typeDef.TypeName == "float")
            {
                var result = new CCFloat(typeDef) { FloatValue = this.IntValue };
                castedValue = new VariableValue(result);
                return true;
            }

            if (typeDef.TypeName == "string")
            {
                var result = new CCString(typeDef) { StringValue = this.IntValue.ToString() };
                castedValue = new VariableValue(result);
                return true;
            }

            if (typeDef.TypeName == "bool")
            {
                var result = new CCBool(typeDef) { BoolValue = this.IntValue != 0 };
                castedValue = new VariableValue(result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Explicit casts accept exactly the same targets, with the same conversions, as the
        /// implicit ones above. Any other type name fails in the same way.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "int")
            {
                castedValue = me;
                return true;
            }

            if (typeDef.TypeName == "double")
            {
                var result = new CCDouble(typeDef) { DoubleValue = this.IntValue };
                castedValue = new VariableValue(result);
                return true;
            }

            if (typeDef.TypeName == "float")
            {
                var result = new CCFloat(typeDef) { FloatValue = this.IntValue };
                castedValue = new VariableValue(result);
                return true;
            }

            if (typeDef.TypeName == "string")
            {
                var result = new CCString(typeDef) { StringValue = this.IntValue.ToString() };
                castedValue = new VariableValue(result);
                return true;
            }

            if (typeDef.TypeName == "bool")
            {
                var result = new CCBool(typeDef) { BoolValue = this.IntValue != 0 };
                castedValue = new VariableValue(result);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This text form is what Equals compares, so how it formats values decides equality across
        /// types.
        /// </summary>
        public override string CastToString()
        {
            return this.IntValue.ToString();
        }

        public override void FromBool(bool value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The fraction is truncated toward zero, so 3.9 becomes 3 and -3.9 becomes -3.
        /// </summary>
        public override void FromDouble(double value)
        {
            this.IntValue = (int)value;
        }

        public override void FromDatetime(DateTime value)
        {
            this.IntValue = (int)value.Ticks;
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This truncates toward zero, the same way as FromDouble.
        /// </summary>
        public override void FromFloat(float value)
        {
            this.IntValue = (int)value;
        }

        public override void FromInt(int value)
        {
            this.IntValue = value;
        }

        /// <summary>
        /// Under default unchecked conversion only the low 32 bits of the long are kept.
        /// </summary>
        public override void FromLong(long value)
        {
            this.IntValue = (int)value;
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
        /// ToString is the only instance method handled, and it returns a new string value with the
        /// decimal digits. Any other name throws.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "ToString")
            {
                return VariableValue.FromString(this.IntValue.ToString());
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Parse takes the first argument's text and runs it through Read, so it accepts the
        /// optional "n" suffix and throws the same parse exceptions. Compare returns int.CompareTo
        /// of the two arguments: negative, zero or positive, so Compare(3, 5) is negative. Both
        /// calls index the parameter list directly, so a list that is too short throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (functionName == "Parse")
            {
                var arg1 = parameters[0].Value.CastToString();
                var result = new CCInt(new ValueTypeDef("int"));
                result.Read(arg1);
                return new VariableValue(result);
            }
            else if (functionName == "Compare")
            {
                var a1 = parameters[0].Value.CastToInt();
                var a2 = parameters[1].Value.CastToInt();
                return VariableValue.FromInt(a1.CompareTo(a2));
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Min and Max expose the limits of the int range, -2147483648 and 2147483647. Every other
        /// name throws.
        /// </summary>
        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (name == "Min")
            {
                return VariableValue.FromInt(int.MinValue);
            }
            if (name == "Max")
            {
                return VariableValue.FromInt(int.MaxValue);
            }
            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override object GetInnerValue()
        {
            return this.IntValue;
        }

        /// <summary>
        /// Unboxing with (int) needs a boxed int exactly. A boxed long or double throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            this.IntValue = (int)newValue;
        }
    }
}
