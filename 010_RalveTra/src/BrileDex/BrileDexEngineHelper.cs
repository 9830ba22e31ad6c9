/*
 * Turns script text into evaluator state in stages: the directives reader works on the static
 * evaluator and hands back the remaining text, that text is parsed into a code flow, the flow is
 * split into module-level code blocks, and each block is read and declared on an evaluator. Each
 * stage logs its start and completion on the calls stack.
 */
using System.Collections.Generic;
using System.Threading;

namespace BrileDex
{
	internal static class BrileDexEngineHelper
	{
		/// <summary>
		/// Rejects empty or whitespace-only script text by throwing, then lets the directives
		/// reader act on the static evaluator and return, through finalContent, the text the later
		/// stages parse.
		/// </summary>
		internal static CodeFlow DirectivesFromScriptCode(BrileDex.EngineManagement.ExecutionSpace executionSpace, BrileDex.Evaluable.Evaluator evaluatorStatic, CancellationToken ct, string threadId, string scriptCode, out string finalContent)
		{
			string callerRetId = Diagnostics.CallsStack.Instance.Log("Reading directives flow...", ct, threadId);

			if (string.IsNullOrWhiteSpace(scriptCode))
			{
				throw new Exceptions.BrileDexGenericException("Empty script");
			}

			var result = TextParsers.DirectivesReader.Parse(executionSpace, evaluatorStatic, ct, threadId, scriptCode, out finalContent);

			Diagnostics.CallsStack.Instance.LogCompleted(callerRetId, ct, threadId);

			return result;
		}

		/// <summary>
		/// Parses the text left after the directives into a code flow; empty or whitespace-only
		/// text throws, as in the directive stage.
		/// </summary>
		internal static CodeFlow ScriptCodeToCodeFlow(string scriptCode, CancellationToken ct, string threadId)
		{
			string callerRetId = Diagnostics.CallsStack.Instance.Log("Reading words flow...", ct, threadId);

			if (string.IsNullOrWhiteSpace(scriptCode))
			{
				throw new Exceptions.BrileDexGenericException("Empty script");
			}

			var result = TextParsers.FileParser.Parse(scriptCode, ct, threadId);

			Diagnostics.CallsStack.Instance.LogCompleted(callerRetId, ct, threadId);

			return result;
		}

		internal static List<FlowParsers.CodeBlock> CodeFlowToCodeBlocks(CodeFlow codeFlow, CancellationToken ct, string threadId)
		{
			string callerRetId = Diagnostics.CallsStack.Instance.Log("Reading code blocks...", ct, threadId);

			var result = FlowParsers.ModuleLevel.BlocksFinder.ReadCodeBlocks(codeFlow);

			Diagnostics.CallsStack.Instance.LogCompleted(callerRetId, ct, threadId);

			return result;
		}

		/// <summary>
		/// Declares every module-level variable, property and function block on an evaluator,
		/// skipping blocks that match none of the three. Static items go to evaluatorStatic and
		/// non-static ones to evaluator; when ignoreStatics is true, static items are dropped, so
		/// evaluatorStatic is never touched and may be null.
		/// </summary>
		internal static void FillEvaluator(CodeFlow codeFlow, List<FlowParsers.CodeBlock> codeBlocks, BrileDex.Evaluable.Evaluator evaluator, BrileDex.Evaluable.Evaluator evaluatorStatic, bool ignoreStatics, CancellationToken ct, string threadId)
		{
			for (int i = 0; i < codeBlocks.Count; i++)
			{
				if (FlowParsers.ModuleLevel.VariableDefinition.IsStart(codeBlocks[i], codeFlow))
				{
					var nmdVariable = FlowParsers.ModuleLevel.VariableDefinition.Read(codeBlocks[i], codeFlow, evaluator, ct, threadId);
					
					if (nmdVariable.IsStatic)
					{
						if(!ignoreStatics)
						{
							evaluatorStatic.DeclareModuleVariable(nmdVariable.Value.TypeDef, nmdVariable.Name, nmdVariable.Attributes, ct, threadId);

							// The lookup goes through evaluator's StaticVariables, so that
							// collection must already be evaluatorStatic's ModuleVariables, as the
							// engine sets before filling; otherwise the name just declared would
							// not be found there.
							BrileDex.Evaluable.Helper.RegisteredVariableDetails rvd = evaluator._localVariablesManager.StaticVariables[nmdVariable.Name];
							// The const check is lifted only for the initial assignment and
							// restored right after it.
							rvd.SuspendConstCheck();
							evaluator.SetVariable(nmdVariable.Name, nmdVariable.Value, ct, threadId);
							rvd.ResumeConstCheck();
						}
					}
					else
					{
						evaluator.DeclareModuleVariable(nmdVariable.Value.TypeDef, nmdVariable.Name, nmdVariable.Attributes, ct, threadId);

						BrileDex.Evaluable.Helper.RegisteredVariableDetails rvd = evaluator._localVariablesManager.ModuleVariables[nmdVariable.Name];
						rvd.SuspendConstCheck();
						evaluator.SetVariable(nmdVariable.Name, nmdVariable.Value, ct, threadId);
						rvd.ResumeConstCheck();
					}
				}
				else if (FlowParsers.ModuleLevel.PropertyDefinition.IsStart(codeBlocks[i], codeFlow))
				{
					// One property block can yield several functions, and each one is routed by
					// its own static flag.
					var funcs = FlowParsers.ModuleLevel.PropertyDefinition.Read(codeBlocks[i], codeFlow, evaluator, ct, threadId);
					foreach (var func in funcs)
					{
						if (func.IsStatic)
						{
							if (!ignoreStatics)
							{
								evaluatorStatic.DeclareFunction(func, codeFlow, ct, threadId);
							}
						}
						else
						{
							evaluator.DeclareFunction(func, codeFlow, ct, threadId);
						}
					}
				}
				else if (FlowParsers.ModuleLevel.FunctionDefinition.IsStart(codeBlocks[i], codeFlow))
				{
					var func = FlowParsers.ModuleLevel.FunctionDefinition.Read(codeBlocks[i], codeFlow, evaluator, ct, threadId);

					if (func.IsStatic)
					{
						if (!ignoreStatics)
						{
							evaluatorStatic.DeclareFunction(func, codeFlow, ct, threadId);
						}
					}
					else
					{
						evaluator.DeclareFunction(func, codeFlow, ct, threadId);
					}
				}
			}
		}
	}
}
