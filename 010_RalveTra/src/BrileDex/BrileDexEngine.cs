using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Collections.Immutable;
using Language = RalveTra;

namespace BrileDex
{
	/// <summary>
	/// An isolated script
	/// </summary>
	public class BrileDexEngine
	{
		#region Public constants

		public static readonly string SCRIPT_NAME_SEPARATOR = Language.Deffinitions.NON_OPERATORS.SCRIPT_NAME_SERPARATOR.ToString();

		#endregion

		#region Fields

		private BrileDex.EngineManagement.ExecutionSpace _executionSpace;

		#region Variable names

		public const string VAR_ME_NAME = "me";
		public const string VAR_ME_LOCAL_NAME = "me.localName";
		public const string VAR_ME_TRIM_NAME = "_me_";

		#endregion

		public string EngineId { get; set; }

		#region Evaluators

		/// <summary>
		/// Static final evaluator: imperitive code on the first level of the static script
		/// </summary>
		private BrileDex.Evaluable.Evaluator _evaluatorDefault; // static final evaluator: imperitive code on the first level of the static script

		/// <summary>
		/// Static evaluator: static function definitions of the static script
		/// </summary>
		private BrileDex.Evaluable.Evaluator _evaluatorStatic; // static evaluator: static function definitions of the static script

		/// <summary>
		/// Instance final evaluators: instance function definitions and imperitive code on the first level of the static script
		/// </summary>
		private Dictionary<string, BrileDex.Evaluable.Evaluator> _instanceEvaluators = new Dictionary<string, BrileDex.Evaluable.Evaluator>();
		
		#endregion

		#region Code flow and blocks

		private CodeFlow _codeFlow; // The script's code flow to built the evaluators
		private List<BrileDex.FlowParsers.CodeBlock> _codeBlocks = new List<BrileDex.FlowParsers.CodeBlock>();

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Creates an isolated script
		/// </summary>
		/// <param name="masterScript">Unique full script name</param>
		/// <param name="executionSpace">Calling environment of script</param>
		public BrileDexEngine(string masterScript, BrileDex.EngineManagement.ExecutionSpace executionSpace)
		{
			EngineId = masterScript;
			_executionSpace = executionSpace;
		}

		#endregion

		#region Pipeline

		/// <summary>
		/// Loads a script: set the outline of the isolated environment
		/// </summary>
		/// <param name="content">Script content to load</param>
		public void LoadScript(string content, CancellationToken ct, string threadId)
		{
			string callerRetId = Diagnostics.CallsStack.Instance.Log("ENG LoadScript( content...,engine: " + EngineId + " )", ct, threadId);

			// Both evaluators use an empty instance id. The static one collects static
			// definitions, and the default one serves the script's root level.
			this._evaluatorStatic = new BrileDex.Evaluable.Evaluator(this._executionSpace, this.EngineId, string.Empty);
			this._evaluatorDefault = new BrileDex.Evaluable.Evaluator(this._executionSpace, this.EngineId, string.Empty);

			// Auto-declares are registered before directives and code are processed, so the script
			// can refer to me and _me_.
			RegisterStaticAutodeclares(this.EngineId, this._evaluatorStatic, ct, threadId);

			string finalContent;
			// Directives are applied to the static evaluator. Only the remaining finalContent is
			// parsed into the code flow.
			BrileDexEngineHelper.DirectivesFromScriptCode(this._executionSpace, this._evaluatorStatic, ct, threadId, content, out finalContent);

			this._codeFlow = BrileDexEngineHelper.ScriptCodeToCodeFlow(finalContent, ct, threadId);
			this._codeBlocks = BrileDexEngineHelper.CodeFlowToCodeBlocks(this._codeFlow, ct, threadId);

			// The default evaluator is pointed at the static evaluator's tables before filling. It
			// is pointed again afterwards, so it refers to whatever tables the static evaluator
			// holds once filling is done.
			this._evaluatorDefault._localFunctionsManager.StaticFunctionDetails = this._evaluatorStatic._localFunctionsManager.ModuleFunctionDetails;
			this._evaluatorDefault._localVariablesManager.StaticVariables = this._evaluatorStatic._localVariablesManager.ModuleVariables;
			BrileDexEngineHelper.FillEvaluator(this._codeFlow, this._codeBlocks, this._evaluatorDefault, this._evaluatorStatic, false, ct, threadId);
			this._evaluatorDefault._localFunctionsManager.StaticFunctionDetails = this._evaluatorStatic._localFunctionsManager.ModuleFunctionDetails;
			this._evaluatorDefault._localVariablesManager.StaticVariables = this._evaluatorStatic._localVariablesManager.ModuleVariables;

			// The static constructor must run after the link above, because it looks up
			// "Constructor" in StaticFunctionDetails.
			RunStaticConstructor(ct, threadId);

			// Calling LoadScript again without Clear throws here, because Dictionary.Add rejects
			// the existing empty key.
			this._instanceEvaluators.Add(string.Empty, this._evaluatorDefault);

			Diagnostics.CallsStack.Instance.LogCompleted(callerRetId, ct, threadId);
		}

