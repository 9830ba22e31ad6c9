/*
 * Evaluates static member access on a type, such as "Type.member" or "Type.func(args)", and the
 * assignment form "Type.member = right". The master is not an object value but a fresh
 * VariableValue built from the EvType's ValueTypeDef. Members are reached through GetStatic,
 * SetStatic and ProcessStatic, each given that type definition. Argument evaluation, the
 * OnlyStatics save and restore, Out/InOut write-back, the "_getByIndex" to "_setByIndex" rewrite
 * and CallsStack logging follow the same order as in EvDotMember.
 */
using System;
using System.Collections.Generic;
using BrileDex.Diagnostics;
using RalveTra;
using System.Threading;
using BrileDex.Extensions;

namespace BrileDex.Evaluable
{
	public class EvDotMemberT : IEvaluable
	{
		/// <summary>
		/// Must be an EvType: both methods read its ValueTypeDef through an "as" cast, which yields
		/// null for any other node.
		/// </summary>
		public IEvaluable MasterObject { get; set; }
		public IEvaluable MemberFunction { get; set; }

		public string DebugInfo { get { return MasterObject.DebugInfo + "->" + MemberFunction.DebugInfo; } }

		public void AutoBind() { }

		/// <summary>
		/// Returns null when cancelled, VariableValue.Void after runtime errors in argument
		/// evaluation, and otherwise the result of the static get or call.
		/// </summary>
		public VariableValue Evaluate(Evaluator evaluator, CancellationToken ct, string threadId)
		{
			if (ct.IsCancellationRequested) return null;
			string callsStackEntryId = CallsStack.Instance.Log("Evaluating accessor", ct, threadId);
			// The master carries only the type definition and is not the result of evaluating
			// MasterObject.
			VariableValue master = new VariableValue((MasterObject as EvType).ValueTypeDef);
			bool onlyStatics = evaluator.OnlyStatics;         // Keeping original value
			VariableValue retVal;

			// MasterObject is still evaluated but its result is discarded; OnlyStatics is restored
			// right after because that evaluation may change it.
			MasterObject.Evaluate(evaluator, ct, threadId);
			if (ct.IsCancellationRequested)
			{
				CallsStack.Instance.LogCanceled(callsStackEntryId, ct, threadId);
				return null;
			}
			evaluator.OnlyStatics = onlyStatics;

			if (!(MemberFunction is EvFunction))
			{
				EvVariable evVar = MemberFunction as EvVariable;
				{   // This a property get operation
					// GetStatic receives the resolved member name together with the master's own
					// TypeDef.
					retVal = master.GetStatic(evaluator.SolveName(evVar.Name, ct, threadId), evaluator, ct, threadId, master.TypeDef);
					CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
					return retVal;
				}
			}

			EvFunction evFunc = MemberFunction as EvFunction;
			List<FunctionCallParameter> callParameters = new List<FunctionCallParameter>();
			// One parameter is added per raw argument, in order, keeping indices aligned with
			// evFunc.CallParameters for the write-back loop.
			foreach (FunctionCallRawParameter parameter in evFunc.CallParameters)
			{
				FunctionCallParameter fCallParameter = new FunctionCallParameter();

				{   // Evaluate parameter name
					if (parameter.EvaluableName != null)
					{
						onlyStatics = evaluator.OnlyStatics;
						fCallParameter.Name = parameter.EvaluableName.Evaluate(evaluator, ct, threadId).CastToString();
						if (ct.IsCancellationRequested)
						{
							CallsStack.Instance.LogCanceled(callsStackEntryId, ct, threadId);
							return null;
						}
						evaluator.OnlyStatics = onlyStatics;
					}

					// A runtime error stops argument evaluation and makes the call return Void.
					if (evaluator.HasRuntimeErrors)
					{
						CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
						return VariableValue.Void;
					}
				}

				{   // Evaluate parameter's value
					onlyStatics = evaluator.OnlyStatics;
					fCallParameter.Value = parameter.EvaluableValue.Evaluate(evaluator, ct, threadId);
					if (ct.IsCancellationRequested)
					{
						CallsStack.Instance.LogCanceled(callsStackEntryId, ct, threadId);
						return null;
					}
					evaluator.OnlyStatics = onlyStatics;

					if (evaluator.HasRuntimeErrors)
					{
						CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
						return VariableValue.Void;
					}
				}

				fCallParameter.Attributes = parameter.Attributes;
				fCallParameter.Analyse();
				callParameters.Add(fCallParameter);
			}

			// The static call receives the type definition as its last argument, in the same way
			// as GetStatic above.
			retVal = master.ProcessStatic(evFunc.FunctionName, callParameters, evaluator, ct, threadId, master.TypeDef);
			// Out and InOut arguments are assigned back by evaluating "<original argument
			// expression> = <value after the call>"; for example, Type.f(out x) with the parameter
			// holding 7 afterwards evaluates "x = 7".
			for (int i = 0; i < callParameters.Count; i++)
			{
				if (callParameters[i].Direction == EParameterDirection.Out ||
					callParameters[i].Direction == EParameterDirection.InOut)
				{
					EvExpression expression = new EvExpression();
					EvValue value = new EvValue();

					expression.AddTerm(evFunc.CallParameters[i].EvaluableValue);
					expression.AddOperator("=");
					value.Value = callParameters[i].Value;
					expression.AddTerm(value);

					expression.Evaluate(evaluator, ct, threadId);
					if (ct.IsCancellationRequested)
					{
						CallsStack.Instance.LogCanceled(callsStackEntryId, ct, threadId);
						return null;
					}
				}
			}

			CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
			return retVal;
		}

