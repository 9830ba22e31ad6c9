/*
 * Applies a unary operator ("!", "-" or "+") to the value of an inner expression. The inner value
 * is evaluated with OnlyStatics saved and restored, reference values are rejected, and then the
 * operator and the value's InnerDataType select one case. Only bool supports "!", and only int,
 * long, float and double support "-" and "+". Every other combination, and any other operator
 * string, throws NotSupportedException.
 */
using RalveTra;
using RalveTra.CCTypes;
using System;
using System.Threading;

namespace BrileDex.Evaluable
{
    public class EvSignedValue : IEvaluable
    {
        public IEvaluable Value { get; set; }

        public string Operator { get; set; }

        /// <summary>
        /// Prints the operator directly before the operand's DebugInfo, for example "SIGNED-VALUE
        /// Value: -" followed by the operand text.
        /// </summary>
        public string DebugInfo { get { return "SIGNED-VALUE Value: " + Operator + Value.DebugInfo; } }

        public void AutoBind()
        {
        }

        public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;
            var onlyStatics = evaluator.OnlyStatics;
            var valueToConvert = Value.Evaluate(evaluator, ct, threadId);
            if (ct.IsCancellationRequested)
                return null;
            evaluator.OnlyStatics = onlyStatics;
            // References are rejected before the type switch with a plain Exception instead of
            // NotSupportedException. Exceptions thrown here leave Evaluate, where an enclosing
            // script try block in EvTryCatchFinally catches them.
            if (valueToConvert.IsRefernce)
                throw new Exception("Reference values cannot be signed!");


            switch (Operator)
            {

                case "!":
                    switch (valueToConvert.TypeDef.InnerDataType)
                    {

                        case EEngineDataType.@void:
                            throw new NotSupportedException();
                        case EEngineDataType.@string:
                            throw new NotSupportedException();
                        case EEngineDataType.@int:
                            throw new NotSupportedException();
                        case EEngineDataType.@long:
                            throw new NotSupportedException();
                        case EEngineDataType.@float:
                            throw new NotSupportedException();

                        // Logical not builds a new bool value. Example: true gives a new CCBool
                        // holding false, and the operand itself is left unchanged.
                        case EEngineDataType.@bool:
                            var boolRes = new CCBool(new ValueTypeDef("bool"));
                            boolRes.BoolValue = !valueToConvert.CastToBool();
                            return new VariableValue(boolRes); 
                        case EEngineDataType.@double:
                            throw new NotSupportedException();

                        case EEngineDataType.datetime:
                            throw new NotSupportedException();

                        case EEngineDataType.timespan:
                            throw new NotSupportedException();

                        case EEngineDataType.Serialized:
                            throw new NotSupportedException();

                        default:
                            throw new NotSupportedException();
                    }


                case "-":
                    switch (valueToConvert.TypeDef.InnerDataType)
                    {

                        case EEngineDataType.@void:
                            throw new NotSupportedException();
                        case EEngineDataType.@string:
                            throw new NotSupportedException();

                        // Negation multiplies by -1 in the operand's own type and returns a new
                        // value object. Example: int 5 gives a new CCInt holding -5, and the same
                        // pattern applies to long, float and double.
                        case EEngineDataType.@int:
                            var intRes = new CCInt(new ValueTypeDef("int"));
                            intRes.IntValue = -1 * valueToConvert.CastToInt();
                            return new VariableValue(intRes); 

                        case EEngineDataType.@long:
                            var longRes = new CCLong(new ValueTypeDef("long"));
                            longRes.LongValue = -1L * valueToConvert.CastToLong();
                            return new VariableValue(longRes); 
                        case EEngineDataType.@float:
                            var floatRes = new CCFloat(new ValueTypeDef("float"));
                            floatRes.FloatValue = -1f * valueToConvert.CastToFloat();
                            return new VariableValue(floatRes); 
                        case EEngineDataType.@bool:
                            throw new NotSupportedException();
                        case EEngineDataType.@double:
                            var doubleRes = new CCDouble(new ValueTypeDef("double"));
                            doubleRes.DoubleValue = -1d * valueToConvert.CastToDouble();
                            return new VariableValue(doubleRes); 

                        case EEngineDataType.datetime:
                            throw new NotSupportedException();

                        case EEngineDataType.timespan:
                            throw new NotSupportedException();

                        case EEngineDataType.Serialized:
                            throw new NotSupportedException();

                        default:
                            throw new NotSupportedException();
                    }

                case "+":
                    switch (valueToConvert.TypeDef.InnerDataType)
                    {

                        case EEngineDataType.@void:
                            throw new NotSupportedException();
                        case EEngineDataType.@string:
                            throw new NotSupportedException();

                        // Unary plus on a number returns the operand's own VariableValue instance;
                        // no new object is created.
                        case EEngineDataType.@int:
                            return valueToConvert;

                        case EEngineDataType.@long:
                            return valueToConvert;
                        case EEngineDataType.@float:
                            return valueToConvert;
                        case EEngineDataType.@bool:
                            throw new NotSupportedException();
                        case EEngineDataType.@double:
                            return valueToConvert;

                        case EEngineDataType.datetime:
                            throw new NotSupportedException();

                        case EEngineDataType.timespan:
                            throw new NotSupportedException();

                        case EEngineDataType.Serialized:
                            throw new NotSupportedException();

                        default:
                            throw new NotSupportedException();
                    }

                // Any operator text other than the three handled above throws.
                default:
                    throw new NotSupportedException();
            }


        }

    } 
}
