/*
 * Implements the script-level generic list as a reference type whose identity is a memory address
 * string, not its contents. A new object has the address "*0" and a null element list until the
 * "_initialise" call through Process gives it a GUID address and an empty list, so every other
 * list operation expects that call first. Process picks the operation by function name; values
 * going into the list are first cast implicitly to the single generic element type. Equality, ==,
 * != and the casts all decide by address or type name.
 */
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RalveTra.CCTypes
{
    internal class CCList : CCRefBase
    {
        /// <summary>
        /// Null until OnInitialise or SetInnerValue runs; InitDefault sets it back to null.
        /// </summary>
        private List<VariableValue> _values = null; 
        /// <summary>
        /// The one generic argument of the list type, such as int for a list of int; every value
        /// stored is first cast implicitly to it.
        /// </summary>
        private readonly ValueTypeDef _elementTypeDef;

        #region Overrides
        public override string TypeName
        {
            get
            {
                return _valueType.TypeName;
            }
        }

        public override void InitDefault()
        {
            // "*0" marks a list with no assigned object; the == and != operators treat two "*0"
            // sides as equal.
            _memoryAddress = "*0";
            _values = null;
        }

        public CCList(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;

            // A list type needs exactly one generic argument; none, or two, fails here when the
            // object is built.
            List<ValueTypeDef> genericArgs = _valueType.GetGenericsUsed();
            if (genericArgs == null || genericArgs.Count != 1)
                throw new CCInternalValidationFailureException("List objects must specify exactly one nested type!");
            _elementTypeDef = genericArgs[0];
            _memoryAddress = "*0";
        }
        
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // Length is the only readable member and any other name throws. It reads
            // _values.Count, so the list must already be initialised.
            if (name == "Length")
            {
                return new VariableValue(new CCInt(new ValueTypeDef("int"))
                {
                    IntValue = _values.Count
                });
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {

            if (functionName == "_initialise")
            {
                OnInitialise(parameters, evaluator, ct, threadId);
                return null;
            }
            else if (functionName == "_getByIndex")
            {
                // The index goes through CastToInt straight to the List indexer, so anything
                // outside 0..Count-1 raises the runtime's ArgumentOutOfRangeException. The stored
                // element object itself is returned.
                var index = parameters[0].Value.CastToInt();
                return this._values[index];
            }
            else if (functionName == "_setByIndex")
            {
                var index = parameters[0].Value.CastToInt();
                var value = parameters[1].Value;


                // The incoming value must convert implicitly to the element type, using that
                // value's own cast rules.
                if (!value.SO_TryCastImplicit(_elementTypeDef, out VariableValue v2))
                    throw new CCEvaluationException($"Unable to cast from type \"{value.TypeDef.TypeName}\" to type \"{_elementTypeDef.TypeName}\"");

                // Reference values are stored as the same object, so the list and the caller share
                // it. Any other value goes into a new VariableValue filled through ImportContent,
                // so the slot holds its own holder and not the caller's.
                if (v2.IsRefernce)
                {
                    this._values[index] = v2;
                    return this._values[index] ;
                }
                else
                {
                    var vv2 = new VariableValue(v2.TypeDef);
                    VariableValue.ImportContent(vv2, v2);
                    this._values[index] = vv2;
                    return this._values[index];
                }
            }
            else if (functionName == "Count") 
            {
                // Gives the same number as the Length member and also needs an initialised list.
                return new VariableValue(new CCInt(new ValueTypeDef("int"))
                {
                    IntValue = _values.Count
                });
            }
            else if (functionName == "Clear")
            {
                this._values.Clear();
                return null;
            }
            else if (functionName == "Add")
            {
                var value = parameters[0].Value;

                if (!value.SO_TryCastImplicit(_elementTypeDef, out VariableValue v2))
                    throw new CCEvaluationException($"Unable to cast from type \"{value.TypeDef.TypeName}\" to type \"{_elementTypeDef.TypeName}\"");

                if (v2.IsRefernce)
                {
                    this._values.Add(v2);
                }
                else
                {
                    var vv2 = new VariableValue(v2.TypeDef);
                    VariableValue.ImportContent(vv2, v2);
                    this._values.Add(vv2);
                }

                return null;
            }
            else if (functionName == "Remove")
            {
                // Uses the List's own equality on VariableValue and does not cast to the element
                // type first. Only the first match is removed, and with no match the list stays
                // the same.
                var value = parameters[0].Value;
                this._values.Remove(value);
                return null;
            }
            else if (functionName == "Truncate")
            {
                // Keeps the first fromIndex elements. With 5 elements and fromIndex 2, count is 3
                // and RemoveRange(2, 3) leaves elements 0 and 1; a fromIndex equal to Count
                // removes nothing.
                var fromIndex = parameters[0].Value.CastToInt();
                var count = this._values.Count - fromIndex;
                this._values.RemoveRange(fromIndex, count);
                return null;
            }
            else if (functionName == "RemoveAt")
            {
                var index = parameters[0].Value.CastToInt();
                this._values.RemoveAt(index);

                return null;
            }
            else if (functionName == "InsertAt")
            {
                // Uses the same cast-and-copy rule as _setByIndex; an index equal to Count
                // appends.
                var index = parameters[0].Value.CastToInt();
                var value = parameters[1].Value;


                if (!value.SO_TryCastImplicit(_elementTypeDef, out VariableValue v2))
                    throw new CCEvaluationException($"Unable to cast from type \"{value.TypeDef.TypeName}\" to type \"{_elementTypeDef.TypeName}\"");

                if (v2.IsRefernce)
                {
                    this._values.Insert(index, v2);
                }
                else
                {
                    var vv2 = new VariableValue(v2.TypeDef);
                    VariableValue.ImportContent(vv2, v2);
                    this._values.Insert(index, vv2);
                }

                return null;
            }
            else if (functionName == "ToArray")
            {
                var innerDataType = _elementTypeDef;
                var length = this._values.Count;
                // The first dimension is the list length, followed by the element type's own
                // dimensions. A 3-element list whose element type has one dimension of 4 gives
                // dimensions [3] then [4].
                var dimsFirst = new List<List<VariableValue>>
                {
                    new List<VariableValue>
                    {
                        new VariableValue(new CCInt(new ValueTypeDef("int"))
                        {
                            IntValue = length
                        })
                    }
                };
                dimsFirst.AddRange(innerDataType.GetDimensions());

                // The array type is built from the element's inner data type name, those
                // dimensions and the element's generics.
                var retVal = VariableValue.Create(new ValueTypeDef(innerDataType.InnerDataType.ToString(), dimsFirst, innerDataType.GetGenericsUsed()));
                var casted = (CCArray)retVal.GetInnerVariable();
                // A new GUID gives the array its own identity, so it never compares equal to the
                // list.
                casted.MemoryAddress = Guid.NewGuid().ToString();

                for (int i = 0; i < casted.ValueAsArray.Length; i++)
                {
                    // Each array slot is filled from the list element at the same index through
                    // ImportContent, and the slot takes the holder that call returns.
                    casted.ValueAsArray[i] = VariableValue.ImportContent(casted.ValueAsArray[i], this._values[i]);
                }

                return retVal;
            }
            else
            {
                throw new NotImplementedException();
            }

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
            // Each call gives a new GUID, so every initialised list has its own identity. Calling
            // it again on the same object drops the old elements and changes the address.
            this._memoryAddress = Guid.NewGuid().ToString();
            this._values = new List<VariableValue>();
        }

        /// <summary>
        /// Compares identity: the result is true only for another reference-typed value with the
        /// same address, whatever the contents.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null)
                return false;

            if (other.DataType != EEngineDataType.Reference)
                return false;

            return this.MemoryAddress == other.MemoryAddress;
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
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            // The same type name and the same address mean the same list. Failing that, two
            // unassigned sides ("*0") also compare equal, and this second check looks at the
            // address only, not the type.
            if (this.ValueType.TypeName == right.TypeDef.TypeName)
            {
                // The type names already match, so the right inner variable is taken to be a
                // CCList.
                CCList casted = (CCList)right.GetInnerVariable();

                if (casted._memoryAddress == this._memoryAddress)
                {
                    retVal.BoolValue = true;
                    return new VariableValue(retVal);
                }
            }

            if (this._memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                retVal.BoolValue = true;
                return new VariableValue(retVal);
            }


            //default
            retVal.BoolValue = false;
            return new VariableValue(retVal);
        }

        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            // Mirrors SO_Get_IsEqual_Result with every result inverted.
            CCBool retVal = new CCBool(new ValueTypeDef("bool"));

            if (this.ValueType.TypeName == right.TypeDef.TypeName)
            {
                CCList casted = (CCList)right.GetInnerVariable();

                if (casted._memoryAddress == this._memoryAddress)
                {
                    retVal.BoolValue = false;
                    return new VariableValue(retVal);
                }
            }

            if (this._memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                retVal.BoolValue = false;
                return new VariableValue(retVal);
            }

            //default
            retVal.BoolValue = true;
            return new VariableValue(retVal);
        }

        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            //check parent reference
            if (me.GetInnerVariable().MemoryAddress != this.MemoryAddress)
                throw new CCInternalValidationFailureException("Invalid parent reference!");

            //cast default
            castedValue = null;

            // Only an identical type name succeeds, and it returns me itself unconverted; a list
            // of int does not cast to a list of long.
            if (typeDef.TypeName == this.ValueType.TypeName)
            {
                castedValue = me;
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

            // An explicit cast follows the same single rule as the implicit one.
            if (typeDef.TypeName == this.ValueType.TypeName)
            {
                castedValue = me;
                return true;
            }

            return false;
        }
        public override object GetInnerValue()
        {
            // Returns the live list, so changes the caller makes to it show in this object.
            return _values;
        }

        public override void SetInnerValue(object newValue)
        {
            // Adopting a new list also takes a new address, so the object stops comparing equal to
            // anything it matched before.
            this._memoryAddress = Guid.NewGuid().ToString();
            this._values = (List<VariableValue>)newValue;
        }


        #endregion
    }
}
