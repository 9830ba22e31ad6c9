/*
 * Exposes an in-memory byte stream to scripts as a reference value. A new instance has no stream
 * and holds the null address "*0". The script call "_initialise" creates an empty MemoryStream and
 * gives the object a fresh GUID address; only after that do Length, Position, Flush, ReadInt and
 * WriteInt reach a stream. Reads and writes share one stream position, so a script writes, moves
 * Position back, then reads. Equality and casts work on the address string, not on the stream
 * contents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using BrileDex.Evaluable;
using BrileDex.Exceptions;

namespace RalveTra.CCTypes
{
    public class CCMemoryStream : CCRefBase
    {
        /// <summary>
        /// The backing stream: null until _initialise or SetInnerValue runs, and set back to null
        /// by InitDefault.
        /// </summary>
        private MemoryStream _values;

        /// <summary>
        /// Reports the type name of the definition given to the constructor, not a fixed name.
        /// </summary>
        public override string TypeName => _valueType.TypeName;

        /// <summary>
        /// Returns to the unassigned state, with the null address and no stream, so the value
        /// compares equal to other null references.
        /// </summary>
        public override void InitDefault()
        {
            _memoryAddress = "*0";
            _values = null;
        }

        public CCMemoryStream(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        /// <summary>
        /// Serves the two readable properties, whose script names are the MemoryStream member names
        /// "Length" and "Position"; both come back as a long. Example: after one WriteInt on a
        /// fresh stream, both read 4.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == nameof(_values.Length))
            {
                return new VariableValue(new CCLong(new ValueTypeDef("long")) { LongValue = _values.Length });
            }

            if (name == nameof(_values.Position))
            {
                return new VariableValue(new CCLong(new ValueTypeDef("long")) { LongValue = _values.Position });
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only Position can be assigned, converted with CastToLong. MemoryStream rejects a
        /// negative position with ArgumentOutOfRangeException but accepts one past the end.
        /// </summary>
        public override VariableValue Set(string name, VariableValue value, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == nameof(_values.Position))
            {
                var newpos = value.CastToLong();
                _values.Position = newpos;
                return null;
            }

            throw new NotImplementedException();
        }

        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                OnInitialise(parameters, evaluator, ct, threadId);
                return null;
            }

            // Flush on a MemoryStream writes nothing out; the call only returns null to the
            // script.
            if (functionName == nameof(_values.Flush))
            {
                _values.Flush();
                return null;
            }

            if (functionName == "ReadInt")
            {
                CCInt result;
                // leaveOpen is true, so disposing the reader at the end of the block leaves the
                // shared stream open. ReadInt32 takes four little-endian bytes at Position and
                // advances it by four; with fewer than four bytes left it throws
                // EndOfStreamException.
                using (var writer = new BinaryReader(_values, Encoding.UTF8, true))
                {
                    var b = writer.ReadInt32();
                    result = new CCInt(new ValueTypeDef("int")) { IntValue = b };
                }

                return new VariableValue(result);
            }

            if (functionName == "WriteInt")
            {
                var t = parameters[0].Value.CastToInt();
                // Writes four little-endian bytes at Position, advances it by four and grows
                // Length when writing at the end. Example: on a fresh stream WriteInt(7) leaves
                // Position at 4, so Position must be set to 0 before ReadInt returns 7.
                using (var writer = new BinaryWriter(_values, Encoding.UTF8, true))
                {
                    writer.Write(t);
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


        /// <summary>
        /// Ignores its parameters. Each call replaces any existing stream with an empty one and
        /// assigns a new GUID address, so the object stops matching values that hold its old
        /// address.
        /// </summary>
        private void OnInitialise(List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _values = new MemoryStream();
        }


        /// <summary>
        /// Identity test: true only for another reference-typed value whose address string matches;
        /// null or non-reference values give false.
        /// </summary>
        public override bool Equals(IInnerVariableValue other)
        {
            if (other == null) return false;
            if (other.DataType != EEngineDataType.Reference) return false;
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
        /// The first test applies when the right side has the same type name: it casts that value
        /// to CCMemoryStream and compares addresses. The second test covers a right side of another
        /// type, such as the null value, when both addresses are "*0". Example: an unassigned
        /// stream compared with null yields true, and two streams from separate _initialise calls
        /// yield false because their GUIDs differ.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var boolRes = new CCBool(new ValueTypeDef("bool"));
            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCMemoryStream)right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                boolRes.BoolValue = true;
                return new VariableValue(boolRes);
            }

            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                boolRes.BoolValue = true;
                return new VariableValue(boolRes);
            }

            boolRes.BoolValue = false;
            return new VariableValue(boolRes);
        }

        /// <summary>
        /// Same two tests as the equality operator, with the results inverted.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var boolRes = new CCBool(new ValueTypeDef("bool"));
            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCMemoryStream)right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                boolRes.BoolValue = false;
                return new VariableValue(boolRes);
            }

            if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                boolRes.BoolValue = false;
                return new VariableValue(boolRes);
            }

            boolRes.BoolValue = true;
            return new VariableValue(boolRes);
        }

        /// <summary>
        /// First checks, by address, that me wraps this very object. The cast then succeeds only
        /// when the target type name equals this value's type name, and it returns me unchanged;
        /// any other target returns false with a null result.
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
        /// Returns the live stream this value holds, so changes made through it show up in the
        /// script value.
        /// </summary>
        public override object GetInnerValue()
        {
            return _values;
        }

        /// <summary>
        /// Takes the given object as the stream (the cast throws for anything that is not a
        /// MemoryStream) and assigns a new GUID address.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _values = ((MemoryStream)newValue);
        }
    }
}