		/// <summary>
		/// Special Evaluation form used when an expression is used like "left.field = right" or "left.prop(x, y) = right"
		/// </summary>
		/// <param name="right"> Inserted right side of the assign expression </param>
		/// <param name="evaluator"> Program's Evaluator </param>
		/// <returns></returns>
		public VariableValue Set(VariableValue right, Evaluator evaluator, CancellationToken ct, string threadId)
		{
			if (ct.IsCancellationRequested) return null;
			string callsStackEntryId = CallsStack.Instance.Log("Evaluating accessor", ct, threadId);
			// MasterObject is not evaluated in Set, so there is no OnlyStatics value to save
			// before building the master from the type definition.
			VariableValue master = new VariableValue((MasterObject as EvType).ValueTypeDef);

			List<FunctionCallParameter> callParameters = new List<FunctionCallParameter>();
			if (!(MemberFunction is EvFunction))
			{
				EvVariable evVar = MemberFunction as EvVariable;
				{   // This a property set operation
					FunctionCallParameter functionCallParameter = new FunctionCallParameter { Name = "value", Value = right };
					functionCallParameter.Analyse();
					callParameters.Add(functionCallParameter);
					// A static property assignment passes the resolved name, right and the type
					// definition to SetStatic and returns its result.
					VariableValue resX = master.SetStatic(evaluator.SolveName(evVar.Name, ct, threadId), right, evaluator, ct, threadId, master.TypeDef);
					CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
					return resX;
				}
			}

			// An indexer read on the type becomes a static "_setByIndex" call with the evaluated
			// index arguments plus a trailing "value" parameter, so Type._getByIndex(k) = r
			// becomes Type._setByIndex(k, value: r).
			if ((MemberFunction as EvFunction).FunctionName == "_getByIndex")
			{
				// Declared without a value because it is only used to save and restore the flag
				// around each argument's evaluation.
				bool onlyStatics;

				foreach (FunctionCallRawParameter parameter in (MemberFunction as EvFunction).CallParameters)
				{
					FunctionCallParameter fCallParameter = new FunctionCallParameter();

					{   // Evaluate parameter name
						if (parameter.EvaluableName != null)
						{
							onlyStatics = evaluator.OnlyStatics;
							fCallParameter.Name = parameter.EvaluableName.Evaluate(evaluator, ct, threadId).CastToString();
							if (ct.IsCancellationRequested)
							{
								CallsStack.Instance.LogCanceled(callsStackEntryId, ct, threadId);
								return null;
							}
							evaluator.OnlyStatics = onlyStatics;
						}

						if (evaluator.HasRuntimeErrors)
						{
							CallsStack.Instance.LogRuntimeError(callsStackEntryId, ct, threadId);
							return VariableValue.Void;
						}
					}

					{   // Evaluate parameter's value
						onlyStatics = evaluator.OnlyStatics;
						fCallParameter.Value = parameter.EvaluableValue.Evaluate(evaluator, ct, threadId);
						if (ct.IsCancellationRequested)
						{
							CallsStack.Instance.LogCanceled(callsStackEntryId, ct, threadId);
							return null;
						}
						evaluator.OnlyStatics = onlyStatics;

						if (evaluator.HasRuntimeErrors)
						{
							CallsStack.Instance.LogRuntimeError(callsStackEntryId, ct, threadId);
							return VariableValue.Void;
						}
					}

					fCallParameter.Attributes = parameter.Attributes;
					fCallParameter.Analyse();
					callParameters.Add(fCallParameter);
				}
				// The "value" parameter goes last, after all index arguments.
				FunctionCallParameter newFunctionCallParameter = new FunctionCallParameter { Name = "value", Value = right };
				newFunctionCallParameter.Analyse();
				callParameters.Add(newFunctionCallParameter);
				VariableValue res = master.ProcessStatic("_setByIndex", callParameters, evaluator, ct, threadId, master.TypeDef);
				CallsStack.Instance.LogCompleted(callsStackEntryId, ct, threadId);
				return res;
			}

			// Any other function member cannot be the target of an assignment.
			throw new Exception("Specified property is a method!");
		}
	}
}
