/*
 * Keeps a table of function overloads indexed by name and resolves a call to one of them.
 * RegisterFunction adds or replaces an overload in ModuleFunctionDetails. Each overload is
 * identified by a signature id, built from the name plus each parameter's direction and type and
 * held in a parallel list. GetFunctionDetails pools the module and static overloads of a name and
 * lets MatchFinder pick the one that fits the call arguments under Filter. Registration and lookup
 * log their start on CallsStack and log completion before any normal return, but not when they
 * throw.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace BrileDex.Evaluable.Helper
{
    /// <summary>
    /// Overloads are stored per name, so one key can hold several entries whose declared parameter
    /// lists differ.
    /// </summary>
    internal class LocalFunctionsManager
    {
        public const string INTERNAL_CODE_SETTER = "_set_";
        public const string INTERNAL_CODE_GETTER = "_get_";
        public const string INTERNAL_CODE_SETTER_VALUE_PARAMETER = "value";
        public const string INTERNAL_CODE_INDEX_SETTER = "_setByIndex";
        public const string INTERNAL_CODE_INDEX_GETTER = "_getByIndex";
        public const string INTERNAL_CODE_INITIALISE = "_initialise";
        /// <summary>
        /// Written only by RegisterFunction in this class; index i of each list lines up with index
        /// i of the matching list in _moduleFunctionSignatureIds.
        /// </summary>
        public Dictionary<string, List<RegisteredFunctionDetails>> ModuleFunctionDetails { get; set; } = new Dictionary<string, List<RegisteredFunctionDetails>>();
        /// <summary>
        /// Read during lookup but never written by this class, so it has no matching signature-id
        /// list and duplicates are not checked here.
        /// </summary>
        public Dictionary<string, List<RegisteredFunctionDetails>> StaticFunctionDetails { get; set; } = new Dictionary<string, List<RegisteredFunctionDetails>>();
        /// <summary>
        /// Passed straight to MatchFinder, so it hides private or non-static overloads from lookup
        /// but not from registration.
        /// </summary>
        public MembersFilter Filter { get; set; } = new MembersFilter();

        /// <summary>
        /// Parallel to ModuleFunctionDetails; both lists for a name must be added to and replaced
        /// at the same index, or the duplicate check compares against the wrong entry.
        /// </summary>
        private readonly Dictionary<string, List<string>> _moduleFunctionSignatureIds = new Dictionary<string, List<string>>();

        public void RegisterFunction(string name, RegisteredFunctionDetails functionDetails,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("Registering function: " + name + " ", ct, threadId);
            // Must run before the duplicate check, because IsOverwrite is only derived from
            // Attributes inside Validate.
            functionDetails.Validate();
            // Parameter names are not part of the id, so two declarations that differ only in
            // parameter names count as the same signature.
            var signatureId = GetSignatureId(name, functionDetails);

            if (!ModuleFunctionDetails.ContainsKey(name))
            {//New entry for the FunctionDetails
                ModuleFunctionDetails.Add(name, new List<RegisteredFunctionDetails>());
                _moduleFunctionSignatureIds.Add(name, new List<string>());

                ModuleFunctionDetails[name].Add(functionDetails);
                _moduleFunctionSignatureIds[name].Add(signatureId);
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return;
            }

            //Already defined, remove the current one and add this one
            var list = _moduleFunctionSignatureIds[name];
            // Linear scan for an identical signature; a name with a new signature falls through
            // and is appended as an extra overload.
            for (int c = 0; c < list.Count; c++)
            {
                if (signatureId == list[c])
                {
                    // An identical signature is replaced in place only when the new declaration
                    // carries the overwrite attribute; otherwise registration fails.
                    if (functionDetails.IsOverwrite)
                    {
                        ModuleFunctionDetails[name][c] = functionDetails;
                        _moduleFunctionSignatureIds[name][c] = signatureId;
                        CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                        return;
                    }
                    throw new Exception("Function already defined: " + signatureId);
                }
            }
            ModuleFunctionDetails[name].Add(functionDetails);
            _moduleFunctionSignatureIds[name].Add(signatureId);
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return;
        }

        /// <summary>
        /// Returns null both when the name is unknown and when no overload fits the arguments; an
        /// ambiguous fit makes MatchFinder throw instead.
        /// </summary>
        public CalledFunctionDetails GetFunctionDetails(string name,
            List<FunctionCallParameter> callParameters,
            CancellationToken ct,
            string threadId)
        {
            var stackId = CallsStack.Instance.Log("Retrieving function details: \"" + name + "\" ", ct, threadId);

            List<RegisteredFunctionDetails> moduleFunctionDetails = new List<RegisteredFunctionDetails>();
            List<RegisteredFunctionDetails> staticFunctionDetails = new List<RegisteredFunctionDetails>();

            if (ModuleFunctionDetails.ContainsKey(name))
            {
                moduleFunctionDetails = ModuleFunctionDetails[name];
            }
            if (StaticFunctionDetails.ContainsKey(name))
            {
                staticFunctionDetails = StaticFunctionDetails[name];
            }
            // Module overloads come first, so on an ambiguity tie MatchFinder's index order
            // reflects module before static.
            List<RegisteredFunctionDetails> candidates = new List<RegisteredFunctionDetails>();
            candidates.AddRange(moduleFunctionDetails);
            candidates.AddRange(staticFunctionDetails);
            if (candidates.Count == 0)
            {
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return null;
            }

            RegisteredFunctionDetails functionDetails;
            List<FunctionCallParameterStructure> orderedCallParameters;
            // orderedCallParameters holds one entry per declared parameter in declaration order,
            // with defaults or params arrays already filled in.
            functionDetails = MatchFinder.FindBestMatch(candidates, callParameters, out orderedCallParameters, Filter);
            if (functionDetails == null)
            {//If there is no match
                CallsStack.Instance.LogCompleted(stackId, ct, threadId);
                return null;
            }

            // Declaration data is taken from the chosen overload, while Parameters comes from the
            // call as reordered by MatchFinder.
            var res = new CalledFunctionDetails()
            {
                Attributes = functionDetails.Attributes,
                Code = functionDetails.Code,
                ReturnType = functionDetails.ReturnType,
                DeclParameters = functionDetails.DeclParameters,
                Parameters = orderedCallParameters,
                FunctionName = name
            };
            res.Validate();
            CallsStack.Instance.LogCompleted(stackId, ct, threadId);
            return res;
        }
        /// <summary>
        /// Returns the text before the first '('; a signature without '(' gives IndexOf -1, and
        /// Substring then throws.
        /// </summary>
        public static string NameFromSignature(string signature)
        {
            int startInd = signature.IndexOf('(');
            return signature.Substring(0, startInd);
        }
        /// <summary>
        /// Builds ids such as name(D1 T1,D2 T2), where D is the direction enum's text and T the
        /// type name; with no parameters the result is name().
        /// </summary>
        private static string GetSignatureId(string functionName, RegisteredFunctionDetails functionDetails)
        {
            StringBuilder sb = new StringBuilder(functionName);

            FunctionParameter fp;
            bool first = true;
            for (int c = 0; c < functionDetails.DeclParameters.Count; c++)
            {
                fp = functionDetails.DeclParameters[c];
                if (first)
                {
                    sb.Append('(');
                    sb.Append(fp.Direction.ToString()).Append(' ').Append(fp.TypeName);
                    first = false;
                }
                else
                {
                    sb.Append(',');
                    sb.Append(fp.Direction.ToString()).Append(' ').Append(fp.TypeName);
                }
            }
            // Still true only when the loop never ran, so the opening parenthesis is written for
            // the parameterless case too.
            if (first)
            {
                sb.Append('(');
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
