/*
 * Wraps every script value: a ValueTypeDef paired with an inner value object that does the real
 * work. The private DataType setter works as a factory: it picks the inner class from the engine
 * data type and, for references, from the type name, so TypeDef must be set before it runs. Casts,
 * member access and operators forward to the inner value, always that of the left operand. Create
 * and CreateElements build arrays recursively, one element object per slot. ImportContent
 * implements assignment: references share the source's inner object, and value types have their
 * content copied.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using BrileDex.Extensions;
using RalveTra.CCTypes;

namespace RalveTra
{
    public class VariableValue : IEquatable<VariableValue>
    {
        

        /// <summary>
        /// Null after the parameterless constructor until Create or SetInnerVariable fills it;
        /// DataType then reports void.
        /// </summary>
        private CCTypes.IInnerVariableValue _innerVariableValue;
        /// <summary>
        /// Decided by the type definition rather than by the inner object, so it holds even while
        /// the inner value is null.
        /// </summary>
        public bool IsRefernce {
            get
            {
                return TypeDef.IsReference;
            }
        }

        private EEngineDataType DataType
        {
            get
            {
                if (_innerVariableValue == null)
                {
                    return EEngineDataType.@void;
                }
                return _innerVariableValue.DataType;
            }
            // Each assignment discards the current inner value and builds a new default one from
            // TypeDef. TypeDef must already be set, since every branch reads it. An unlisted data
            // type or reference name throws NotImplementedException.
            set
            {
                switch (value)
                {
                    case EEngineDataType.@void:
                        // void maps to the shared CCNull.Instance, so all void values use the same
                        // inner object.
                        _innerVariableValue = CCNull.Instance;
                        break;
                    case EEngineDataType.@string:
                        _innerVariableValue = new CCString(TypeDef);
                        break;
                    case EEngineDataType.@int:
                        _innerVariableValue = new CCInt(TypeDef);
                        break;
                    case EEngineDataType.@long:
                        _innerVariableValue = new CCLong(TypeDef);
                        break;
                    case EEngineDataType.@float:
                        _innerVariableValue = new CCFloat(TypeDef);
                        break;
                    case EEngineDataType.@bool:
                        _innerVariableValue = new CCBool(TypeDef);
                        break;
                    case EEngineDataType.@double:
                        _innerVariableValue = new CCDouble(TypeDef);
                        break;
                    case EEngineDataType.datetime:
                        _innerVariableValue = new CCDatetime(TypeDef);
                        break;
                    case EEngineDataType.timespan:
                        _innerVariableValue = new CCTimeSpan(TypeDef);
                        break;
                    case EEngineDataType.Serialized:
                        _innerVariableValue = new CCSerialized(TypeDef);
                        break;
                    case EEngineDataType.Reference:
                        // Exact names are matched first; generic names fall through to the prefix
                        // checks below, so "List<int>" becomes a CCList and an unknown name such
                        // as "Foo" throws.
                        switch (TypeDef.TypeName)
                        {
                            case "Array":
                                _innerVariableValue = new CCArray(TypeDef);
                                break;
                            case "Script":
                                _innerVariableValue = new CCScript(TypeDef);
                                break;
                            case "Instance":
                                _innerVariableValue = new CCInstance(TypeDef);
                                break;
                            case "Fct":
                                _innerVariableValue = new CCFct(TypeDef);
                                break;
                            case "Event":
                                _innerVariableValue = new CCEvent(TypeDef);
                                break;
                            case "List":
                                _innerVariableValue = new CCList(TypeDef);
                                break;
                            case "MemoryStream":
                                _innerVariableValue = new CCMemoryStream(TypeDef);
                                break;
                            case "StringDictionary":
                                _innerVariableValue = new CCStringDictionary(TypeDef);
                                break;
                            case "Stopwatch":
                                _innerVariableValue = new CCStopwatch(TypeDef);
                                break;
                            case "JSON":
                                _innerVariableValue = new CCJson(TypeDef);
                                break;
                            case "Exception":
                                _innerVariableValue = new CCException(TypeDef);
                                break;
                            default:
                                if (TypeDef.TypeName.StartsWith("Fct<"))
                                {
                                    _innerVariableValue = new CCFct(TypeDef);
                                    // Returning here ends the setter just as the break after the
                                    // switch would.
                                    return;
                                }
                                else if (TypeDef.TypeName.StartsWith("List<"))
                                {
                                    _innerVariableValue = new CCList(TypeDef);
                                    return;
                                }
                                else if (TypeDef.TypeName.StartsWith("StringDictionary<"))
                                {
                                    _innerVariableValue = new CCStringDictionary(TypeDef);
                                    return;
                                }
                                else if (TypeDef.TypeName.StartsWith("Event<"))
                                {
                                    _innerVariableValue = new CCEvent(TypeDef);
                                    return;
                                }
                                throw new NotImplementedException();
                        }
                        break;
                    default:
                        throw new NotImplementedException();
                }

            }

        }
        public static VariableValue Void
        {
            get
            {
                // Builds a new void value on every read, so callers never share one instance.
                return new VariableValue(new ValueTypeDef("void"));
            }
        }


        public ValueTypeDef TypeDef { get; set; }

        /// <summary>
        /// Leaves TypeDef and the inner value null; Create fills both, in that order.
        /// </summary>
        public VariableValue()
        {

        }


        public VariableValue(ValueTypeDef valueType)
        {
            this.TypeDef = valueType;
            // Must follow the TypeDef assignment because the DataType setter builds the inner
            // value from TypeDef.
            DataType = this.TypeDef.InnerDataType;
        }

        public VariableValue(CCTypes.IInnerVariableValue innerValue)
        {
            this.TypeDef = innerValue.ValueType;
            // The setter first builds a default inner value from the type, which the next line
            // replaces, so the object passed in is the one stored.
            DataType = this.TypeDef.InnerDataType;
            _innerVariableValue = innerValue;
        }

        public VariableValue(string valueTypeName)
        {
            this.TypeDef = new ValueTypeDef(valueTypeName);
            DataType = this.TypeDef.InnerDataType;
        }

        #region Wrappers
        public CCTypes.IInnerVariableValue GetInnerVariable()
        {
            return _innerVariableValue;
        }

        /// <summary>
        /// Swaps the inner object without checking it against TypeDef; CreateElements uses this to
        /// put its filled CCArray in place of the default one.
        /// </summary>
        public void SetInnerVariable(CCTypes.IInnerVariableValue value)
        {
            _innerVariableValue = value;
        }
        public void InitDefault()
        {
            // Needs a non-null inner value, unlike Read.
            _innerVariableValue.InitDefault();
        }
        public void Read(string value)
        {
            // The null-conditional call turns Read, and SetValue(string) through it, into a no-op
            // when no inner value exists, while the other SetValue overloads dereference it
            // directly.
            _innerVariableValue?.Read(value);
        }
        public string CastToString()
        {
            return _innerVariableValue.CastToString();
        }
        public int CastToInt()
        {
            return _innerVariableValue.CastToInt();
        }
        public long CastToLong()
        {
            return _innerVariableValue.CastToLong();
        }
        public float CastToFloat()
        {
            return _innerVariableValue.CastToFloat();
        }
        public double CastToDouble()
        {
            return _innerVariableValue.CastToDouble();
        }
        public DateTime CastToDatetime()
        {
            return _innerVariableValue.CastToDatetime();
        }
        public TimeSpan CastToTimeSpan()
        {
            return _innerVariableValue.CastToTimeSpan();
        }
        public bool CastToBool()
        {
            return _innerVariableValue.CastToBool();
        }
        public void SetValue(string value)
        {
            Read(value);
        }
        public void SetValue(int value)
        {
            _innerVariableValue.FromInt(value);
        }
        public void SetValue(long value)
        {
            _innerVariableValue.FromLong(value);
        }
        public void SetValue(float value)
        {
            _innerVariableValue.FromFloat(value);
        }
        public void SetValue(double value)
        {
            _innerVariableValue.FromDouble(value);
        }
        public void SetValue(DateTime value)
        {
            _innerVariableValue.FromDatetime(value);
        }
        public void SetValue(TimeSpan value)
        {
            _innerVariableValue.FromTimeSpan(value);
        }
        public void SetValue(bool value)
        {
            _innerVariableValue.FromBool(value);
        }

        #endregion

        #region From X
        public static VariableValue FromString(string value)
        {
            // The string type maps to CCString through the DataType setter, and SetValue then
            // passes the text to its Read.
            VariableValue rtn = new VariableValue(new ValueTypeDef("string"));
            rtn.SetValue(value);
            return rtn;
        }

        public static VariableValue FromBool(bool value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("bool"));
            rtn.SetValue(value);
            return rtn;
        }

        public static VariableValue FromInt(int value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("int"));
            rtn.SetValue(value);
            return rtn;
        }

        public static VariableValue FromLong(long value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("long"));
            rtn.SetValue(value);
            return rtn;
        }
        public static VariableValue FromDouble(double value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("double"));
            rtn.SetValue(value);
            return rtn;
        }
        public static VariableValue FromDatetime(DateTime value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("datetime"));
            rtn.SetValue(value);
            return rtn;
        }
        public static VariableValue FromTimeSpan(TimeSpan value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("timespan"));
            rtn.SetValue(value);
            return rtn;
        }
        public static VariableValue FromFloat(float value)
        {
            VariableValue rtn = new VariableValue(new ValueTypeDef("float"));
            rtn.SetValue(value);
            return rtn;
        }

        public static VariableValue FromStringArray(string[] values, System.Threading.CancellationToken ct,string threadId)
        {
            // Builds a single unnamed parameter holding the text "string", the element type
            // argument for the array call below.
            List<FunctionCallParameter> ftrRank = new List<FunctionCallParameter>();
            FunctionCallParameter rnk = new FunctionCallParameter()
            {
                Attributes = new List<string>(),
                Name = null,
                Value = FromString("string")
            };
            rnk.Analyse();

            ftrRank.Add(rnk);

            // The evaluator is passed as null; the returned value's CCArray then gets its element
            // storage replaced, so the ArrayExtension call supplies the array wrapper and type.
            VariableValue rtn = ArrayExtension.Process("array(string)", ftrRank, null, ct, threadId);
            List<VariableValue> array = new List<VariableValue>();

            // Each string becomes its own string value; an empty input array gives a zero-length
            // array.
            foreach (string elem in values)
            {
                VariableValue valElem = FromString(elem);
                array.Add(valElem);
            }

            CCTypes.CCArray inr = (CCTypes.CCArray)rtn.GetInnerVariable();
            // Assigning ValueAsArray directly keeps the array's current address rather than giving
            // it a new one through SetInnerValue.
            inr.ValueAsArray = array.ToArray();

            return rtn;



        }

        #endregion





        #region Processes
        public override string ToString()
        {
            // Text conversion goes through CastToString; ToString throws.
            throw new NotImplementedException();
        }
        public VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, System.Threading.CancellationToken ct, string threadId)
        {
            // The member calls here all forward to the inner value, so each type defines its own
            // members.
            return _innerVariableValue.Process(functionName, parameters, evaluator, ct, threadId);
        }
        public VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator,CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            return _innerVariableValue.ProcessStatic(functionName, parameters, evaluator, ct, threadId,exactType);
        }

        public VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            return _innerVariableValue.Get(name, evaluator, ct, threadId);
        }

        public VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            return _innerVariableValue.GetStatic(name, evaluator, ct, threadId, exactType);
        }
        public VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            return _innerVariableValue.Set(name, value, evaluator, ct, threadId);
        }

        public VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType)
        {
            return _innerVariableValue.SetStatic(name, value, evaluator, ct, threadId, exactType);
        }
        #endregion Processes

        /// <summary>
        /// Non-array types get TypeDef set before DataType so the factory setter can read it; array
        /// types are built by CreateElements.
        /// </summary>
        public static VariableValue Create(ValueTypeDef valueType)
        {
            VariableValue rtn = new VariableValue();

            if (!valueType.IsArray)
            {
                rtn.TypeDef = valueType;
                rtn.DataType = valueType.InnerDataType;
            }
            else
            {
                rtn = CreateElements(valueType);
            }
            return rtn;
        }

        /// <summary>
        /// Builds an array value and its elements. For a multi-dimensional type, each element is
        /// built by recursing on GetElementType(), which reads its own Dimensions[0][0]. With a
        /// first size of 2, the outer array gets two slots, each holding a nested array built the
        /// same way.
        /// </summary>
        private static VariableValue CreateElements(ValueTypeDef valueType)
        {
            // The default inner value created by this constructor is replaced by the filled
            // CCArray through SetInnerVariable before returning.
            VariableValue rtn = new VariableValue(valueType);

            if (!valueType.IsArray)
            {
                return rtn;
            }

            if (valueType.Dimensions.Count <= 1)
            {
                //One dimensional array
                CCTypes.CCArray arr = new CCTypes.CCArray(valueType);
                ValueTypeDef elemType = valueType.GetElementType();
                
                // Dimensions[0][0] holds the value for the first dimension's size; when it is null
                // the array starts with zero elements.
                if (valueType.Dimensions[0][0] != null)
                {
                    arr.ValueAsArray = new VariableValue[valueType.Dimensions[0][0].CastToInt()];
                }
                else
                {
                    arr.ValueAsArray = new VariableValue[0];
                }

                // Each slot gets its own VariableValue so elements do not share state; with a size
                // of 3, three separate element values are created.
                for (int xx = 0; xx < arr.ValueAsArray.Length; xx++)
                {
                    VariableValue elem = new VariableValue(elemType);
                    
                    arr.ValueAsArray[xx] = elem;
                }
                
                rtn.SetInnerVariable(arr);
                return rtn;
            }
            else
            {
                CCTypes.CCArray arr = new CCTypes.CCArray(valueType);
                ValueTypeDef elemType = valueType.GetElementType();
                if (valueType.Dimensions[0][0] != null)
                {
                    arr.ValueAsArray = new VariableValue[valueType.Dimensions[0][0].CastToInt()];

                }
                else
                {
                    arr.ValueAsArray = new VariableValue[0];
                }
                for (int xx = 0; xx < arr.ValueAsArray.Length; xx++)
                {
                    // Each element is itself a full array built by recursion, so nested arrays
                    // never share inner objects.
                    arr.ValueAsArray[xx] = CreateElements(elemType);
                       
                }

                rtn.SetInnerVariable(arr);
                return rtn;
            }
        }

        #region Operators

        /// <summary>
        /// Reachable only through IEquatable because it is implemented explicitly. It checks data
        /// type and type name first. Value types then compare CastToString text, so int 5 equals
        /// int 5 because "5" equals "5"; references delegate to the inner value's identity check.
        /// </summary>
        bool IEquatable<VariableValue>.Equals(VariableValue other)
        {
            if (other == null)
            {
                return false;
            }
            if (other.DataType != DataType)
            {
                return false;
            }
            if (other.TypeDef.TypeName != TypeDef.TypeName)
            {
                return false;
            }
            if (!other.IsRefernce)
            {
                return _innerVariableValue.CastToString() == other._innerVariableValue.CastToString();
            }
            return _innerVariableValue.Equals(other._innerVariableValue);


        }

        public static VariableValue operator +(VariableValue left, VariableValue right)
        {
            // Each operator dispatches on the left operand's inner type and passes the whole right
            // VariableValue, so the left type decides which right-hand types it accepts.
            return left._innerVariableValue.SO_Get_Plus_Result(right);
        }

        public bool SO_TryCastImplicit(ValueTypeDef typeDef, out VariableValue castedValue)
        {
            return _innerVariableValue.SO_TryCastImplicit(typeDef, this, out castedValue);
        }

        public bool SO_TryCastExplicit(ValueTypeDef typeDef, out VariableValue castedValue)
        {
            return _innerVariableValue.SO_TryCastExplicit(typeDef, this, out castedValue);
        }

        public static VariableValue operator -(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_Minus_Result(right);
        }

        public static VariableValue operator /(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_Divide_Result(right);
        }

        public static VariableValue operator *(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_Multiply_Result(right);
        }

        public static VariableValue operator %(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_Modulo_Result(right);
        }

        public static VariableValue Power(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_Power_Result(right);
        }

        public static VariableValue Not(VariableValue right)
        {
            return right._innerVariableValue.SO_Get_Not_Result();
        }

        public static VariableValue And(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_And_Result(right);
        }

        public static VariableValue Or(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_Or_Result(right);
        }

        public static VariableValue IsEqual(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_IsEqual_Result(right);
        }

        public static VariableValue IsNotEqual(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_IsNotEqual_Result(right);
        }

        public static VariableValue IsSmaller(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_IsSmaller_Result(right);
        }

        public static VariableValue IsGreater(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_IsGreater_Result(right);
        }

        public static VariableValue IsEqSmaller(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_IsEqSmaller_Result(right);
        }
        public static VariableValue IsEqGreater(VariableValue left, VariableValue right)
        {
            return left._innerVariableValue.SO_Get_IsEqGreater_Result(right);
        }

        public static VariableValue Increment(VariableValue left)
        {
            // Changes the value in place and returns the same object, not a copy.
            left._innerVariableValue.Increment();
            return left;
        }

        public static VariableValue Decrement(VariableValue left)
        {
            left._innerVariableValue.Decrement();
            return left;
        }

        public static VariableValue PlusEqual(VariableValue left, VariableValue right)
        {
            // The inner result is discarded; the change made to left is what takes effect.
            left._innerVariableValue.SO_Get_PlusEqual_Result(left, right);
            return left;
        }

        public static VariableValue MinusEqual(VariableValue left, VariableValue right)
        {
            left._innerVariableValue.SO_Get_MinusEqual_Result(left, right);
            return left;
        }

        /// <summary>
        /// Performs assignment of right into left.
        /// </summary>
        public static VariableValue ImportContent(VariableValue left, VariableValue right)
        {
            // The || checks run left to right, so right is not dereferenced when it is null. A
            // null, void, or "*0" source resets left to its default instead of copying.
            if (right==null||right.DataType == EEngineDataType.@void || right._innerVariableValue.MemoryAddress == "*0")
            {
                left._innerVariableValue.InitDefault();
                return left;
            }

            // The cast result only decides whether the assignment may proceed; the later steps
            // read right itself, not imp_right.
            if (right.SO_TryCastImplicit(left.TypeDef, out VariableValue imp_right))
            {
                if (left.IsRefernce)
                {
                     // Reference targets take right's inner object, so both variables then see the
                     // same underlying value.
                     left.SetInnerVariable(right.GetInnerVariable());
                }
                else
                {
                   // Value targets keep their own inner object and have right's content copied
                   // into it.
                   left._innerVariableValue.SO_Get_ImportContent_Result(left, right);
                }
                return left;
            }
            
            // Reached only when no implicit conversion exists; left is left unchanged.
            throw new CCEvaluationException("Unable to cast from type \""+ right.TypeDef.TypeName + "\" to type \"" +left.TypeDef.TypeName  + "\"");
        }


        #endregion Operators


    }
}
