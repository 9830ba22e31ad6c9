/*
 * Builds array values for the script functions array(...) and array_alloc(...). Process picks a
 * handler from the prefix of the call signature. Both handlers build a type whose first dimension
 * is the new element count, followed by the element type's own dimensions. They create the value
 * from that type and give the array a fresh GUID string as its memory address. array then fills
 * the slots from the arguments, while array_alloc leaves the slots as they were created.
 */
using System;
using System.Collections.Generic;
using RalveTra;
using RalveTra.CCTypes;
using System.Threading;
using BrileDex.Evaluable;

namespace BrileDex.Extensions
{
    public static class ArrayExtension
    {
        /// <summary>
        /// Each prefix includes the opening parenthesis, so a signature such as "array_alloc(..."
        /// never matches the "array(" test.
        /// </summary>
        public static VariableValue Process(string signature, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            if(signature.StartsWith("array("))
            {
                return Process_array(signature, parameters, evaluator, ct, threadId);
            }
            else if (signature.StartsWith("array_alloc("))
            {
                return Process_array_alloc(signature, parameters, evaluator, ct, threadId);
            }

            throw new Exception("Unkown expression in call for: " + signature);
        }

        public static VariableValue Process_array(string signature, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // With no arguments there is no first argument to take the element type from, so a
            // void value is returned instead of an array.
            if (parameters.Count == 0)
                return VariableValue.Create(new ValueTypeDef("void"));
            // The first argument fixes the element type for the whole array. For array(1, 2, 3)
            // the outer dimension is 3. If the first argument is itself an array, its own
            // dimensions follow the new outer one.
            ValueTypeDef contentDef = parameters[0].Value.TypeDef;
            List<List<VariableValue>> dimensions = new List<List<VariableValue>>()
            {
                new List<VariableValue>()
                {
                    new VariableValue(new CCInt(new ValueTypeDef("int")) { IntValue = parameters.Count })
                }
            };
            dimensions.AddRange(parameters[0].Value.TypeDef.GetDimensions());
            VariableValue ret = VariableValue.Create(new ValueTypeDef(contentDef.InnerDataType.ToString(), dimensions, parameters[0].Value.TypeDef.GetGenericsUsed()));
            var ret_ = (CCArray)ret.GetInnerVariable();
            ret_.MemoryAddress = Guid.NewGuid().ToString();
            // Slot i receives the content of argument i through ImportContent, which is given both
            // the slot's current value and the argument.
            for (int i = 0; i < ret_.ValueAsArray.Length; i++)
            {
                ret_.ValueAsArray[i] = VariableValue.ImportContent(ret_.ValueAsArray[i], parameters[i].Value);
            }
            return ret;
        }

        public static VariableValue Process_array_alloc(string signature, List<FunctionCallParameter> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            // Argument 0 is a type-name string and argument 1 is the element count, so
            // array_alloc("int", 4) gives an int array whose first dimension is 4.
            var contentType = ValueTypeDef.ParseTypeName(parameters[0].Value.CastToString(), evaluator, ct, threadId);

            List<List<VariableValue>> dimensions = new List<List<VariableValue>>()
            {
                new List<VariableValue>()
                {
                    new VariableValue(new CCInt(new ValueTypeDef("int")) { IntValue = parameters[1].Value.CastToInt() })
                }
            };
            dimensions.AddRange(contentType.GetDimensions());
            var ret = VariableValue.Create(new ValueTypeDef(contentType.InnerDataType.ToString(), dimensions, contentType.GetGenericsUsed()));
            var arr = (CCArray)ret.GetInnerVariable();
            arr.MemoryAddress = Guid.NewGuid().ToString();
            return ret;
        }
    }
}
