/*
 * Wraps a System.Diagnostics.Stopwatch as a script reference type whose identity is a memory
 * address string, where "*0" stands for a null reference. A new or defaulted instance holds "*0"
 * and no stopwatch. The script-level _initialise call gives it a fresh GUID address and a new
 * Stopwatch, and the Start, Stop, Reset, Restart and property reads drive that stopwatch.
 * Equality, both equality operators and casts compare by address and type name, so two variables
 * are equal only when they refer to the same stopwatch.
 */
using System.Collections.Generic;
using System.Diagnostics;
using BrileDex.Evaluable;
using BrileDex.Exceptions;
using System;
using System.Threading;

namespace RalveTra.CCTypes
{
    class CCStopwatch : CCRefBase
    {
        /// <summary>
        /// The underlying timer; it stays null until _initialise or SetInnerValue runs, so Get and
        /// the timer calls in Process need one of those first.
        /// </summary>
        private Stopwatch _values;

        private readonly ValueTypeDef _elementTypeDef;

        public override string TypeName { get => _valueType.TypeName; }

        /// <summary>
        /// Turns the instance back into a null reference: the address returns to "*0" and the timer
        /// is dropped.
        /// </summary>
        public override void InitDefault()
        {
            _memoryAddress = "*0";
            _values = null;
        }

        public CCStopwatch(ValueTypeDef valueType) : base(valueType)
        {
            _dataType = EEngineDataType.Reference;
            _memoryAddress = "*0";
        }

        /// <summary>
        /// Each read builds a new long or bool value holding the timer's state at that moment, so
        /// later changes to the timer do not alter values already read. Unknown names throw
        /// NotImplementedException.
        /// </summary>
        public override VariableValue Get(string name, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (name == "ElapsedMilliseconds")
            {
                return new VariableValue(new CCLong(new ValueTypeDef("long"))
                {
                    LongValue = _values.ElapsedMilliseconds
                });
            }

            if (name == "ElapsedTicks")
            {
                return new VariableValue(new CCLong(new ValueTypeDef("long"))
                {
                    LongValue = _values.ElapsedTicks
                });
            }

            if (name == "IsRunning")
            {
                return new VariableValue(new CCBool(new ValueTypeDef("bool"))
                {
                    BoolValue = _values.IsRunning
                });
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// _initialise is the construction hook; the other names forward to the Stopwatch methods
        /// of the same name and return null. Unknown names throw NotImplementedException.
        /// </summary>
        public override VariableValue Process(string functionName, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (functionName == "_initialise")
            {
                OnInitialise(parameters, evaluator, ct, threadId);
                return null;
            }

            if (functionName == "Start")
            {
                _values.Start();
                return null;
            }

            if (functionName == "Stop")
            {
                _values.Stop();
                return null;
            }

            if (functionName == "Reset")
            {
                _values.Reset();
                return null;
            }

            if (functionName == "Restart")
            {
                _values.Restart();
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
        /// A new GUID gives each constructed stopwatch its own identity, which the equality members
        /// compare; parameters are ignored.
        /// </summary>
        private void OnInitialise(List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _values = new Stopwatch();
        }

        /// <summary>
        /// Two values are equal when both are references with the same address, whatever their
        /// concrete types; null or non-reference values are never equal.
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
        /// True when both sides have the same type name and address, or when both addresses are
        /// "*0". The cast to CCStopwatch runs only after the type names match, because &amp;&amp;
        /// stops at the first false.
        /// </summary>
        public override VariableValue SO_Get_IsEqual_Result(VariableValue right)
        {
            var resultVal = new CCBool(new ValueTypeDef("bool"));

            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCStopwatch)right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                resultVal.BoolValue = true;
                return new VariableValue(resultVal);
            }
            else if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                resultVal.BoolValue = true;
                return new VariableValue(resultVal);
            }
            else
            {
                resultVal.BoolValue = false;
                return new VariableValue(resultVal);
            }
        }

        /// <summary>
        /// The exact negation of SO_Get_IsEqual_Result, using the same two matching cases.
        /// </summary>
        public override VariableValue SO_Get_IsNotEqual_Result(VariableValue right)
        {
            var resultVal = new CCBool(new ValueTypeDef("bool"));

            if (ValueType.TypeName == right.TypeDef.TypeName && ((CCStopwatch)right.GetInnerVariable())._memoryAddress == _memoryAddress)
            {
                resultVal.BoolValue = false;
                return new VariableValue(resultVal);
            }
            else if (_memoryAddress == "*0" && "*0" == right.GetInnerVariable().MemoryAddress)
            {
                resultVal.BoolValue = false;
                return new VariableValue(resultVal);
            }
            else
            {
                resultVal.BoolValue = true;
                return new VariableValue(resultVal);
            }
        }

        /// <summary>
        /// Like the implicit cast, this accepts only the stopwatch's own type name and returns me
        /// itself, so no copy is made. Any other target yields false with a null output, after
        /// checking that me wraps this instance.
        /// </summary>
        public override bool SO_TryCastImplicit(ValueTypeDef typeDef, VariableValue me, out VariableValue castedValue)
        {
            if (me.GetInnerVariable().MemoryAddress != MemoryAddress)
            {
                throw new CCInternalValidationFailureException("Invalid parent reference!");
            }

            castedValue = null;

            if (typeDef.TypeName == this.ValueType.TypeName)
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

            if (typeDef.TypeName == this.ValueType.TypeName)
            {
                castedValue = me;
                return true;
            }

            return false;
        }

        public override object GetInnerValue()
        {
            return _values;
        }

        /// <summary>
        /// A replaced timer gets a new GUID address, so it no longer compares equal to references
        /// taken before the replacement; a non-Stopwatch object fails the cast.
        /// </summary>
        public override void SetInnerValue(object newValue)
        {
            _memoryAddress = Guid.NewGuid().ToString();
            _values = (Stopwatch)newValue;
        }
    }
}
