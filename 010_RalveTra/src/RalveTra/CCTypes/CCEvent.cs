/*
 * Holds the handler list of a script event, a reference type whose handlers are function values of
 * the matching Fct type. An instance starts as the null reference, with address "*0" and no list.
 * The _initialise call checks the requested type name and gives the instance a new GUID address
 * and an empty list. After that, handlers can be added, removed, indexed or fired. Fire calls each
 * stored handler in list order with the same parameters, and identity, equality and casts all go
 * through MemoryAddress and the type name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    class CCEvent : CCRefBase
    {
        /// <summary>
        /// Null until _initialise or SetInnerValue runs; entries are handler values in firing
        /// order, and duplicates are allowed.
        /// </summary>
        private List<VariableValue> _values;

        /// <summary>
        /// Handler type: Fct with the event's dimensions and generic arguments, so an event accepts
        /// only functions built over the same generics.
        /// </summary>
        private readonly ValueTypeDef _delegatetypeDef;

        /// <summary>
        /// Falls back to "Event&lt;?&gt;" when no type definition is set; otherwise gives the full
        /// type name that OnInitialise compares against.
        /// </summary>
        public override string TypeName
        {
            get
            {
                if (_valueType == null)
                {
                    return "Event<?>";
                }
                return _valueType.TypeName;
            }
        }

        /// <summary>
        /// Resets to the null reference, address "*0" and no list, so list operations need
        /// _initialise to run again first.
        /// </summary>
        public override void InitDefault()
        {
            _memoryAddress = "*0";
            _values = null;
        }

        public CCEvent(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _delegatetypeDef = new ValueTypeDef("Fct", valueType.Dimensions, valueType.GetGenericsUsed());
            _memoryAddress = "*0";
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                OnInitialise(parameters, evaluator, ct, threadId);
                return null;
            }

            if (functionName == "_getByIndex")
            {
                var intVar = parameters[0].Value.CastToInt();
                // The index must lie within 0 to Count-1, otherwise List throws
                // ArgumentOutOfRangeException; _setByIndex below only replaces an existing entry
                // and cannot grow the list.
                return _values[intVar];
            }
            if (functionName == "_setByIndex")
            {
                var intVar = parameters[0].Value.CastToInt();
                // The value must cast implicitly to the handler type, and the cast result, not the
                // original operand, is what gets stored.
                if (!parameters[1].Value.SO_TryCastImplicit(_delegatetypeDef, out var correctTypeVar))
                {
                    throw new CCEvaluationException($"Unable to cast from type \"{parameters[1].Value.TypeDef.TypeName}\" to type \"{_delegatetypeDef.TypeName}\"");
                }

                //only copy on value types (e.g. int, double, str, ...)
                if (correctTypeVar.IsRefernce)
                {
                    _values[intVar] = correctTypeVar;
                    //it is ok to just copy the reference
                }
                else
                {
                    // A new wrapper of the same type receives the content, so later changes to the
                    // source value leave the stored entry as it was.
                    var targetVariable = new VariableValue(correctTypeVar.TypeDef);
                    VariableValue.ImportContent(targetVariable, correctTypeVar);
                    _values[intVar] = targetVariable;
                }
                    
                

                return _values[intVar];
            }
            if (functionName == "_get_Length")
            {
                return new VariableValue(new CCInt(new ValueTypeDef("int")){ IntValue = _values.Count});
            }

            // Add goes through implicit casting, whereas += below needs an exact type-name match
            // and stores the operand as given.
            if (functionName == "Add")
            {
                if (!parameters[0].Value.SO_TryCastImplicit(_delegatetypeDef, out var castedVar))
                {
                    throw new CCEvaluationException($"Unable to cast from type \"{parameters[0].Value.TypeDef.TypeName}\" to type \"{_delegatetypeDef.TypeName}\"");
                }

                _values.Add(castedVar);
                return null;
            }
            if (functionName == "Remove")
            {
                if (!parameters[0].Value.SO_TryCastImplicit(_delegatetypeDef, out var castedVar))
                {
                    throw new CCEvaluationException($"Unable to cast from type \"{parameters[0].Value.TypeDef.TypeName}\" to type \"{_delegatetypeDef.TypeName}\"");
                }

                // List.Remove drops only the first entry it counts as equal and does nothing when
                // no entry matches.
                _values.Remove(castedVar);
                return null;
            }

            if (functionName == "Fire")
            {
                // Count is read on every pass, so a handler appended while firing is also called
                // in the same Fire; each entry's inner value is cast to CCFct and gets the same
                // parameters list.
                for (int i = 0; i < _values.Count; i++)
                {
                    ((CCFct)_values[i].GetInnerVariable()).OnCall(parameters, evaluator, ct, threadId);
                }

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

        private void OnInitialise(List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // The first parameter's string form must equal TypeName exactly, otherwise a plain
            // Exception is thrown and no list is created.
            if (parameters[0].Value.CastToString() != TypeName)
            {
                throw new Exception("Type mismatch!");
            }

            // The new GUID gives this instance its own identity, which Equals and the
            // parent-reference checks compare.
            _memoryAddress = Guid.NewGuid().ToString();

            _values = new List<VariableValue>();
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

            // Reference equality by MemoryAddress, so two uninitialised events, both "*0", count
            // as equal, while a value type never does.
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

        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            // Compares type names as text only, with no implicit cast, and throws a plain
            // Exception on a mismatch.
            if (_delegatetypeDef.TypeName != right.TypeDef.TypeName)
            {
                throw new Exception("Fct type mismatch!");
            }

            // Adding the same function twice stores it twice, and Fire then calls it twice.
            _values.Add(right);
            
            return me;
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            if (_delegatetypeDef.TypeName != right.TypeDef.TypeName)
            {
                throw new Exception("Fct type mismatch!");
            }

            _values.Remove(right);

            return me;
        }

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

        /// <summary>
        /// Returns the live list and not a copy, so changes made through it show up in this event.
        /// </summary>
        public override object GetInnerValue()
        {
            return _values;
        }

        public override void SetInnerValue(object newValue)
        {
            // The given list is stored as it is, and a new GUID makes this a separate identity
            // from any earlier one.
            _values = ((List<VariableValue>)newValue);
            _memoryAddress = Guid.NewGuid().ToString();
        }
    }
}
