/*
 * Holds a boolean script value and supplies the engine's conversion, comparison, logic and
 * assignment hooks for it. Binary operators first ask the right operand to convert itself to this
 * value's type through SO_TryCastImplicit. They then unwrap the result as a CCBool and build a
 * fresh CCBool in a new VariableValue, so the operands of these operators are left unchanged.
 * Arithmetic operators throw. Numeric casts map true to 1 and false to 0, and the From* setters
 * map any nonzero input to true. SO_Get_ImportContent_Result is the operation that changes this
 * instance, copying the right operand's value in place.
 */
using System;
using System.Threading;

using BrileDex.Exceptions;
using BrileDex.Evaluable;
using System.Collections.Generic;

namespace RalveTra.CCTypes
{
    public class CCBool : CCPrimitive
    {
        /// <summary>
        /// The only state of this value; CastToString, GetInnerValue and the operators all read it,
        /// and InitDefault resets it to false.
        /// </summary>
        public bool BoolValue { get; set; }

        /// <summary>
        /// The valueType passed to the base is read back as _valueType, which serves as the target
        /// type of the implicit casts in the binary operators.
        /// </summary>
        public CCBool(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.@bool;
        }

        public override bool CastToBool()
        {
            return BoolValue;
        }

        public override double CastToDouble()
        {
            // True gives 1.0 and false gives 0.0; CastToFloat, CastToInt and CastToLong use the
            // same mapping in their own types.
            return BoolValue ? 1.0 : 0.0;
        }

        public override DateTime CastToDatetime()
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new CCEvaluationException("Operation not supported by data type DateTime");
        }

        public override float CastToFloat()
        {
            return BoolValue ? 1 : 0;
        }

        public override int CastToInt()
        {
            return BoolValue ? 1 : 0;
        }

        public override long CastToLong()
        {
            return BoolValue ? 1 : 0;
        }

        public override void InitDefault()
        {
            BoolValue = false;
        }

        /// <summary>
        /// Boolean.Parse accepts "true" or "false" in any letter case with surrounding white space
        /// ignored; other text throws FormatException and null throws ArgumentNullException,
        /// leaving BoolValue unchanged.
        /// </summary>
        public override void Read(string value)
        {
            BoolValue = Boolean.Parse(value);
        }

