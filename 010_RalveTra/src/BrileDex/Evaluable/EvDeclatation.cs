/*
 * Evaluates a variable declaration node by asking the evaluator to declare a variable of TypeDef
 * named Name with an empty list, and returns the resulting value inside a call-stack log entry; if
 * cancellation is requested first it returns null.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System.Collections.Generic;
using System.Threading;

namespace BrileDex.Evaluable
{
	public class EvDeclatation : IEvaluable
	{
		public ValueTypeDef TypeDef { get; set; }
		public string Name { get; set; }
		public string DebugInfo { get { return "DECLARATION: " + TypeDef.TypeName + " " + Name; } }

		public void AutoBind() { }

		public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
		{
			if (ct.IsCancellationRequested) return null;
			string callsStackEntryId = CallsStack.Instance.Log("Variable declaration: " + Name + " " + TypeDef.TypeName, ct, threadId);

			VariableValue varVal = evaluator.DeclareFunctionVariable(TypeDef, Name, new List<string>(), ct, threadId);

			CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
			return varVal;
		}
	}
}
