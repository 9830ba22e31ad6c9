/*
 * Provides the script value that stands for a handle to a created instance: member reads, writes
 * and function calls on the handle are forwarded to the evaluator under paths prefixed by the
 * instance signature. "_initialise" builds that signature, gives the handle a fresh identity and
 * asks the execution space to create the instance. Every later call uses the signature as a
 * prefix, so nothing but "_initialise" works on an unbound handle. Equality compares identities,
 * and two unbound handles, both marked "*0", compare equal; arithmetic operators raise evaluation
 * errors.
 */
using System;
using System.Collections.Generic;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using Newtonsoft.Json;

namespace RalveTra.CCTypes
{
    /// <summary>
    ///     This data class represents an instance handle. Member access and function calls are forwarded to the
    /// instance it refers to.
    /// </summary>
    class CCInstance : CCRefBase
    {
        /// <summary>
        /// Instance signature, null until "_initialise" or SetInnerValue runs; all forwarded paths
        /// start with it.
        /// </summary>
        private string _value;
        public override string TypeName => "Instance";

        /// <summary>
        /// Exposes the signature so callers can read which instance the handle points to.
        /// </summary>
        public string InstanceSignature => _value;

        #region [ - - - Interfaces - - - ]
        /// <summary>
        /// Returns the handle to the unbound "*0" state with no signature.
        /// </summary>
        public override void InitDefault()
        {
            this._memoryAddress = "*0";
            this._value = null;
        }

        public CCInstance(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        /// <summary>
        /// "_initialise" creates the instance; every other function name is treated as a method of
        /// that instance.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters,
            Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                // The signature is the second parameter's text, then the literal "~:i", then a
                // GUID in N format (32 hex digits, no dashes), then ":". The GUID keeps two
                // instances made from the same source apart.
                _value = parameters[1].Value.CastToString() + "~:i" + Guid.NewGuid().ToString("N")+":";
                // Forward slashes become backslashes, so "a/b" and "a\b" lead to the same
                // signature text.
                _value = _value.Replace('/', '\\');
                this._memoryAddress = Guid.NewGuid().ToString();
                // The third parameter is passed with the signature to the execution space, which
                // creates the instance under that name.
                evaluator.ExecutionSpace.CreateInsance(_value, parameters[2].Value,ct,threadId);
                return null;
            }
            else
            {
                // Method names become paths under the signature, so "Run" on signature S is looked
                // up as S + "Run()"; the parameters are passed through without conversion.
                string fctName = _value + functionName + "()";
                return evaluator.GetSignatureReturn(fctName, parameters,ct,threadId);
            }
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters,
            Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Member reads resolve the public variable at signature plus member name.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            string path = _value + name;
            return evaluator.GetPublicVariable(path,ct,threadId);
        }

        /// <summary>
        /// Member writes store the value at the same signature-plus-name path that Get reads from.
        /// </summary>
        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            string path = _value + name;
            return evaluator.SetVariable(path, value,ct,threadId);
        }

        /// <summary>
        /// Checks if these objects are references to the same instance
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
                return false;
            if (other.DataType != EEngineDataType.Reference)
                return false;
            // Identity alone decides equality here, because TypeName is fixed to "Instance" for
            // every handle of this class.
            return ((this.MemoryAddress) == other.MemoryAddress);
        }

        #region [ - - - Simple operations - - - ]

        // ReSharper disable once RedundantOverriddenMember
        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        // ReSharper disable once RedundantOverriddenMember
        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }
        // ReSharper disable once RedundantOverriddenMember
        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }
        // ReSharper disable once RedundantOverriddenMember
        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }
        // ReSharper disable once RedundantOverriddenMember
        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        // ReSharper disable once RedundantOverriddenMember
        /// <summary>
        /// Not supported!
        /// </summary>
        /// <param name="right"></param>
        /// <returns></returns>
        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }
        /// <summary>
        /// Same rule as for function handles: equal when both share a type name and identity, or
        /// when both are still unbound.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool" ));
            // The && means the cast to CCInstance only runs once the type names already match.
            if ((this.ValueType.TypeName == right.TypeDef.TypeName)
                && ((CCInstance)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            // Two unbound handles count as equal whatever their declared types.
            if(_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool" ));

            if ((this.ValueType.TypeName == right.TypeDef.TypeName)
                && ((CCInstance)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
            {
                res.BoolValue = false;
                return new VariableValue(res);
            }
            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                res.BoolValue = false;
                return new VariableValue(res);
            }
            res.BoolValue = true;
            return new VariableValue(res);
        }
        
        /// <summary>
        /// Unlike most Try methods, a mismatched target type raises an evaluation error here
        /// instead of returning false; a matching one returns the same wrapper.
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
            // The message names the requested type first and this handle's own type second.
            throw new CCEvaluationException("Unable to cast from type \"" + typeDef.TypeName + "\" to type \"" +
                                            _valueType.TypeName + "\"");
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
            throw new CCEvaluationException("Unable to cast from type \"" + typeDef.TypeName + "\" to type \"" +
                                            _valueType.TypeName + "\"");
        }

        #endregion

        #region [ - - - Convertion functions - - - ]

        public override object GetInnerValue()
        {
            return _value;
        }

        /// <summary>
        /// Setting a signature directly also assigns a new GUID, so the handle gets a new identity
        /// even when the signature is unchanged.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            this._value = (string)newValue;
            this._memoryAddress = Guid.NewGuid().ToString();
        }
        #endregion
        #endregion

    }
}
