/*
 * Lets a script hold a reference to another script, named by a string, and work through it. The
 * "_initialise" call takes the name from the second argument, turns forward slashes into
 * backslashes, gives the object a fresh GUID address and asks the execution space to create an
 * instance of that script. After that, each other method call, property read and property write
 * goes to the evaluator under a name made by putting the stored script name directly in front of
 * the member name. The equality operators compare these names, while Equals compares addresses.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    internal class CCScript : CCRefBase
    {
        /// <summary>
        /// The script name after slash conversion, null while the reference is unassigned; it
        /// prefixes every forwarded member name.
        /// </summary>
        private string _value;

        /// <summary>
        /// Always "Script", whatever the type definition says; the equality and cast checks read
        /// the definition's name instead.
        /// </summary>
        public override string TypeName => "Script";

        public override void InitDefault()
        {
            _memoryAddress = "*0";
            _value = null;
        }

        /// <summary>
        /// Starts unassigned with the null address "*0" until _initialise runs.
        /// </summary>
        public CCScript(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator,
            CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                _value = parameters[1].Value.CastToString();
                _value = _value.Replace('/', '\\');
                _memoryAddress = Guid.NewGuid().ToString();
                evaluator.ExecutionSpace.CreateInsance(_value, null, ct, threadId);
                return null;
            }
            else
            {
                var signature = _value + functionName + "()";
                var ret = evaluator.GetSignatureReturn(signature, parameters, ct, threadId);
                return ret;
            }
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new System.NotImplementedException();
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new System.NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {

            string var = _value + name;
            var ret = evaluator.GetPublicVariable(var, ct, threadId);
            return ret;

        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // Writes through the evaluator under the same prefixed name and returns whatever
            // SetVariable returns.
            string var = _value + name;
            return evaluator.SetVariable(var, value, ct, threadId);
        }

        /// <summary>
        /// Identity test on address strings, unlike the operators below, which compare script
        /// names.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null) return false;
            if (other.DataType != EEngineDataType.Reference) return false;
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

        /// <summary>
        /// When the right side has the same type name, it is cast to CCScript, and matching script
        /// names count as equal. So two references initialised from the same name compare true even
        /// though their GUID addresses differ. Otherwise the result is true only when both sides
        /// hold the null address "*0".
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var boolRes = new CCBool(new ValueTypeDef("bool"));
            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCScript)right.GetInnerVariable())._value == _value)
            {
                boolRes.BoolValue = true;
                return new VariableValue(boolRes);
            }

            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                boolRes.BoolValue = true;
                return new VariableValue(boolRes);
            }

            boolRes.BoolValue = false;
            return new VariableValue(boolRes);
        }

        /// <summary>
        /// Inverse of the equality operator, using the same two tests.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var boolRes = new CCBool(new ValueTypeDef("bool"));
            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCScript)right.GetInnerVariable())._value == _value)
            {
                boolRes.BoolValue = false;
                return new VariableValue(boolRes);
            }

            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                boolRes.BoolValue = false;
                return new VariableValue(boolRes);
            }

            boolRes.BoolValue = true;
            return new VariableValue(boolRes);
        }

        /// <summary>
        /// Checks that me wraps this object, then accepts only the value's own type name and
        /// returns me. Any other target raises CCEvaluationException instead of returning false.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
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

            throw new CCEvaluationException($"Unable to cast from type \"{typeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        /// <summary>
        /// Same rules as the implicit cast.
        /// </summary>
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

            throw new CCEvaluationException($"Unable to cast from type \"{typeDef.TypeName}\" to type \"{_valueType.TypeName}\"");
        }

        public override object GetInnerValue()
        {
            return _value;
        }

        /// <summary>
        /// Stores the given object as the script name (anything that is not a string fails the
        /// cast) and assigns a new GUID address. Unlike _initialise, it neither converts slashes
        /// nor creates an instance.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            _value = (string)newValue;
            _memoryAddress = Guid.NewGuid().ToString();
        }
    }
}
