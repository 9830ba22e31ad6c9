/*
 * Recognises and reads a module-level variable declaration made of optional attributes, a type and
 * a name, followed by either the end of the line or an assignment. Read builds a NamedVariable
 * whose value is created from the declared type and then either set to its default or filled from
 * the evaluated initialiser expression.
 */
using BrileDex.CodeStructure;
using BrileDex.CodeStructure.SelfParsers;
using BrileDex.Evaluable;
using BrileDex.FlowParsers.FlowParserHelpers;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.FlowParsers.ModuleLevel
{
    public static class VariableDefinition
    {
        public static bool IsStart(CodeBlock codeBlock, CodeFlow codeFlow)
        {
            int scopedPosition = codeBlock.StartPosition;
            AttributesReader.Skip(codeBlock, codeFlow, ref scopedPosition);

            if (codeBlock.StopPosition - scopedPosition < 1)
            {
                return false;
            }
            if (!TypeReader.Skip(codeBlock, codeFlow, ref scopedPosition))
            {
                return false;
            }
            if (codeFlow.Get(scopedPosition).CodePartType != CodePartType.Name_Of_Variable)
            {
                return false;
            }
            // IsStart decides by what follows the name. When fewer than two positions remain
            // before StopPosition, the next token must be a LineStop; otherwise it must be
            // Operator_Assign. With the name at 1 and StopPosition 2, a LineStop at 2 is required.
            if (codeBlock.StopPosition - scopedPosition < 2)
            {
                return codeFlow.Get(scopedPosition + 1).CodePartType == CodePartType.LineStop;
            }
            return codeFlow.Get(scopedPosition + 1).CodePartType == CodePartType.Operator_Assign;
        }

        public static NamedVariable Read(CodeBlock codeBlock, CodeFlow codeFlow, Evaluator evaluator, CancellationToken ct, String threadId)
        {
            int scopedPosition = codeBlock.StartPosition;
            
            AttributesReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref scopedPosition, out List<String> globalAttributes);
            
            NamedVariable namedVariable = new NamedVariable();
            TypeReader.Read(codeBlock, codeFlow, evaluator, ct, threadId, ref scopedPosition, out ValueTypeDef typeDef);
            
            namedVariable.Value = VariableValue.Create(typeDef);
            namedVariable.Name = codeFlow.Get(scopedPosition).String;
            namedVariable.Attributes = globalAttributes;
            namedVariable.Validate();

            // Without an assignment after the name, the typed value takes its default and nothing
            // is evaluated.
            if (codeFlow.Get(scopedPosition + 1).CodePartType != CodePartType.Operator_Assign)
            {
                namedVariable.Value.InitDefault();
                return namedVariable;
            }

            EvExpression evExpression = new EvExpression();
            List<IEvaluable> evaluables = new List<IEvaluable>();
            // The initialiser runs from two past the name, which skips the assignment operator, up
            // to StopPosition. Its terms are gathered into one EvExpression.
            Expression.TryRead(scopedPosition + 2, codeBlock.StopPosition, codeFlow, evaluator, ct, threadId, evaluables);
            for (int idx = 0; idx < evaluables.Count; idx++)
            {
                evExpression.AddTerm(evaluables[idx]);
            }

            // OnlyStatics is saved and restored around evaluation, so the evaluator's setting is
            // unchanged for the caller.
            Boolean oldValue = evaluator.OnlyStatics;
            VariableValue variableValue = evExpression.Evaluate(evaluator, ct, threadId);
            evaluator.OnlyStatics = oldValue;

            // The evaluated result is not stored directly; ImportContent combines it with the
            // value created from the declared type.
            namedVariable.Value = VariableValue.ImportContent(namedVariable.Value, variableValue);

            return namedVariable;
        }
    }
}
