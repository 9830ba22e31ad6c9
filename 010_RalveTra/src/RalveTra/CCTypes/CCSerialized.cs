/*
 * Implements a script value type that holds another value in serialized form as a single string: a
 * type name, a colon, then the value's text, with "void:" as the default. Scripts build it with
 * the static Parse or FromValue calls or by setting the Data member. They read it back through
 * Data, which rebuilds a value of the stored type from the text, or through DataTypeName,
 * DataAsString and SerializedData. Almost every arithmetic, comparison and conversion operation
 * throws. Every member that splits the string cuts at the first colon, so the type name part
 * cannot contain a colon while the value part may.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    class CCSerialized : CCPrimitive
    {
        /// <summary>
        /// Joins type name, separator and value text in that order, e.g. "int", ":", "42" gives
        /// "int:42".
        /// </summary>
        private static readonly string STRING_VALUE_TEMPLATE = "{0}{1}{2}";
        private static readonly string STRING_VALUE_SEPARATOR = ":";
        /// <summary>
        /// The serialized form of an empty value: a type name of "void" and empty value text.
        /// </summary>
        private static readonly string SERIALIZATION_OF_VOID = "void:";

        /// <summary>
        /// The whole state of the instance, always in type-colon-value form unless Read, Parse or
        /// SetInnerValue stored a string without a colon.
        /// </summary>
        private string _stringValue { get; set; } = SERIALIZATION_OF_VOID;

        public CCSerialized(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Serialized;
        }

        public override bool CastToBool()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override double CastToDouble()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override DateTime CastToDatetime()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new CCEvaluationException("Operation not supported by data type TimeSpan");

        }

        public override float CastToFloat()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override int CastToInt()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override long CastToLong()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        /// <summary>
        /// Resets to the void form so that a freshly defaulted value compares equal to null in
        /// Equals.
        /// </summary>
        public override void InitDefault()
        {
            _stringValue = SERIALIZATION_OF_VOID;
        }

        /// <summary>
        /// Stores the string exactly as given, without checking for the separator; malformed text
        /// only fails later in the members that split on the colon.
        /// </summary>
        public override void Read(string value)
        {
            _stringValue = value;
        }

        /// <summary>
        /// A null other counts as equal only when this instance holds the void form. Otherwise
        /// equality needs the other side to report the Serialized data type and hold the identical
        /// string, so "int:42" and "long:42" differ.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null && _stringValue != SERIALIZATION_OF_VOID)
            {
                return false;
            }

            if (other == null && _stringValue == SERIALIZATION_OF_VOID)
            {
                return true;
            }

            if (other?.DataType != EEngineDataType.Serialized)
            {
                return false;
            }

            // The cast depends on the DataType check above, which rules out any other inner type.
            return _stringValue == ((CCSerialized)other)._stringValue;
        }

        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_Not_Result()
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_And_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_Or_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override void Increment()
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override void Decrement()
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new CCEvaluationException("Operation not supported!");

        }

        /// <summary>
        /// Assignment into a Serialized variable. The target wrapper me must wrap this very
        /// instance, matched by MemoryAddress. The right side is converted through its own implicit
        /// cast to this value type, and only its string is copied, so the result stays a separate
        /// instance that shares no state with the source.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            var succ = right.SO_TryCastImplicit(_valueType, out var castedValue);

            if (succ)
            {
                // The implicit cast produced a Serialized inner value, so its string can be read
                // directly.
                var newValueString = ((CCSerialized)castedValue.GetInnerVariable())._stringValue;
                _stringValue = newValueString;
                return me;
            }
            else
            {
                throw new CCEvaluationException("Cannot implicitly cast from type \"" + right.TypeDef.TypeName + "\" to type \"" + _valueType.TypeName + "\"");
            }
        }

        /// <summary>
        /// Returns me unchanged only when the target type name is exactly "Serialized"; for any
        /// other target it throws instead of returning false.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (typeDef.TypeName == "Serialized")
            {
                castedValue = me;
                return true;
            }

            throw new CCEvaluationException("Operation not supported!");
        }

        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override string CastToString()
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromBool(bool value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromDouble(double value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromDatetime(DateTime value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        public override void FromFloat(float value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromInt(int value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromLong(long value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        public override void FromString(string value)
        {
            throw new CCEvaluationException("Operation not supported!");
        }

        /// <summary>
        /// Writes one member of the serialized string. Data replaces both parts from a script
        /// value, taking its type name and CastToString text. DataTypeName replaces the text before
        /// the first colon and keeps the rest. DataAsString replaces the text after the first colon
        /// and keeps the type. Any other name throws NotImplementedException.
        /// </summary>
        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == "Data")
            {
                //Internal name of the value type
                var newDataType = value.TypeDef.TypeName;

                //Primitive value of the internal object
                var newDataValue = value.CastToString();

                // For an int variable holding 42 this stores "int:42"; the value text comes from
                // the source type's own CastToString, so any type that cannot convert to string
                // throws here.
                _stringValue = string.Format(STRING_VALUE_TEMPLATE, newDataType,
                    STRING_VALUE_SEPARATOR, newDataValue);
                return null;
            }

            if (name == "DataTypeName")
            {
                // The first colon marks the boundary, so in "string:a:b" the value part "a:b"
                // survives a type rename intact.
                var delimiterIndex = _stringValue.IndexOf(STRING_VALUE_SEPARATOR);

                if (delimiterIndex < 0)
                {
                    throw new InvalidExpressionException("No stings separator inside!");
                }

                var newDataType = value.CastToString();
                var oldDataValue = _stringValue.Substring(delimiterIndex + 1);

                _stringValue = string.Format(STRING_VALUE_TEMPLATE, newDataType,
                    STRING_VALUE_SEPARATOR, oldDataValue);
                return null;
            }

            if (name == "DataAsString")
            {
                var delimiterIndex = _stringValue.IndexOf(STRING_VALUE_SEPARATOR);

                if (delimiterIndex < 0)
                {
                    throw new InvalidExpressionException("No stings separator inside!");
                }

                var oldDataType = _stringValue.Substring(0, delimiterIndex);
                var newDataValue = value.CastToString();

                _stringValue = string.Format(STRING_VALUE_TEMPLATE, oldDataType,
                    STRING_VALUE_SEPARATOR, newDataValue);
                return null;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads one member. Data splits at the first colon and builds a new value of the stored
        /// type from the value text, e.g. "int:42" gives an int whose Read receives "42".
        /// DataTypeName and DataAsString return the two halves as strings, and SerializedData
        /// returns the whole string. Any other name throws NotImplementedException.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == "Data")
            {
                var delimiterIndex = _stringValue.IndexOf(STRING_VALUE_SEPARATOR);

                if (delimiterIndex < 0)
                {
                    throw new InvalidExpressionException("No stings separator inside!");
                }

                var innerDataTypeString = _stringValue.Substring(0, delimiterIndex);
                var innerDataValueString = _stringValue.Substring(delimiterIndex + 1);

                // The type name text is turned straight into a type definition, so the stored type
                // name must be one the engine knows and its Read must accept the stored text.
                var result = new VariableValue(new ValueTypeDef(innerDataTypeString));
                result.Read(innerDataValueString);
                return result;
            }

            if (name == "DataTypeName")
            {
                var delimiterIndex = _stringValue.IndexOf(STRING_VALUE_SEPARATOR);

                if (delimiterIndex<0)
                {
                    throw new InvalidExpressionException("No stings separator inside!");
                }

                return VariableValue.FromString(_stringValue.Substring(0, delimiterIndex));
            }

            if (name == "DataAsString")
            {
                var delimiterIndex = _stringValue.IndexOf(STRING_VALUE_SEPARATOR);

                if (delimiterIndex < 0)
                {
                    throw new InvalidExpressionException("No stings separator inside!");
                }

                return VariableValue.FromString(_stringValue.Substring(delimiterIndex + 1));
            }

            if (name == "SerializedData")
            {
                return VariableValue.FromString(_stringValue);
            }

            throw new NotImplementedException();
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static calls on the type. Parse wraps the first argument's string as-is without checking
        /// for a separator. FromValue serializes the first argument the same way as setting Data.
        /// Both read only parameters[0], so a call with no arguments fails on the index.
        /// </summary>
        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (functionName == "Parse")
            {
                var serializedString = parameters[0].Value.CastToString();
                var result_ = new VariableValue(new ValueTypeDef("Serialized"));
                result_.Read(serializedString);
                return result_;
            }

            if (functionName == "FromValue")
            {
                var source = parameters[0].Value;
                var innerType = source.TypeDef.TypeName;
                var innerValue = source.CastToString();

                var serializedString = string.Format(STRING_VALUE_TEMPLATE, innerType, STRING_VALUE_SEPARATOR, innerValue);
                var result_ = new VariableValue(new ValueTypeDef("Serialized"));
                result_.Read(serializedString);
                return result_;
            }


            throw new NotImplementedException();
        }

        /// <summary>
        /// The static Void member returns a new Serialized value holding "void:", which equals null
        /// under Equals.
        /// </summary>
        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            if (name == "Void")
            {
                var result_ = new VariableValue(new ValueTypeDef("Serialized"));
                result_.Read(SERIALIZATION_OF_VOID);
                return result_;
            }

            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Exposes and replaces the raw serialized string; SetInnerValue accepts only a string and
        /// fails the cast for any other object.
        /// </summary>
        public override object GetInnerValue()
        {
            return _stringValue;
        }

        public override void SetInnerValue(object newValue)
        {
            _stringValue = (string)newValue;
        }
    }
}
