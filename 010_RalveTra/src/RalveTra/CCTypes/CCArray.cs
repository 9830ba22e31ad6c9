/*
 * Models an engine array as a reference value: ValueAsArray holds the element VariableValues, and
 * _memoryAddress holds its identity. The address starts as "*0", which VariableValue.ImportContent
 * treats like void. SetInnerValue replaces the address with a new GUID string. Equality compares
 * addresses, so two arrays count as equal only when they share one. Process handles reading and
 * writing elements by index, Get exposes Length, and the arithmetic operators throw
 * CCEvaluationException.
 */
using System;
using System.Collections.Generic;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using RalveTra;

namespace RalveTra.CCTypes
{
    public class CCArray : CCRefBase
    {
        /// <summary>
        /// Element type taken from the array's type definition, which _setByIndex uses as the
        /// target of the implicit cast on every write.
        /// </summary>
        private readonly ValueTypeDef _elementType;
        public override string TypeName
        {
            get
            {
        
               // Reports the full declared type name instead of the base class's enum name, so
               // error messages and type-name comparisons see the array's own type.
               return ValueType.TypeName;
                    
            }
        }

        /// <summary>
        /// Leaves ValueAsArray null, so the caller must assign it before InitDefault, Length or
        /// indexing are used, as VariableValue.CreateElements and FromStringArray do.
        /// </summary>
        public CCArray(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _elementType = valueType.GetElementType();
            _memoryAddress = "*0";

        }
        /// <summary>
        /// Assigning this directly keeps the current address, unlike SetInnerValue, which also
        /// gives the array a new identity.
        /// </summary>
        public VariableValue[] ValueAsArray { get; set; }

        /// <summary>
        /// Resets the identity to "*0" and re-initialises each existing element in place, so the
        /// length is kept and only the element contents return to their defaults.
        /// </summary>
        public override void InitDefault()
        {
            _memoryAddress = "*0";
            for (int xx = 0; xx < ValueAsArray.Length; xx++)
            {
                ValueAsArray[xx].InitDefault();
            }
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {

            // Returns the stored element itself rather than a copy, so changes made through the
            // result change the array; an index outside the range fails with the .NET
            // IndexOutOfRangeException.
            if (functionName == "_getByIndex")
            {
                int idx = parameters[0].Value.CastToInt();
                return ValueAsArray[idx];
            }
            else if (functionName == "_setByIndex")
            {
                //Set array element by integer index
                int idx = parameters[0].Value.CastToInt();
                // The value is read from the last parameter, so with three parameters
                // parameters[2] is the value and parameters[1] is not read.
                VariableValue val = parameters[parameters.Count - 1].Value;
                // Writing a value that cannot be converted implicitly to the element type aborts
                // the assignment with an evaluation error, and the slot keeps its previous
                // element.
                if (!val.SO_TryCastImplicit(_elementType, out VariableValue tcVal))
                {
                    throw new CCEvaluationException("Cannot set array element because cannot convert type \"" + val.TypeDef.TypeName + "\" to type \"" + _elementType.TypeName + "\"");
                }
                // Reference values are stored by sharing the same VariableValue, so the element
                // and the source refer to one object.
                if (tcVal.IsRefernce)
                 {
                     ValueAsArray[idx] = tcVal;
                }
                else
                {
                    // Value types are copied into a new VariableValue through ImportContent, so
                    // later changes to the source variable do not reach the element.
                    VariableValue inv = new VariableValue(tcVal.TypeDef);
                    VariableValue.ImportContent(inv, tcVal);
                    ValueAsArray[idx] = inv;
                }
                return ValueAsArray[idx];
            }
            // Any function name other than the two index operations throws
            // NotImplementedException.
            throw new NotImplementedException();


        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId, ValueTypeDef exactType)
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

        public override VariableValue Get(string name, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            if (name == "Length")
            {
                // A new int value is built on each read, so the result is not tied to later
                // changes of the array's length.
                return new VariableValue(new CCInt(new ValueTypeDef("int")) { IntValue = ValueAsArray.Length });
            }
            throw new NotImplementedException();
        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares identity only: any non-null reference-type value with the same address is
        /// equal, for example two arrays both still at "*0".
        /// </summary>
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
            return MemoryAddress == other.MemoryAddress;
          
            #region Operators

        }

        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new BrileDex.Exceptions.CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new BrileDex.Exceptions.CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new BrileDex.Exceptions.CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new BrileDex.Exceptions.CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new BrileDex.Exceptions.CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new BrileDex.Exceptions.CCEvaluationException($"Invalid operation for type \"{this._valueType}\"");
        }

        /// <summary>
        /// With matching type names the right side's inner value is cast to CCArray and addresses
        /// are compared. With different type names the result is true only when both sides are at
        /// "*0", for example a default array compared with another reference still at "*0".
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            CCBool rtn = new CCBool(new ValueTypeDef("bool"));
            if (this.ValueType.TypeName == right.TypeDef.TypeName)
            {
                if ( ((CCArray)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
                {
                    rtn.BoolValue = true;
                    return new VariableValue(rtn);
                }
            }
            else
            {
                if (_memoryAddress =="*0" &&"*0" == right.GetInnerVariable().MemoryAddress)
                {
                    rtn.BoolValue = true;
                    return new VariableValue(rtn);
                }
            }
            rtn.BoolValue = false;
            return new VariableValue(rtn);

        }

        /// <summary>
        /// Gives exactly the inverse of SO_Get_IsEqual_Result, using the same two branches with the
        /// results swapped.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            CCBool rtn = new CCBool(new ValueTypeDef("bool"));
            if (this.ValueType.TypeName == right.TypeDef.TypeName)
            {
                if (((CCArray)right.GetInnerVariable())._memoryAddress == this._memoryAddress)
                {
                    rtn.BoolValue = false;
                    return new VariableValue(rtn);
                }
            }
            else
            {
                if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
                {
                    rtn.BoolValue = false;
                    return new VariableValue(rtn);
                }
            }
            rtn.BoolValue = true;
            return new VariableValue(rtn);
        }

        /// <summary>
        /// The check that me wraps this object relies on matching addresses; the cast succeeds only
        /// for an identical type name and returns me unchanged, with no conversion of elements.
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
            return false;
        }

        /// <summary>
        /// Uses the same rule as the implicit cast, so an explicit cast gives no extra conversions
        /// for arrays.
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
        public override object GetInnerValue()
        {
            return ValueAsArray;
        }

        /// <summary>
        /// The new GUID gives the array a new identity, so it no longer compares equal to values
        /// that held its old address.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            ValueAsArray = (VariableValue[]) newValue;
            _memoryAddress = Guid.NewGuid().ToString();
        }

        #endregion Operators
    }
}
