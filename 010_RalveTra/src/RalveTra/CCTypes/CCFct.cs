/*
 * Provides the script value that stands for a handle to a function: the handle stores a signature
 * text and an identity string, and a "Call" on it runs the bound function through the evaluator.
 * Process routes "_initialise" to OnInitialise, which binds the handle. It routes "Call" to
 * OnCall, which checks and converts each argument against the generic types of the handle, invokes
 * the function, and converts the result to the declared return type. Until "_initialise" or
 * SetInnerValue runs, the handle carries the marker address "*0", and the equality operators treat
 * two such handles as equal. Arithmetic operators all raise an evaluation error.
 */
using System;
using System.Collections.Generic;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using Newtonsoft.Json;

namespace RalveTra.CCTypes
{
    /// <summary>
    ///     This data class represents a reference (handle) to a function. Calling it forwards the parameters to the
    /// function it is bound to and casts the return value to the declared return type.
    /// </summary>
    class CCFct : CCRefBase
    {
        #region [ - - - Interfaces - - - ]

        /// <summary>
        /// Signature text of the bound function, built in OnInitialise from the second and third
        /// parameters; OnCall appends "()" to it to form the name passed to the evaluator. It is
        /// null while the handle is unbound.
        /// </summary>
        private string _value;
        /// <summary>
        /// Falls back to the literal "Fct&lt;?&gt;" when no value type was supplied, so type
        /// comparisons in OnInitialise and Equals still have a string to compare.
        /// </summary>
        public override string TypeName => _valueType == null ? "Fct<?>" : _valueType.TypeName;

        /// <summary>
        /// Resets the handle to the unbound state: no signature and the "*0" marker address that
        /// the equality operators recognise.
        /// </summary>
        public override void InitDefault()
        {
            _value = null;
            _memoryAddress = "*0";
        }

        public CCFct(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        /// <summary>
        /// Only "_initialise" and "Call" are handled; any other member name ends in
        /// NotImplementedException. "_initialise" returns null because it only changes this
        /// handle's state.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters,
            Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                OnInitialise(parameters, evaluator,ct,threadId);
                return null;
            }
            else if (functionName == "Call")
            {
                return OnCall(parameters, evaluator,ct,threadId);
            }
            else
                throw new NotImplementedException();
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

        #endregion

        #region [ - - - Operations - - - ]
        /// <summary>
        /// Generic type arguments of the handle are read as return type first, then one type per
        /// parameter, so a handle whose generics are [int, string, float] returns int and takes two
        /// arguments converted to string and float.
        /// </summary>
        public VariableValue OnCall(List<FunctionCallParameter> parameters, Evaluator evaluator,System.Threading.CancellationToken ct, string threadId)
        {
            var usedGenerics = this._valueType.GetGenericsUsed();
            ValueTypeDef retType = usedGenerics[0];

            VariableValue cur;

            List<FunctionCallParameter> @params = new List<FunctionCallParameter>();
            // With the example above, usedGenerics.Count is 3, so exactly 2 arguments are
            // required; any other count fails before any argument is converted.
            if (usedGenerics.Count - 1 != parameters.Count)
            {
                throw new CCInternalValidationFailureException(
                    $"{usedGenerics.Count - 1} parameters expected but {parameters.Count} received!");
            }
            for (int i = 0; i < parameters.Count; i++)
            {
                // Argument i is matched to generic i + 1 because index 0 holds the return type.
                if (!parameters[i].Value.SO_TryCastImplicit(usedGenerics[i + 1], out cur))
                {
                    throw new CCEvaluationException(
                            $"Cannot implicitly cast from type \"{usedGenerics[i + 1].TypeName}\" to type \"{parameters[i].TypeName}\"");
                }
                // A new parameter object is built so the caller's list is left untouched; it keeps
                // the original attributes and name but carries the converted value, and Analyse
                // runs on it before it is added.
                var iParam = new FunctionCallParameter()
                {
                    Attributes = parameters[i].Attributes,
                    Name = parameters[i].Name,
                    Value = cur
                };
                iParam.Analyse();
                @params.Add(iParam);
            }
            // The bound function is looked up by its signature text followed by "()", and it
            // receives the converted arguments in their original order.
            var resp = evaluator.GetSignatureReturn($"{this._value}()", @params,ct,threadId);
            // The raw result is converted to the declared return type, so callers always get a
            // value of the type named first in the generics, or an evaluation error.
            if (!resp.SO_TryCastImplicit(retType, out cur))
            {
                throw new CCEvaluationException(
                        $"Cannot implicitly cast return value from type \"{resp.TypeDef.TypeName}\" to type \"{retType.TypeName}\"");
            }
            return cur;
        }

        /// <summary>
        /// Expects at least three parameters: a type name that must resolve to this handle's own
        /// TypeName, then two strings that are concatenated into the function signature.
        /// </summary>
        private void OnInitialise(List<FunctionCallParameter> parameters, Evaluator evaluator,System.Threading.CancellationToken ct, string threadId)
        {
            if (ValueTypeDef.ParseTypeName(parameters[0].Value.CastToString(), evaluator,ct,threadId).TypeName != this.TypeName)
            {
                throw new Exception("Type mismatch!");
            }
            string p1 = parameters[1].Value.CastToString();
            string p2 = parameters[2].Value.CastToString();
            // A fresh GUID gives this binding its own identity, so Equals and the == operator tell
            // it apart from any other binding, even one made for the same function.
            this._memoryAddress = Guid.NewGuid().ToString();
            this._value = p1 + p2;
        }

        /// <summary>
        /// Checks if these objects are references to the same function
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
                return false;
            // Non-reference values never equal a function handle, and handles of different
            // function types never match even if their addresses agree.
            if (other.DataType != EEngineDataType.Reference)
                return false;
            if (other.TypeName != this.TypeName)
                return false;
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
        /// Returns a bool value that is true when both sides are the same binding, or when both are
        /// still unbound.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });
            // The && stops before the cast to CCFct when the type names differ, so the cast only
            // runs on a right side of the same type name.
            if ((this.ValueType.TypeName == right.TypeDef.TypeName)
                && ((CCFct)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            // Two handles both carrying "*0" compare equal regardless of their declared types, so
            // an unbound handle behaves like a shared empty value.
            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                res.BoolValue = true;
                return new VariableValue(res);
            }
            res.BoolValue = false;
            return new VariableValue(res);
        }
        /// <summary>
        /// Exact negation of SO_Get_IsEqual_Result, built from the same two checks in the same
        /// order.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var res = new CCBool(new ValueTypeDef("bool") { });

            if ((this.ValueType.TypeName == right.TypeDef.TypeName)
                && ((CCFct)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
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
        /// Only a cast to exactly the same type name succeeds, and it returns the same
        /// VariableValue rather than a new one; any other target returns false.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            // The caller must pass the VariableValue that wraps this object; matching memory
            // addresses is the check for that.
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

        /// <summary>
        /// Explicit casts follow the same rule as implicit ones: identical type name or false.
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
            return false;
        }

        #endregion

        #region [ - - - Convertion functions - - - ]

        public override object GetInnerValue()
        {
            return _value;
        }

        /// <summary>
        /// Assigning a signature also assigns a new GUID, so a handle rebound this way never
        /// compares equal to its earlier binding.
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
