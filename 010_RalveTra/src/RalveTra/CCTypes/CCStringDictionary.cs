/*
 * Implements a script-level reference type that maps string keys to values of one element type,
 * backed by a ConcurrentDictionary. An instance starts in a null-like state with address "*0" and
 * no storage. The _initialise call, SetInnerValue or FromJsonString supply storage, and
 * _initialise and SetInnerValue also assign a fresh GUID address. Equality and casts work on that
 * address and the type name, so two variables sharing one instance compare equal. Incoming
 * elements pass through an implicit cast to the element type; value-type elements are imported
 * into new wrappers, while reference elements are stored as given.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using RalveTra;
using RalveTra.CCTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RalveTra.CCTypes
{
    internal class CCStringDictionary : CCRefBase
    {
        /// <summary>
        /// Null until storage is supplied. Length, Count, Clear and the other members dereference
        /// it directly, so using them first throws NullReferenceException.
        /// </summary>
        private ConcurrentDictionary<string, VariableValue> _values;
        /// <summary>
        /// The single generic argument of the type definition; every stored value is cast to this
        /// type. Keys are always strings and take no type argument.
        /// </summary>
        private readonly ValueTypeDef _elementTypeDef;

        public override string TypeName
        {
            get
            {
                return _valueType.TypeName;
            }
        }

        /// <summary>
        /// Returns the instance to the null-like state: address "*0" with no storage.
        /// </summary>
        public override void InitDefault()
        {
            _memoryAddress = "*0";
            _values = null;
        }

        /// <summary>
        /// A type definition with zero generic arguments, or more than one, is rejected here.
        /// Storage is not created until _initialise runs.
        /// </summary>
        public CCStringDictionary(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            var generics = _valueType.GetGenericsUsed();
            if (generics == null || generics.Count != 1)
            {
                throw new CCInternalValidationFailureException("Dictionary objects must specify exactly one nested type!");
            }
            _elementTypeDef = generics[0];
            _memoryAddress = "*0";
        }

        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            switch (name)
            {
                case "Length":
                    return new VariableValue(new CCInt(new ValueTypeDef("int")) { IntValue = _values.Count});
                default:
                    throw new NotImplementedException();
            }
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator,
            CancellationToken ct, string threadId)
        {
            switch (functionName)
            {
                case "_initialise":
                    OnInitialise(parameters, evaluator, ct, threadId);
                    return null;
                // A missing key is not handled here, so the ConcurrentDictionary indexer throws
                // KeyNotFoundException.
                case "_getByIndex":
                    var key = parameters[0].Value.CastToString();
                    return _values[key];
                case "_setByIndex":
                    var keySet = parameters[0].Value.CastToString();
                    if (!parameters[1].Value.SO_TryCastImplicit(_elementTypeDef, out var toSet))
                    {
                        throw new CCEvaluationException("Unable to cast from type \"" + parameters[1].Value.TypeDef.TypeName + "\" to type \"" + _elementTypeDef.TypeName + "\"");
                    }

                    // Reference elements are stored as the same wrapper, so the dictionary and the
                    // caller share one object. Value elements are imported into a new
                    // VariableValue of the same type rather than stored as the caller's wrapper.
                    if (toSet.IsRefernce)
                    {
                        _values[keySet] = toSet; 
                    }
                    else
                    {
                        var temp = new VariableValue(toSet.TypeDef);
                        VariableValue.ImportContent(temp, toSet);
                        _values[keySet] = temp;
                    }
                    
                    // Returns the stored entry rather than the argument, so an indexed assignment
                    // evaluates to what the dictionary now holds.
                    return _values[keySet];
                case "Count":
                    return new VariableValue(new CCInt(new ValueTypeDef("int"))
                        {IntValue = _values.Count});
                case "Clear":
                    _values.Clear();
                    return null;
                // Uses TryAdd, so a key that is already present keeps its old value and the call
                // returns null without error. _setByIndex, by contrast, overwrites.
                case "Add":
                    var keyAdd = parameters[0].Value.CastToString();
                    if (!parameters[1].Value.SO_TryCastImplicit(_elementTypeDef, out var toAdd))
                    {
                        throw new CCEvaluationException("Unable to cast from type \"" + parameters[1].Value.TypeDef.TypeName + "\" to type \"" + _elementTypeDef.TypeName + "\"");
                    }
                    if (toAdd.IsRefernce)
                    {
                        _values.TryAdd(keyAdd, toAdd); 
                    }
                    else
                    {
                        var temp = new VariableValue(toAdd.TypeDef);
                        VariableValue.ImportContent(temp, toAdd);
                        _values.TryAdd(keyAdd, temp);
                    }

                    return null;
                case "Remove":
                    // Removing a key that is not present is silently ignored.
                    _values.TryRemove(parameters[0].Value.CastToString(), out _);
                    return null;
                case "ContainsKey":
                    var containsKey = parameters[0].Value.CastToString();
                    var containsValue = _values.ContainsKey(containsKey);
                    
                    return new VariableValue(new CCBool(new ValueTypeDef("bool"))
                    {
                        BoolValue = containsValue
                    });
                case "KeysToArray":
                    return VariableValue.FromStringArray(_values.Keys.ToArray(), ct,
                        threadId);
                case "ToJsonString":
                    // Flattens each value to text with CastToString and writes an indented JSON
                    // object mapping strings to strings, so an int element 5 under key "a" becomes
                    // "a": "5". Keys are snapshotted before the values are read.
                    var keysToStr = _values.Keys.ToArray();
                    var toSerialise =new ConcurrentDictionary<string, string>();
                    foreach (var t in keysToStr)
                    {
                        toSerialise.TryAdd(t, _values[t].CastToString());
                    }

                    var jsonStr = JsonConvert.SerializeObject(toSerialise, Formatting.Indented);
                    return new VariableValue(new CCString(new ValueTypeDef("string")){StringValue = jsonStr});
                case "FromJsonString":
                    // Replaces the whole storage rather than merging, and the JSON must be an
                    // object with string values. The literal null yields an empty dictionary. Each
                    // value goes through an explicit cast from string to the element type, so "5"
                    // becomes an int element through CCString's cast. The address is left
                    // unchanged. If a value fails to cast, the exception leaves _values holding
                    // only the entries added before it.
                    var json = parameters[0].Value.CastToString();
                    
                    var deserialized = JsonConvert.DeserializeObject<ConcurrentDictionary<string, string>>(json) ?? new ConcurrentDictionary<string, string>();
                    _values = new ConcurrentDictionary<string, VariableValue>();
                    var keysFrom = deserialized.Keys.ToArray();
                    foreach (var str in keysFrom)
                    {
                        var curValue = new VariableValue(new CCString(new ValueTypeDef("string")){StringValue = deserialized[str]});
                        if (!curValue.SO_TryCastExplicit(_elementTypeDef, out var castedValue))
                        {
                            throw new CCEvaluationException("Unable to cast from type \"" + curValue.TypeDef.TypeName + "\" to type \"" + _elementTypeDef.TypeName + "\"");
                        }
                        _values.TryAdd(str, castedValue);
                    }
                    
                    return null;
                default:
                    throw new NotImplementedException();
            }
        }

        public override VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters,
            Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId,
            ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct,
            string threadId, ValueTypeDef exactType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives the instance a new unique address, which equality compares, and fresh empty
        /// storage. The parameters are not read, so initialisation always yields an empty
        /// dictionary.
        /// </summary>
        private void OnInitialise(List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct,
            string threadId)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _values = new ConcurrentDictionary<string, VariableValue>();
        }

        /// <summary>
        /// Reference identity: two dictionaries are equal when their addresses match, which also
        /// makes two uninitialised "*0" instances equal. Non-reference values and null never are.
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
        /// True when both sides have the same type name and address, meaning the same instance, or
        /// when both are in the null-like "*0" state. The second test compares addresses alone, so
        /// an uninitialised dictionary equals any value whose address is "*0".
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var resultObj = new CCBool(new ValueTypeDef("bool"));

            if (ValueType.TypeName == right.TypeDef.TypeName &&
                ((CCStringDictionary) right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                resultObj.BoolValue = true;
                return new VariableValue(resultObj);
            }

            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                resultObj.BoolValue = true;
                return new VariableValue(resultObj);
            }

            resultObj.BoolValue = false;
            return new VariableValue(resultObj);
        }

        /// <summary>
        /// Exact negation of SO_Get_IsEqual_Result, using the same two tests.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var resultObj = new CCBool(new ValueTypeDef("bool"));

            if (ValueType.TypeName == right.TypeDef.TypeName &&
                ((CCStringDictionary) right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                resultObj.BoolValue = false;
                return new VariableValue(resultObj);
            }

            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                resultObj.BoolValue = false;
                return new VariableValue(resultObj);
            }

            resultObj.BoolValue = true;
            return new VariableValue(resultObj);
        }

        /// <summary>
        /// Succeeds only for the identical type name and returns me itself. Any other target
        /// returns false rather than throwing.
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
        /// Explicit casts follow the same identity-only rule as implicit ones.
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

        /// <summary>
        /// Hands out the live storage. SetInnerValue accepts such an object but assigns a new
        /// address, so the receiving instance is not equal to the one the storage came from.
        /// </summary>
        public override object GetInnerValue()
        {
            return _values;
        }

        public override void SetInnerValue(object newValue)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _values = (ConcurrentDictionary<string, VariableValue>) newValue;
        }
    }
}
