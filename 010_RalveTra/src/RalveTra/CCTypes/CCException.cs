/*
 * Represents a script exception object, a reference type whose only state is a message string. The
 * message can be read through the Message member and read or written through the _get_Message and
 * _set_Message accessor calls. An instance starts as the null reference "*0". _initialise assigns
 * a GUID address and, when it gets exactly two parameters, takes the message from the second.
 * Identity comparisons use the address, and two null references also count as equal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    class CCException : CCRefBase
    {
        /// <summary>
        /// Message text; stays null after construction or InitDefault unless _initialise gets
        /// exactly two parameters or _set_Message runs, and the getters then wrap null.
        /// </summary>
        private string _value;

        public override string TypeName => "Exception";

        public override void InitDefault()
        {
            _value = null;
            _memoryAddress = "*0";
        }
        public CCException(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                // Every call assigns a new GUID, so repeating _initialise gives a new identity;
                // with any parameter count other than two, the message is left as it was.
                _memoryAddress = Guid.NewGuid().ToString();

                if (parameters.Count == 2)
                {
                    _value = parameters[1].Value.CastToString();
                }
                
                return null;
            }


            if (functionName == "_get_Message")
            {
                // Each read builds a new string value, so changing it does not touch _value; only
                // _set_Message does.
                var str = new CCString(new ValueTypeDef("string")) { StringValue = _value };

                return new VariableValue(str);
            }

            if (functionName == "_set_Message")
            {
                _value = parameters[0].Value.CastToString();
                return null;
            }
                
            throw new NotImplementedException();
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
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

        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // Property read for Message; unlike _get_Message it builds the result through
            // VariableValue.FromString.
            if (name == "Message")
            {
                return VariableValue.FromString(_value);
            }

            throw new NotImplementedException();
        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.DataType != EEngineDataType.Reference)
            {
                return false;
            }

            // Same instance means same address; two uninitialised exceptions, both "*0", compare
            // equal, and a value type never does.
            return MemoryAddress == other.MemoryAddress;
        }

        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{_valueType}\"");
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

        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            // The cast to CCException runs only after the type names match, because && stops
            // early. Failing that, two null references, "*0" on both sides, still compare equal,
            // e.g. an uninitialised exception against another unset reference of any type.
            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCException) right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                me.BoolValue = true;
                return new VariableValue(me);
            }
            else if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                me.BoolValue = true;
                return new VariableValue(me);
            }

            me.BoolValue = false;
            return new VariableValue(me);
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var me = new CCBool(new ValueTypeDef("bool"));
            // Exact negation of the IsEqual rules: false for the same instance or for two null
            // references, true otherwise.
            if (ValueType.TypeName == right.TypeDef.TypeName &&
                ((CCException)right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                me.BoolValue = false;
                return new VariableValue(me);
            }
            else if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                me.BoolValue = false;
                return new VariableValue(me);
            }

            me.BoolValue = true;
            return new VariableValue(me);
        }

        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;

            // Casts succeed only to this value's own type name and return the caller's wrapper
            // without a copy; any other target gives false.
            if (typeDef.TypeName == ValueType.TypeName)
            {
                castedValue = me;
                return true;
            }

            return false;
        }

        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;

            if (typeDef.TypeName == ValueType.TypeName)
            {
                castedValue = me;
                return true;
            }

            return false;
        }

        public override object GetInnerValue()
        {
            return _value;
        }

        public override void SetInnerValue(object newValue)
        {
            // Replaces the message but keeps the current address, unlike CCEvent, which assigns a
            // new one; a non-string object throws InvalidCastException.
            _value = (string)newValue;
        }
    }
}
