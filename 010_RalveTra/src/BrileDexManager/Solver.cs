/*
 * Registry of host functions, kept as a tree of NamespaceDetails nodes under an unnamed root, and
 * resolver for calls into it. RegisterNamespace and RegisterSolver create the path and attach
 * documentation or an overload. GetCallSolver walks the same path for a call text and asks
 * CallMatchPicker to pick one overload by argument types. It is a singleton that ForceNewInstance
 * can discard.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;

using BrileDex.Evaluable;
using RalveTra;
using RalveTra.CCTypes;
using BrileDex.Diagnostics;

namespace BrileDexManager
{
	/// <summary>
	/// This one sees and helps edit the engine's behaviour.
	/// </summary>
	public sealed class Solver : IBindingSolver
	{
		private static readonly object syncRoot = new object();

		#region Singleton pattern

		private static volatile Solver instance;

		private readonly NamespaceDetails _rootNamespace;

		private Solver()
		{
			_rootNamespace = new NamespaceDetails { Documentation = new Documented { ElementName = "" } };
		}

		public static Solver Instance
		{
			get
			{
				if (instance == null)
				{
					lock (syncRoot)
					{
						if (instance == null)
							instance = new Solver();
					}
				}
				return instance;
			}
		}
		/// <summary>
		/// USE WITH CAUTION
		/// </summary>
		public static void ForceNewInstance()
		{
			// Registrations stay with the discarded object; the next Instance access builds an
			// empty registry, so every function must be registered again.
			lock (syncRoot) { instance = null; }
		}
		#endregion singleton pattern

		/// <param name="errorCode">
		/// -1 : No matching signature. -2 : Invalid signature. -3 : Unknown function. -4 : Too many matching signatures.
		/// </param>
		internal Func<string, List<VariableValue>, CancellationToken, string, VariableValue> GetCallSolver(string fullSignature, List<FunctionCallParameter> parameters, out int errorCode, out List<VariableValue> vvParameters)
		{
			// Arguments are converted before any check, so vvParameters is set even when an error
			// code is returned.
			vvParameters = Evaluator.VVListFromFCPList(parameters);

			errorCode = 0;
			var bracketIndex = fullSignature.IndexOf('(');
			// No '(' gives -1 and a '(' at index 0 gives 0; both are reported as -2.
			if (bracketIndex <= 0)
			{
				errorCode = -2;
				return null;
			}

			// Taking the separator as a dot, Math.pow(1,2) walks into Math and looks up pow there;
			// an unregistered namespace segment makes the dictionary indexer throw
			// KeyNotFoundException.
			var allHierachy = fullSignature.Substring(0, bracketIndex).Split(Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE);
			var position = _rootNamespace;
			for (int i = 0; i < allHierachy.Length - 1; i++)
			{
				position = position.ChildNamespaces[allHierachy[i]];
			}
			var fName = allHierachy[allHierachy.Length - 1];
			if (!position.FunctionDetails.ContainsKey(fName))
			{
				errorCode = -3;
				return null;
			}
			ImmutableArray<FunctionDetails> availableCombinations = position.FunctionDetails[fName];
			// The -1 and -4 from PickBestCallMatch pass straight through as error codes.
			var matchIndex = CallMatchPicker.PickBestCallMatch(availableCombinations, vvParameters);
			if (matchIndex < 0)
			{
				errorCode = matchIndex;
				return null;
			}
			return availableCombinations[matchIndex].Proccessor;
		}

		public void RegisterSolver(string fullPath, Documented functionName, DocumentedParameter[] parameters, Func<string, List<VariableValue>, System.Threading.CancellationToken, string, VariableValue> proccessor)
		{
			// fullPath names the namespace that holds the function, so every segment, the last
			// included, is walked as a namespace, and functionName supplies the function's own
			// name; registering pow under "Math" is what Math.pow(…) finds.
			var allHierachy = fullPath.Split(Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE);
			_rootNamespace.AddChilds(allHierachy, 0);

			var position = _rootNamespace;
			for (int i = 0; i < allHierachy.Length; i++)
			{
				position = position.ChildNamespaces[allHierachy[i]];
			}
			FunctionDetails toAdd = new FunctionDetails()
			{
				Documentation = Documented.QuickImport(functionName),
				Proccessor = proccessor,
				Parameters = new DocumentedParameter[parameters.Length]
			};
			for (int i = 0; i < parameters.Length; i++)
			{
				var p = parameters[i];
				toAdd.Parameters[i] = DocumentedParameter.QuickImport(p);
			}
			// Overloads accumulate: registering the same signature twice leaves two entries, and
			// later calls that match both get -4.
			if (!position.FunctionDetails.ContainsKey(functionName.ElementName))
				position.FunctionDetails = position.FunctionDetails.Add(functionName.ElementName, ImmutableArray<FunctionDetails>.Empty);
			var listToWorkWith = position.FunctionDetails[functionName.ElementName].ToList();
			listToWorkWith.Add(toAdd);
			position.FunctionDetails = position.FunctionDetails.SetItem(functionName.ElementName, listToWorkWith.ToImmutableArray());
		}
		public void RegisterNamespace(Documented fullNamespace)
		{
			var allHierachy = fullNamespace.ElementName.Split(Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE);
			_rootNamespace.AddChilds(allHierachy, 0);

			var position = _rootNamespace;
			for (int i = 0; i < allHierachy.Length; i++)
			{
				position = position.ChildNamespaces[allHierachy[i]];
			}
			// Only the documentation text changes; AddChilds already set the node's name.
			position.Documentation.ElementDocumentation = fullNamespace.ElementDocumentation;
		}
	}
}
