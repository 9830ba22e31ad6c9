/*
 * Serves as the common abstract base for engine inner values. It stores the type definition, the
 * engine data type, and a memory-address string that reference types use as identity. It also
 * declares the full set of member access, conversion, parse and operator hooks that VariableValue
 * forwards to. Subclasses set _dataType themselves, as CCArray does in its constructor.
 * _memoryAddress defaults to "stack" until a subclass replaces it.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;
using RalveTra;

namespace RalveTra.CCTypes
{
    public abstract class CCBase : IInnerVariableValue, System.IEquatable<IInnerVariableValue>
    {
        /// <summary>
        /// Type definition passed in at construction; it is exposed through ValueType and used by
        /// subclasses in type-name checks and error text.
        /// </summary>
        protected ValueTypeDef _valueType;
        /// <summary>
        /// Not set here, so it keeps the enum's default value unless a subclass constructor assigns
        /// it; DataType and the default TypeName both read it.
        /// </summary>
        protected EEngineDataType _dataType;

        public abstract VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId);
        public abstract VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType);
        public abstract VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType);
        public abstract VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType);
        public abstract VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId);
        public abstract VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId);
        public abstract string CastToString();
        public abstract int CastToInt();
        public abstract long CastToLong();
        public abstract double CastToDouble();
        public abstract System.DateTime CastToDatetime();
        public abstract System.TimeSpan CastToTimeSpan();
        public abstract float CastToFloat();
        public abstract bool CastToBool();
        public abstract void FromString(string value);
        public abstract void FromInt(int value);
        public abstract void FromLong(long value);
        public abstract void FromDouble(double value);
        public abstract void FromDatetime(System.DateTime value);
        public abstract void FromTimeSpan(System.TimeSpan value);
        public abstract void FromFloat(float value);
        public abstract void FromBool(bool value);
        public abstract void Read(string value);
        public abstract void InitDefault();
        /// <summary>
        /// Identity text that Equals implementations and ImportContent compare, for example
        /// CCArray's "*0" marker or a GUID string.
        /// </summary>
        protected string _memoryAddress = "stack";
        protected CCBase(ValueTypeDef valueType)
        {
            this._valueType = valueType;
        }
        public ValueTypeDef ValueType
        {
            get
            {
                return _valueType;
            }
        }
        public virtual string TypeName
        {
            get
            {
                // The default name is the enum member's name; CCArray overrides this to report the
                // declared type name.
                return _dataType.ToString();
            }
        }
        public EEngineDataType DataType
        {
            get
            {
                return _dataType;
            }
        }

        //every non-primitiv is a pointer
        public string MemoryAddress
        {
            get
            {
                return _memoryAddress;
            }
            // The public setter lets outside code change an object's identity, which changes the
            // result of address-based equality.
            set
            {
                _memoryAddress = value;
            }
        }

        /// <summary>
        /// Types that support ++ and -- override these; the others throw NotImplementedException
        /// when VariableValue.Increment or Decrement reaches them.
        /// </summary>
        public virtual void Increment()
        {
            throw new System.NotImplementedException();
        }

        public virtual void Decrement()
        {
            throw new System.NotImplementedException();
        }


        #region Operators
        /// <summary>
        /// Subclasses decide equality against another inner value; CCArray, for example, compares
        /// memory addresses.
        /// </summary>
        public abstract bool Equals(IInnerVariableValue other);
        public abstract VariableValue SO_Get_Plus_Result(VariableValue right);

        public abstract VariableValue SO_Get_Minus_Result(VariableValue right);

        public abstract VariableValue SO_Get_Divide_Result(VariableValue right);

        public abstract VariableValue SO_Get_Multiply_Result(VariableValue right);

        public abstract VariableValue SO_Get_Modulo_Result(VariableValue right);

        public abstract VariableValue SO_Get_Power_Result(VariableValue right);

        public abstract VariableValue SO_Get_Not_Result();

        public abstract VariableValue SO_Get_And_Result(VariableValue right);

        public abstract VariableValue SO_Get_Or_Result(VariableValue right);

        public abstract VariableValue SO_Get_IsEqual_Result(VariableValue right);

        public abstract VariableValue SO_Get_IsNotEqual_Result(VariableValue right);

        public abstract VariableValue SO_Get_IsSmaller_Result(VariableValue right);

        public abstract VariableValue SO_Get_IsGreater_Result(VariableValue right);

        public abstract VariableValue SO_Get_IsEqSmaller_Result(VariableValue right);
        public abstract VariableValue SO_Get_IsEqGreater_Result(VariableValue right);


        /// <summary>
        /// Compound assignments receive the owning VariableValue as me so they can update it;
        /// VariableValue.PlusEqual and MinusEqual ignore the returned value and return left.
        /// </summary>
        public abstract VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right);

        public abstract VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right);

        /// <summary>
        /// Called by VariableValue.ImportContent to copy content into a non-reference target after
        /// the implicit cast check has passed.
        /// </summary>
        public abstract VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right);

        /// <summary>
        /// The me argument is the VariableValue wrapping this inner value, and a successful cast
        /// returns a VariableValue through castedValue.
        /// </summary>
        public abstract bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue);
        public abstract bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue);
        public abstract object GetInnerValue();
        /// <summary>
        /// Takes the raw content as object, so each subclass casts it to its own storage type;
        /// CCArray expects a VariableValue array.
        /// </summary>
        public abstract void SetInnerValue(object newValue);
        #endregion Operators
    }
}
