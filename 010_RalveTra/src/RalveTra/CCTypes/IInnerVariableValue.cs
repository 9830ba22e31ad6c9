/*
 * Declares the contract for a variable's underlying value: calling its functions, reading and
 * writing its members, converting to and from CLR types, and producing operator results, mostly as
 * VariableValue. Instance and static forms come in pairs, the static ones also taking an exact
 * ValueTypeDef. Member and function calls each take an Evaluator, a CancellationToken and a thread
 * id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;


namespace RalveTra.CCTypes
{
    /// <summary>
    /// Implementers must supply Equals against another IInnerVariableValue, as IEquatable requires.
    /// </summary>
    public interface IInnerVariableValue : IEquatable<IInnerVariableValue>
    {

        // **********CORE**********
        ValueTypeDef ValueType { get; }
        /// <summary>
        /// Runs the named function with the given parameters and hands back its result as a
        /// VariableValue.
        /// </summary>
        VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId);
        VariableValue ProcessStatic(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType);
        VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId);
        VariableValue GetStatic(string name, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType);

        /// <summary>
        /// Set returns a VariableValue to the caller rather than nothing.
        /// </summary>
        VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId);
        VariableValue SetStatic(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId, ValueTypeDef exactType);

        /// <summary>
        /// Each of the eight CastTo methods has a From counterpart that takes the same CLR type as
        /// input and returns nothing.
        /// </summary>
        string CastToString();
        int CastToInt();
        double CastToDouble();
        DateTime CastToDatetime();
        TimeSpan CastToTimeSpan();
        float CastToFloat();
        long CastToLong();
        bool CastToBool();
        void FromString(string value);
        void FromInt(int value);
        void FromLong(long value);
        void FromDouble(double value);
        void FromDatetime(DateTime value);
        void FromTimeSpan(TimeSpan value);
        void FromFloat(float value);
        void FromBool(bool value);

        // **********INTERFACE**********
        string TypeName { get; }
        void Read(string value);
        void InitDefault();

        // **********FUNCTIONS**********
        EEngineDataType DataType { get; }
        /// <summary>
        /// MemoryAddress is the only property here with a setter, so callers can reassign it.
        /// </summary>
        string MemoryAddress { get; set; }
        /// <summary>
        /// Binary operator hooks receive only the right operand as a parameter.
        /// </summary>
        VariableValue SO_Get_Plus_Result(VariableValue right);

        VariableValue SO_Get_Minus_Result(VariableValue right);

        VariableValue SO_Get_Divide_Result(VariableValue right);

        VariableValue SO_Get_Multiply_Result(VariableValue right);

        VariableValue SO_Get_Modulo_Result(VariableValue right);

        VariableValue SO_Get_Power_Result(VariableValue right);

        /// <summary>
        /// Not is the only operator hook that takes no operand.
        /// </summary>
        VariableValue SO_Get_Not_Result();

        VariableValue SO_Get_And_Result(VariableValue right);

        VariableValue SO_Get_Or_Result(VariableValue right);

        VariableValue SO_Get_IsEqual_Result(VariableValue right);

        VariableValue SO_Get_IsNotEqual_Result(VariableValue right);

        VariableValue SO_Get_IsSmaller_Result(VariableValue right);

        VariableValue SO_Get_IsGreater_Result(VariableValue right);

        VariableValue SO_Get_IsEqSmaller_Result(VariableValue right);

        VariableValue SO_Get_IsEqGreater_Result(VariableValue right);

        /// <summary>
        /// Compound assignment hooks take me, a VariableValue, in addition to right.
        /// </summary>
        VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right);

        VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right);

        VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right);

        void Increment();

        void Decrement();

        /// <summary>
        /// Returns whether a cast to typeDef succeeded, with the converted value in castedValue.
        /// </summary>
        bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue);

        bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue);

        /// <summary>
        /// The raw value is passed as object, so callers must know which runtime type to expect.
        /// </summary>
        object GetInnerValue();
        void SetInnerValue(object newValue);
    }
}