        /// <summary>
        /// Equality by text: a reference-typed value never matches, and otherwise both sides are
        /// compared by their CastToString output with ordinal, case-sensitive string equality, so
        /// true matches any non-reference value whose string form is exactly "True".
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
        /// Arithmetic has no boolean meaning here; this and the five operators below all throw an
        /// evaluation error naming this value's type.
        /// </summary>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new CCEvaluationException(string.Format("Invalid operation for type \"{0}\"", this._valueType));
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new CCEvaluationException(string.Format("Invalid operation for type \"{0}\"", this._valueType));
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new CCEvaluationException(string.Format("Invalid operation for type \"{0}\"", this._valueType));
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new CCEvaluationException(string.Format("Invalid operation for type \"{0}\"", this._valueType));
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new CCEvaluationException(string.Format("Invalid operation for type \"{0}\"", this._valueType));
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new CCEvaluationException(string.Format("Invalid operation for type \"{0}\"", this._valueType));
        }

        /// <summary>
        /// Builds a new CCBool of the same declared type holding the negation, so the original
        /// value is not touched.
        /// </summary>
        public override VariableValue SO_Get_Not_Result()
        {
            var result = new CCBool(ValueType)
            {
                BoolValue = !this.BoolValue
            };

            return new VariableValue(result);
        }

        /// <summary>
        /// Logical AND after converting the right operand to this value's type; if the implicit
        /// cast fails, an evaluation error naming both type names is thrown. Both operands arrive
        /// already evaluated, so no short-circuiting happens here.
        /// </summary>
        public override VariableValue SO_Get_And_Result(VariableValue right)
        {
            VariableValue desRight = null;
            if (right.SO_TryCastImplicit(this._valueType, out desRight))
            {
                // The hard cast relies on a successful implicit cast to this value's type
                // producing a CCBool inner value.
                var realRight = (CCBool)desRight.GetInnerVariable();

                // For example, true AND false gives false, and only true AND true gives true.
                var output = (bool)this.BoolValue && (bool)realRight.BoolValue;
                var result = new CCBool(this._valueType)
                {
                    BoolValue = output
                };

                return new VariableValue(result);
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// Same steps as SO_Get_And_Result with || instead, e.g. false OR true gives true and only
        /// false OR false gives false.
        /// </summary>
        public override VariableValue SO_Get_Or_Result(VariableValue right)
        {
            VariableValue desRight = null;
            if (right.SO_TryCastImplicit(this._valueType, out desRight))
            {
                var realRight = (CCBool)desRight.GetInnerVariable();

                var output = (bool)this.BoolValue || (bool)realRight.BoolValue;
                var result = new CCBool(this._valueType)
                {
                    BoolValue = output
                };

                return new VariableValue(result);
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            // The result type is built from the enum name "bool" rather than this value's declared
            // type, so comparison results carry the plain bool type.
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));

            VariableValue desRight = null;
            if (right.SO_TryCastImplicit(this._valueType, out desRight))
            {
                var realRight = (CCBool)desRight.GetInnerVariable();

                // Both true or both false gives true; true against false gives false.
                if (realRight.BoolValue == this.BoolValue)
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
        /// Mirror of SO_Get_IsEqual_Result: true only when the two values differ, e.g. true against
        /// false gives true.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var result = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));

            VariableValue desRight = null;
            if (right.SO_TryCastImplicit(this._valueType, out desRight))
            {
                var realRight = (CCBool)desRight.GetInnerVariable();

                if (realRight.BoolValue != this.BoolValue)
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
                // The placeholders are ordered {1} then {0} so the message reads the right
                // operand's type first and then this type, like the other error messages.
                throw new CCEvaluationException(string.Format("Cannot implicitly cast from type \"{1}\" to type \"{0}\"", this._valueType.TypeName, right.TypeDef.TypeName));
            }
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

        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Assignment into the existing variable. me must be the VariableValue wrapping this
        /// instance, checked by comparing memory addresses, or an internal validation failure is
        /// thrown. The right operand is then converted implicitly and its value is copied into
        /// BoolValue. me is returned so the caller keeps working with the same variable.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new BrileDex.Exceptions.CCInternalValidationFailureException("Invalid parent reference!");
            }

            VariableValue desRight = null;
            if (right.SO_TryCastImplicit(this._valueType, out desRight))
            {
                var realRight = (CCBool)desRight.GetInnerVariable();
                this.BoolValue = realRight.BoolValue;

                return me;
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + this._valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// Implicit conversions from bool: for "bool" the same wrapper me is returned without a
        /// copy, and for "string" a new CCString holding "True" or "False" is built. Any other type
        /// name returns false with castedValue left null, and the operators above turn that into an
        /// error.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new BrileDex.Exceptions.CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "bool")
            {
                castedValue = me;
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                var newValue = new CCString(typeDef)
                {
                    StringValue = BoolValue.ToString()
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
        /// Explicit casts also reach "int", "double" and "float", each receiving 1 or 0, e.g. true
        /// cast to int is 1; unknown type names return false.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
            {
                throw new BrileDex.Exceptions.CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;
            if (typeDef.TypeName == "bool")
            {
                castedValue = me;
                return true;
            }
            else if (typeDef.TypeName == "int")
            {
                var newValue = new CCInt(typeDef)
                {
                    IntValue = this.BoolValue ? 1 : 0
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "double")
            {
                var newValue = new CCDouble(typeDef)
                {
                    DoubleValue = this.BoolValue ? 1 : 0
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "float")
            {
                var newValue = new CCFloat(typeDef)
                {
                    FloatValue = this.BoolValue ? 1 : 0
                };

                castedValue = new VariableValue(newValue);
                return true;
            }
            else if (typeDef.TypeName == "string")
            {
                var newValue = new CCString(typeDef)
                {
                    StringValue = BoolValue.ToString()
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
            // bool.ToString yields "True" or "False" with a leading capital; Equals and the string
            // casts compare this exact text.
            return BoolValue.ToString();
        }

        public override void FromBool(bool value)
        {
            this.BoolValue = value;
        }

        public override void FromDouble(double value)
        {
            // Any nonzero input sets true, e.g. 0.5 gives true and 0.0 gives false; NaN also
            // compares unequal to zero and so gives true.
            this.BoolValue = value != 0;
        }

        public override void FromDatetime(DateTime value)
        {
            // A DateTime or TimeSpan becomes true unless its tick count is exactly zero.
            this.BoolValue = value.Ticks != 0;
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            this.BoolValue = value.Ticks != 0;
        }

        public override void FromFloat(float value)
        {
            this.BoolValue = value != 0;
        }

        public override void FromInt(int value)
        {
            this.BoolValue = value != 0;
        }

        public override void FromLong(long value)
        {
            this.BoolValue = value != 0;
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

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            // The first argument's string form is lower-cased with the invariant culture and
            // compared to "true", so "TRUE" yields true while "yes" or "1" yield false instead of
            // throwing; with no arguments, parameters[0] throws.
            if (functionName == "Parse")
            {
                return VariableValue.FromBool(parameters[0].Value.CastToString().ToLowerInvariant() == "true");
            }
            throw new NotImplementedException();
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override object GetInnerValue()
        {
            return this.BoolValue;
        }

        public override void SetInnerValue(object newValue)
        {
            // Unboxes to bool, so a null or non-bool object makes this cast throw.
            this.BoolValue = (bool)newValue;
        }
    }
}