		private static void RegisterStaticAutodeclares(string fullScriptName, BrileDex.Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
		{
			string callerRetId = Diagnostics.CallsStack.Instance.Log("ENG Registering static auto-declares...", ct, threadId);

			// For example, a script named "Foo" gets me = ":Foo:". ___serialized_script___
			// receives the same value without attributes.
			Language.VariableValue vv = new RalveTra.VariableValue(new Language.CCTypes.CCString(new Language.ValueTypeDef("string")) { StringValue = ":" + fullScriptName + ":" });
			
			List<string> staticPublicAtts = new List<string>() { "static", "public" }.ToList();
			RegisterAutodeclares(BrileDex.BrileDexEngine.VAR_ME_NAME, vv, staticPublicAtts, evaluator, ct, threadId);
			RegisterAutodeclares("___serialized_script___", vv, new List<string>(), evaluator, ct, threadId);

			// This is the plain name without colons, e.g. "Foo".
			Language.VariableValue vv2 = new RalveTra.VariableValue(new Language.CCTypes.CCString(new Language.ValueTypeDef("string")) { StringValue = fullScriptName });
			
			RegisterAutodeclares(BrileDex.BrileDexEngine.VAR_ME_TRIM_NAME, vv2, staticPublicAtts, evaluator, ct, threadId);
			RegisterAutodeclares("___scripts_source_file___", vv2, staticPublicAtts, evaluator, ct, threadId);

			Diagnostics.CallsStack.Instance.LogCompleted(callerRetId, ct, threadId);
		}

		private static void RegisterInstanceAutodeclares(string fullScriptName, string instanceId, BrileDex.Evaluable.Evaluator evaluator, Language.VariableValue vvInstance, CancellationToken ct, string threadId)
		{
			string callerRetId = Diagnostics.CallsStack.Instance.Log("ENG Registering instance auto-declares...", ct, threadId);
			
			// For example, script "Foo" and instance "7" give ":Foo:~:i7:".
			Language.VariableValue vv = new RalveTra.VariableValue(new Language.CCTypes.CCString(new Language.ValueTypeDef("string")) { StringValue = ":" + fullScriptName + ":~:i" + instanceId + ":" });
			
			RegisterAutodeclares("this", vv, new List<string>(), evaluator, ct, threadId);
			RegisterAutodeclares("___serialized_instance___", vv, new List<string>(), evaluator, ct, threadId);

			RegisterAutodeclares("___instance___", vvInstance, new List<string>(), evaluator, ct, threadId);

			Diagnostics.CallsStack.Instance.LogCompleted(callerRetId, ct, threadId);
		}
		
		private static void RegisterAutodeclares(string variableName, Language.VariableValue value, List<string> attributes, BrileDex.Evaluable.Evaluator evaluator, CancellationToken ct, string threadId)
		{
			// The variable must be declared before SetVariable can assign it.
			evaluator.DeclareModuleVariable(value.TypeDef, variableName, attributes, ct, threadId);
			evaluator.SetVariable(variableName, value, ct, threadId);
		}

		/// <summary>
		/// Returns an evaluator based on whether it is for a static instance or a class instance
		/// </summary>
		/// <param name="instanceId">Instance id: null/empty will be returned StaticInstance. if not null/empty then it seeks in instances list</param>
		private BrileDex.Evaluable.Evaluator GetInstanceEvaluator(string instanceId)
		{
			// null/empty are for the methods body at the first/root level of the loaded script

			if (string.IsNullOrEmpty(instanceId))
			{
				return this._evaluatorDefault;
			}
			else
			{
				if (this._instanceEvaluators.ContainsKey(instanceId))
				{
					return this._instanceEvaluators[instanceId];
				}
			}

			throw new Exceptions.BrileDexGenericException("Call to unknown instance!");
		}

		internal bool HasInstance(string instanceId)
		{
			// An empty id always counts as present, because it stands for the default evaluator.
			if(string.IsNullOrEmpty(instanceId))
			{
				return true;
			}

			return this._instanceEvaluators.ContainsKey(instanceId);
		}

		internal void RunStaticConstructor(CancellationToken ct, string threadId)
		{
			// FirstOrDefault on a dictionary returns a default pair whose Key is null, so null
			// here means there is no Constructor.
			var methodName = this._evaluatorDefault._localFunctionsManager.StaticFunctionDetails.FirstOrDefault(x => x.Key == "Constructor").Key;
			if (methodName == null)
			{
				return;
			}

			var eval = this.GetInstanceEvaluator(string.Empty);

			// Exception situation: the evaluator has parsing errors
			if (eval.HasParsingErrors)
			{
				return;
			}

			var parameters = new List<Language.FunctionCallParameter>();

			// Exception situation: the evaluator has runtime errors which are registered
			if (eval.HasRuntimeErrors)
			{
				return;
			}

			// The filters persist on the evaluator. Every entry point sets them explicitly before
			// running code, and here they restrict the call to static members.
			eval._localVariablesManager.Filter.OnlyStatics = true;
			eval._localFunctionsManager.Filter.OnlyStatics = true;
			eval.GetSignatureReturn(methodName + "()", parameters, ct, threadId);
		}

		#region Instances

		internal void CreateInstance(string instanceId, Language.VariableValue vvInstance, CancellationToken ct, string threadId)
		{
			// An empty id is a no-op, because the root level is already served by the default
			// evaluator.
			if(string.IsNullOrEmpty(instanceId))
			{
				return;
			}

			var eval = new BrileDex.Evaluable.Evaluator(this._executionSpace, this.EngineId, instanceId);
			// Instances share the static evaluator's tables, so static state is common to all
			// instances.
			eval._localFunctionsManager.StaticFunctionDetails = _evaluatorStatic._localFunctionsManager.ModuleFunctionDetails;
			eval._localVariablesManager.StaticVariables = _evaluatorStatic._localVariablesManager.ModuleVariables;

			RegisterInstanceAutodeclares(this.EngineId, instanceId, eval, vvInstance, ct, threadId);
			
			// Instance auto-declares must already exist when instance code is filled in, so script
			// code can use this and ___instance___.
			BrileDexEngineHelper.FillEvaluator(this._codeFlow, this._codeBlocks, eval, null, true, ct, threadId);

			// The instance is registered before its constructor runs, because GetInstanceEvaluator
			// looks it up by id. A duplicate id throws on Add.
			this._instanceEvaluators.Add(instanceId, eval);

			// The Constructor is looked up in the default evaluator's module functions and then
			// invoked on the instance evaluator.
			var methodName = this._evaluatorDefault._localFunctionsManager.ModuleFunctionDetails.FirstOrDefault(x => x.Key == "Constructor").Key;
			if (methodName == null)
			{
				return;
			}

			var tmpEval = this.GetInstanceEvaluator(instanceId);

			// Exception situation: the evaluator has parsing errors
			if (tmpEval.HasParsingErrors)
			{
				return;
			}

			var parameters = new List<Language.FunctionCallParameter>();

			// Exception situation: the evaluator has runtime errors which are registered
			if (tmpEval.HasRuntimeErrors)
			{
				return;
			}

			tmpEval._localVariablesManager.Filter.OnlyStatics = false;
			tmpEval._localFunctionsManager.Filter.OnlyStatics = false;
			tmpEval.GetSignatureReturn(methodName + "()", parameters, ct, threadId);
		}

		internal void DeleteInstance(string instanceId)
		{
			// An empty id passes this check, and Remove then drops the entry stored under the
			// empty key. GetInstanceEvaluator still serves empty ids from _evaluatorDefault.
			if(!this.HasInstance(instanceId))
			{
				throw new Exceptions.BrileDexGenericException("Instance to delete is already deleted!");
			}

			this._instanceEvaluators.Remove(instanceId);
		}

		#endregion

		/// <summary>
		/// Calls instance method defined at script level (i.e. static/public)
		/// </summary>
		/// <param name="methodName">Name of instance (i.e. static/public) defined at script level</param>
		/// <param name="parameters">Parameters converted to BrileDex types</param>
		/// <returns>Converted value of the returned value according to BrileDex types</returns>
		public Language.VariableValue Call(string instanceId, string methodName, List<Language.FunctionCallParameter> parameters, CancellationToken ct, string threadId)
		{
			// Null is returned for parsing errors, for earlier runtime errors, and for errors
			// raised by this call.
			var eval = this.GetInstanceEvaluator(instanceId);

			// Exception situation: the evaluator has parsing errors
			if (eval.HasParsingErrors)
			{
				return null;
			}

			// Exception situation: the evaluator has runtime errors which are registered
			if (eval.HasRuntimeErrors)
			{
				return null;
			}

			eval._localVariablesManager.Filter.OnlyStatics = false;
			eval._localFunctionsManager.Filter.OnlyStatics = false;
			var rtnVar = eval.GetSignatureReturn(methodName, parameters, ct, threadId);

			// The check is repeated because the call itself may register runtime errors.
			if (eval.HasRuntimeErrors)
			{
				return null;
			}

			return rtnVar;
		}

		/// <summary>
		/// True when every item of smallList, after trimming, occurs in largeList. A null or empty
		/// smallList always matches. For example, ["public", " static"] against ["static",
		/// "public"] is true.
		/// </summary>
		private static bool ListIsInList(List<string> smallList, List<string> largeList)
		{
			if (smallList == null || smallList.Count == 0)
			{
				return true;
			}

			if (largeList == null || largeList.Count == 0)
			{
				return false;
			}

			for (int i = 0; i < smallList.Count; i++)
			{
				if (!IsItemInList(smallList[i], largeList))
				{
					return false;
				}
			}

			return true;
		}

		private static bool IsItemInList(string item, List<string> list)
		{
			return list.Contains(item.Trim());
		}

		#endregion

		#region Interface

		#region Methods (functions) and Variables (properties/public fields) definitions

		/// <summary>
		/// True when the method is found
		/// </summary>
		/// <param name="requiredAttributes">Comma separated literal where * means any / empty always for public</param>
		public bool IsFunctionDefined(string methodName, string requiredAttributes, List<string> parameters)
		{
			if (string.IsNullOrEmpty(requiredAttributes))
			{
				requiredAttributes = string.Empty;
			}

			// The parts are not trimmed here. IsItemInList trims them, so "static, public" still
			// matches.
			var requiredFuncAttributes = requiredAttributes.Split(',').ToList();
			// "".Split(',') gives [""], which would only match an empty attribute. The empty list
			// instead passes ListIsInList for every function.
			if (string.IsNullOrEmpty(requiredAttributes))
			{
				// means only public
				requiredFuncAttributes = new List<string>();
			}

			var eval = this.GetInstanceEvaluator(string.Empty);

			// Exception situation: the evaluator has parsing errors
			if (eval.HasParsingErrors)
			{
				return false;
			}

			// Exception situation: the evaluator has runtime errors which are registered
			if (eval.HasRuntimeErrors)
			{
				return false;
			}

			// Module functions are searched before static ones, and the first overload that
			// matches returns true. A match needs equal parameter counts and identical type names
			// in order.
			if (eval._localFunctionsManager.ModuleFunctionDetails.ContainsKey(methodName))
			{
				foreach (var funcPair in eval._localFunctionsManager.ModuleFunctionDetails[methodName])
				{
					if(!ListIsInList(requiredFuncAttributes, funcPair.Attributes))
					{
						continue;
					}
					
					bool isMatch = true;

					if (funcPair.DeclParameters.Count == parameters.Count)
					{
						for (int i = 0; i < parameters.Count; i++)
						{
							// Once isMatch is false it stays false for the rest of the loop.
							if (isMatch && parameters[i] != funcPair.DeclParameters[i].TypeName)
							{
								isMatch = false;
							}
						}

						if (isMatch)
						{
							return true;
						}
					}
				}
			}

			if (eval._localFunctionsManager.StaticFunctionDetails.ContainsKey(methodName))
			{
				foreach (var funcPair in eval._localFunctionsManager.StaticFunctionDetails[methodName])
				{
					if (!ListIsInList(requiredFuncAttributes, funcPair.Attributes))
					{
						continue;
					}

					bool isMatch = true;

					if (funcPair.DeclParameters.Count == parameters.Count)
					{
						for (int i = 0; i < parameters.Count; i++)
						{
							if (isMatch && parameters[i] != funcPair.DeclParameters[i].TypeName)
							{
								isMatch = false;
							}
						}

						if (isMatch)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// True when the variable is found in the entire engine
		/// </summary>
		public bool IsVariableDefined(string variableName)
		{
			// Only the default evaluator is searched, together with the static variables it links
			// to. Instance evaluators are not consulted.
			var eval = this.GetInstanceEvaluator(string.Empty);

			// Exception situation: the evaluator has parsing errors
			if (eval.HasParsingErrors)
			{
				return false;
			}

			// Exception situation: the evaluator has runtime errors which are registered
			if (eval.HasRuntimeErrors)
			{
				return false;
			}

			if (eval._localVariablesManager.ModuleVariables.ContainsKey(variableName))
			{
				return true;
			}
			else if(eval._localVariablesManager.StaticVariables.ContainsKey(variableName))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns variable that's found in the provided instance evaluator
		/// </summary>
		/// <param name="instanceId">Instance identifier: the instance evaluator</param>
		/// <param name="variableName">Variable (i.e. static/public) defined at script level to retrieve value from</param>
		/// <returns>Converted value found for the provided variable name</returns>
		public Language.VariableValue Get(string instanceId, CancellationToken ct, string threadId, string variableName)
		{
			var eval = this.GetInstanceEvaluator(instanceId);

			// Exception situation: the evaluator has parsing errors
			if (eval.HasParsingErrors)
			{
				return null;
			}

			// Exception situation: the evaluator has runtime errors which are registered
			if (eval.HasRuntimeErrors)
			{
				return null;
			}

			// The filters are reset because a static constructor run may have left them restricted
			// to statics.
			eval._localVariablesManager.Filter.OnlyStatics = false;
			eval._localFunctionsManager.Filter.OnlyStatics = false;
			return eval.GetPublicVariable(variableName, ct, threadId);
		}

		/// <summary>
		/// Sets variable value
		/// </summary>
		/// <param name="instanceId">Instance identifier: the instance evaluator</param>
		/// <param name="variableName">Variable name</param>
		/// <param name="value">Converted value to be set for the provided variable</param>
		/// <returns>Converted value: same as provided value</returns>
		public Language.VariableValue Set(string instanceId, CancellationToken ct, string threadId, string variableName, Language.VariableValue value)
		{
			var eval = this.GetInstanceEvaluator(instanceId);

			// Exception situation: the evaluator has parsing errors
			if (eval.HasParsingErrors)
			{
				return null;
			}

			// Exception situation: the evaluator has runtime errors which are registered
			if (eval.HasRuntimeErrors)
			{
				return null;
			}

			eval._localVariablesManager.Filter.OnlyStatics = false;
			eval._localFunctionsManager.Filter.OnlyStatics = false;
			return eval.SetVariable(variableName, value, ct, threadId);
		}

		#endregion

		#endregion



		#region Utilities

		/// <summary>
		/// After this, GetInstanceEvaluator("") returns null and the execution space is gone. Only
		/// instance ids registered again can be resolved.
		/// </summary>
		public void Clear()
		{
			this._evaluatorDefault = null;
			this._instanceEvaluators = new Dictionary<string, Evaluable.Evaluator>();
			this._evaluatorStatic = null;
			this._codeFlow = null;
			this._codeBlocks = new List<FlowParsers.CodeBlock>();
			this._executionSpace = null;
			this.EngineId = string.Empty;
		}

		#endregion
	}
}
