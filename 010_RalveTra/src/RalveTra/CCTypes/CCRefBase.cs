/*
 * Supplies default behaviour for reference-typed values, which CCMemoryStream and CCScript build
 * on. Identity is the memory address string: two values are equal exactly when their addresses
 * match, whatever their type names, so two unassigned references holding "*0" are equal. Content
 * import is refused because a reference has to be copied as a reference. Date and time casts are
 * refused with an evaluation error. The remaining members throw, so each derived type overrides
 * the properties, calls, casts and operators it supports.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    public class CCRefBase : CCBase
    {
        /// <summary>
        /// Only passes the type definition on; CCMemoryStream and CCScript set the data type and
        /// the starting "*0" address in their own constructors.
        /// </summary>
        public CCRefBase(ValueTypeDef valueType) : base(valueType)
        {

        }

        public override bool CastToBool()
        {
            throw new NotImplementedException();
        }

        public override double CastToDouble()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Date and time casts raise CCEvaluationException, which carries a readable message,
        /// unlike the other casts here.
        /// </summary>
        public override DateTime CastToDatetime()
        {
            throw new CCEvaluationException($"Operation not supported by data type {nameof(DateTime)}");
        }

        public override TimeSpan CastToTimeSpan()
        {
            throw new CCEvaluationException($"Operation not supported by data type {nameof(TimeSpan)}");
        }

        public override float CastToFloat()
        {
            throw new NotImplementedException();
        }

        public override int CastToInt()
        {
            throw new NotImplementedException();
        }

        public override long CastToLong()
        {
            throw new NotImplementedException();
        }

        public override string CastToString()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// CCMemoryStream and CCScript replace this with a test that requires a reference data type
        /// and a matching address.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            throw new NotImplementedException();
        }

        public override void FromBool(bool value)
        {
            throw new NotImplementedException();
        }

        public override void FromDouble(double value)
        {
            throw new NotImplementedException();
        }

        public override void FromDatetime(DateTime value)
        {
            throw new NotImplementedException();
        }

        public override void FromTimeSpan(TimeSpan value)
        {
            throw new NotImplementedException();
        }

        public override void FromFloat(float value)
        {
            throw new NotImplementedException();
        }

        public override void FromInt(int value)
        {
            throw new NotImplementedException();
        }

        public override void FromLong(long value)
        {
            throw new NotImplementedException();
        }

        public override void FromString(string value)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override void InitDefault()
        {
            throw new NotImplementedException();
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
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

        public override void Read(string value)
        {
            throw new NotImplementedException();
        }

        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Plus_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Minus_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Divide_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Multiply_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Modulo_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Power_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Not_Result()
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_And_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_Or_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares the address strings only, with no type check. Example: two references from
        /// separate initialisations hold different GUID strings and compare false, while two
        /// unassigned references both hold "*0" and compare true.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var boolRes = new CCBool(new ValueTypeDef("bool"));

            if (_memoryAddress == right.GetInnerVariable().MemoryAddress)
            {
                boolRes.BoolValue = true;
                return new VariableValue(boolRes);
            }

            boolRes.BoolValue = false;
            return new VariableValue(boolRes);
        }

        /// <summary>
        /// Exact negation of the equality operator, using the same address test.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var boolRes = new CCBool(new ValueTypeDef("bool"));
            if (_memoryAddress == right.GetInnerVariable().MemoryAddress)
            {
                boolRes.BoolValue = false;
                return new VariableValue(boolRes);
            }

            boolRes.BoolValue = true;
            return new VariableValue(boolRes);
        }

        public override VariableValue SO_Get_IsSmaller_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsGreater_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsEqSmaller_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_IsEqGreater_Result(VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_PlusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new NotImplementedException();
        }

        public override VariableValue SO_Get_MinusEqual_Result(VariableValue me, VariableValue right)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Assigning by content is not supported for references, and the message tells the script
        /// author to copy the reference instead.
        /// </summary>
        public override VariableValue SO_Get_ImportContent_Result(VariableValue me, VariableValue right)
        {
            throw new CCEvaluationException("Reference types cannot import content, use reference copy instead!");
        }

        /// <summary>
        /// Casts have no default here; CCMemoryStream and CCScript each check the parent reference
        /// and the target type name themselves.
        /// </summary>
        public override bool SO_TryCastExplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            throw new NotImplementedException();
        }

        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// No default inner value here, because the inner object differs by type: a MemoryStream in
        /// CCMemoryStream and a string in CCScript.
        /// </summary>
        public override object GetInnerValue()
        {
            throw new NotImplementedException();
        }

        public override void SetInnerValue(object newValue)
        {
            throw new NotImplementedException();
        }
    }
}
