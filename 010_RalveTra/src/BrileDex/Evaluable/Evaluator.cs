/*
 * Resolves names and runs code for a script engine: variables, guest functions, special functions
 * and host calls are looked up in a fixed order, falling back to the ExecutionSpace host last.
 * Guest function calls run on a fresh child Evaluator made by CreateLocalEvaluator, which keeps
 * the caller's function manager and module and static variables but gets its own function-level
 * variables and control-flow flags. MembersFilter settings on the managers are shared, mutable
 * state: callers set OnlyPublic and OnlyStatics just before a lookup, and calls save and restore
 * OnlyStatics around nested runs. Names and host signatures can embed variables between '@' pairs,
 * which SolveName and SolveSignature replace with the variable's string value.
 */
using BrileDex.Diagnostics;
using BrileDex.EngineManagement;
using BrileDex.Evaluable.Helper;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using EDataType = RalveTra.EEngineDataType;

namespace BrileDex.Evaluable
{
    /// <summary>
    /// One instance holds the lookup state and control-flow flags for one level of guest code;
    /// nested calls work on child instances rather than on this one.
    /// </summary>
    public class Evaluator
    {
        private bool _hasParsingErrors;
        public bool HasParsingErrors
        {
            get
            {
                return _hasParsingErrors;
            }
            set
            {
                _hasParsingErrors = value;

                if (value)
                {
                    System.Diagnostics.Debugger.Break();

                    throw new NotImplementedException();
                }
            }
        }


        private bool _hasRuntimeErrors;
        public bool HasRuntimeErrors
        {
            get
            {
                return _hasRuntimeErrors;
            }
            set
            {
                _hasRuntimeErrors = value;

                if (value)
                {
                    System.Diagnostics.Debugger.Break();

                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Passed to both managers' filters on each GetFunctionReturn, and saved and restored
        /// around every evaluated line and guest call.
        /// </summary>
        public bool OnlyStatics { get; set; }

        /// <summary>
        /// These three values are copied unchanged into each child evaluator, so every nested level
        /// talks to the same ExecutionSpace.
        /// </summary>
        public string InstanceIdentifier { get; }
        public string EngineIdentifier { get; }
        public ExecutionSpace ExecutionSpace { get; }

        /// <summary>
        /// Child evaluators subscribe the handlers present at the moment they are created, so
        /// handlers added later to this instance do not reach existing children.
        /// </summary>
        public event EventHandler<ParseTimeErrorEventArgs> ParseTimeError;
        public event EventHandler<RunTimeErrorEventArgs> RunTimeError;

        /// <summary>
        /// The function and variable managers start empty; DeclareFunction and the Declare*Variable
        /// methods fill them.
        /// </summary>
        public Evaluator(ExecutionSpace executionSpace, string engineIdentifier, string instanceIdentifier)
        {
            ExecutionSpace = executionSpace;
            EngineIdentifier = engineIdentifier;
            InstanceIdentifier = instanceIdentifier;
        }

        #region Global Variables

        /// <summary>
        /// Internal so that child evaluators can have these managers swapped in; the functions
        /// manager is often the same object across levels, so a Filter change on a child changes it
        /// for the parent too.
        /// </summary>
        internal LocalFunctionsManager _localFunctionsManager = new LocalFunctionsManager();
        internal LocalVariablesManager _localVariablesManager = new LocalVariablesManager();

        /// <summary>
        /// Projects call parameters to their values in the same order; an empty list gives an empty
        /// list.
        /// </summary>
        public static List<VariableValue> VVListFromFCPList(List<FunctionCallParameter> parameters)
        {
            var ans = new List<VariableValue>();
            for (int i = 0; i < parameters.Count; i++)
            {
                var param = parameters[i];
                ans.Add(param.Value);
            }
            return ans;
        }

        #endregion

        #region Control Flow

        /// <summary>
        /// Per-evaluator flags written by statement evaluation; because each guest call runs on a
        /// new child evaluator, a return set inside a call does not stop the caller's own loop.
        /// </summary>
        private VariableValue _returnValue;
        private bool _returnSet;
        private bool _breakSet;
        private bool _continueSet;

        /// <summary>
        /// The return flag and value are set together; DoGetGuestFunctionReturn checks the flag
        /// after every line and stops the body once it is set.
        /// </summary>
        public void SetReturn(VariableValue value)
        {
            _returnSet = true;
            _returnValue = value;
        }

        /// <summary>
        /// Clears both the flag and the stored value, so GetReturnValue gives null afterwards.
        /// </summary>
        public void ClearReturn()
        {
            _returnSet = false;
            _returnValue = null;
        }

        public bool IsReturnSet()
        {
            return _returnSet;
        }

        public VariableValue GetReturnValue()
        {
            return _returnValue;
        }

        /// <summary>
        /// Break and continue are plain flags stored and read only through these accessors within
        /// this class.
        /// </summary>
        public void SetBreak(bool value)
        {
            _breakSet = value;
        }

        public bool IsBreakSet()
        {
            return _breakSet;
        }

        public void SetContinue(bool value)
        {
            _continueSet = value;
        }

        public bool IsContinueSet()
        {
            return _continueSet;
        }

        #endregion

        /// <summary>
        /// Wraps the manager call in a CallsStack log entry; the entry must be completed on every
        /// path, as it is here.
        /// </summary>
        public VariableValue DeclareModuleVariable(ValueTypeDef typeDef, string name, List<string> attributes, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Declare module-level variable: {typeDef.TypeName} {name}", ct, threadId);

            var ans = _localVariablesManager.DeclareModuleVariable(typeDef, name, attributes, ct, threadId);

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return ans;
        }

        /// <summary>
        /// Declares in the function-level scope, which GetNonFunctionVariables leaves out when a
        /// child evaluator is built.
        /// </summary>
        public VariableValue DeclareFunctionVariable(ValueTypeDef typeDef, string name, List<string> attributes, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Declare function-level variable: {typeDef.TypeName} {name}", ct, threadId);

            var ans = _localVariablesManager.DeclareFunctionVariable(typeDef, name, attributes, ct, threadId);

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return ans;
        }

        /// <summary>
        /// Turns a parsed module function into runnable code and registers it under its name for
        /// later calls.
        /// </summary>
        public void DeclareFunction(ModuleFunction function, CodeFlow codeFlow, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Declare function: {function.Name}", ct, threadId);

            int auxInt;
            // Reads the statements between RealCodeStart and RealCodeStop of the code flow; the
            // out value is not used.
            var code = FlowParsers.FunctionLevel.Generic.ReadLine(function.RealCodeStart, function.RealCodeStop, codeFlow, out auxInt);
            // Preparation reports problems through NotifyParseTimeError on this evaluator, which
            // is why HasParsingErrors is checked right after.
            var evaluable = code.PrepareEval(function.RealCodeStart, function.RealCodeStop, codeFlow, this, ct, threadId);


            if (HasParsingErrors)
            {
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return;
            }


            // Code, declared parameters, return type and attributes travel together so a later
            // call can bind arguments and convert the result.
            var guestSignatureDetails = new RegisteredFunctionDetails() { Code = evaluable, DeclParameters = function.Parameters, ReturnType = function.TypeDef, Attributes = function.Attributes };


            _localFunctionsManager.RegisterFunction(function.Name, guestSignatureDetails, ct, threadId);

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
        }

        #region event callers

        /// <summary>
        /// Sets the parsing-error flag first, then raises the event only if there are subscribers.
        /// </summary>
        public void NotifyParseTimeError(string message, int position)
        {
            HasParsingErrors = true;

            if (ParseTimeError != null)
            {
                var args = new ParseTimeErrorEventArgs();
                args.Message = message;
                args.Position = position;
                ParseTimeError(this, args);
            }
        }

        /// <summary>
        /// Only raises the event; unlike the parse-time version it does not touch HasRuntimeErrors.
        /// </summary>
        public void NotifyRunTimeError(string message)
        {
            if (RunTimeError != null)
            {
                var args = new RunTimeErrorEventArgs();
                args.Message = message;
                RunTimeError(this, args);
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Tries scopes in order function, module, static, then a guest setter named "_set_" plus
        /// the name, then the host; the first that accepts the value wins. For example, with no
        /// variable "Speed" but a guest function _set_Speed taking one argument,
        /// SetVariable("Speed", v) calls _set_Speed(v) and returns its result.
        /// </summary>
        public VariableValue SetVariable(string name, VariableValue value, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Set variable: {name}", ct, threadId);

            VariableValue auxVV;

            if (_localVariablesManager.TrySetFunctionVariable(name, value, out auxVV, ct, threadId))
            {
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV;
            }

            if (_localVariablesManager.TrySetModuleVariable(name, value, out auxVV, ct, threadId))
            {
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV;
            }

            if (_localVariablesManager.TrySetStaticVariable(name, value, out auxVV, ct, threadId))
            {
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV;
            }


            // The single argument is analysed before lookup so overload matching in
            // GetFunctionDetails can see its type.
            var guestSetFunctionName = "_set_" + name;
            var setParameters = new List<FunctionCallParameter>();
            var auxParam = new FunctionCallParameter() { Value = value };
            auxParam.Analyse();

            setParameters.Add(auxParam);
            // Lookup is by name and the one-element argument list, so a _set_ function with
            // another arity is not chosen here.
            if (_localFunctionsManager.GetFunctionDetails(guestSetFunctionName, setParameters, ct, threadId) != null)
            {
                auxVV = GetFunctionReturn(guestSetFunctionName, setParameters, ct, threadId);
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV;
            }

            // The host is the last fallback; SetHostVariable returns null, so that is what
            // SetVariable yields on this path.
            auxVV = SetHostVariable(name, value, ct, threadId);
            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return auxVV;
        }

        /// <summary>
        /// '@' pieces in the name are replaced before lookup, and the public-only filter stays on
        /// the variables manager after the call until something else resets it.
        /// </summary>
        public VariableValue GetPublicVariable(string name, CancellationToken ct, string threadId)
        {
            name = SolveName(name, ct, threadId);
            _localVariablesManager.Filter.OnlyPublic = true;
            return DoGetVariable(name, ct, threadId);
        }

        /// <summary>
        /// Same as GetPublicVariable but opens the filter to non-public members; SolveName and
        /// SolveSignature use this to read embedded variables.
        /// </summary>
        public VariableValue GetInternalVariable(string name, CancellationToken ct, string threadId)
        {
            name = SolveName(name, ct, threadId);
            _localVariablesManager.Filter.OnlyPublic = false;
            return DoGetVariable(name, ct, threadId);
        }

        /// <summary>
        /// Lookup order is local variables under the current filter, then a parameterless guest
        /// getter "_get_" plus the name, then the host.
        /// </summary>
        private VariableValue DoGetVariable(string name, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Get variable: {name}", ct, threadId);

            VariableValue auxVV;


            // get local variable
            if (_localVariablesManager.TryGetVariable(name, out auxVV, ct, threadId))
            {
                // The CallsStack entry is completed before each return so the log stays balanced.
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV;
            }

            // get guest-auto-variable-value
            var guestGetFunctionName = "_get_" + name;
            // A getter must take no parameters to match; an empty list is passed for both the
            // check and the call.
            if (_localFunctionsManager.GetFunctionDetails(guestGetFunctionName, new List<FunctionCallParameter>(), ct, threadId) != null)
            {
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return GetFunctionReturn(guestGetFunctionName, new List<FunctionCallParameter>(), ct, threadId);
            }


            // get host variable
            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            // The log entry is completed before the host call, so host time is not inside this
            // entry.
            return GetHostVariable(name, ct, threadId);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Resolution order is a registered guest function, then a special function, then host code
        /// through ExecutionSpace; after a runtime error every call just returns Void.
        /// </summary>
        public VariableValue GetFunctionReturn(string functionName, List<FunctionCallParameter> parameters, CancellationToken ct, string threadId)
        {
            // The signature is built before the error check and is used for the special and host
            // lookups, while the guest lookup uses the bare name plus parameters.
            var signature = ModuleFunction.GetSignature(functionName, parameters);

            if (HasRuntimeErrors)
            {
                return VariableValue.Void;
            }
            var inner = CallsStack.Instance.Log($"EV Get function return: {functionName}", ct, threadId);

            // Calls from inside guest code can reach non-public members, and the current
            // static-only mode carries into the lookup.
            _localFunctionsManager.Filter.OnlyPublic = false;
            _localVariablesManager.Filter.OnlyPublic = false;
            _localFunctionsManager.Filter.OnlyStatics = OnlyStatics;
            _localVariablesManager.Filter.OnlyStatics = OnlyStatics;


            // get from local-guest
            var calledFunctionDetails = _localFunctionsManager.GetFunctionDetails(functionName, parameters, ct, threadId);

            // After a guest call, Out and InOut values are copied back into the caller's argument
            // list at the position each matched parameter had in the call.
            if (calledFunctionDetails != null)
            {
                var auxVV0 = GetGuestFunctionReturn(calledFunctionDetails, false, ct, threadId);

                for (int i = 0; i < calledFunctionDetails.Parameters.Count; i++)
                {
                    if (calledFunctionDetails.Parameters[i].Direction == EParameterDirection.Out ||
                        calledFunctionDetails.Parameters[i].Direction == EParameterDirection.InOut)
                    {
                        // Which parameter goes to which argument comes from
                        // PositionOfCandidatesInCall, so argument order in the call list need not
                        // match the declaration.
                        parameters[calledFunctionDetails.Parameters[i].PositionOfCandidatesInCall].Value = calledFunctionDetails.Parameters[i].Value;
                    }
                }
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV0;
            }



            // get special function
            if (Extensions.SpecialFunctions.IsSpecialFunction(signature))
            {
                // Special functions get a child evaluator with the same functions manager and only
                // module and static variables, so they cannot see the caller's function-level
                // variables.
                var tmpEvaluator = CreateLocalEvaluator();
                tmpEvaluator._localFunctionsManager = _localFunctionsManager;
                tmpEvaluator._localVariablesManager = GetNonFunctionVariables(_localVariablesManager);
                var vv = Extensions.SpecialFunctions.ExecuteSpecialFunction(signature, parameters, tmpEvaluator, ct, threadId);
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return vv;
            }


            // get from execution-space-host-code
            var auxVV2 = GetHostFunctionReturn(signature, parameters, ct, threadId);
            // The host path is reached only when no guest or special function matched.
            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return auxVV2;
        }

        /// <summary>
        /// Entry for calls by full signature from outside guest code; the guest lookup uses the
        /// name taken from the signature and is limited to public functions.
        /// </summary>
        public VariableValue GetSignatureReturn(string signature, List<FunctionCallParameter> parameters, CancellationToken ct, string threadId)
        {
            if (HasRuntimeErrors)
            {
                return VariableValue.Void;
            }

            var inner = CallsStack.Instance.Log($"EV Get signature return: \"{signature}\"", ct, threadId);

            // Only the functions filter is set here; the variables filter and OnlyStatics are left
            // as they were.
            _localFunctionsManager.Filter.OnlyPublic = true;

            // get from local-guest
            var guestFunctionCandidates = _localFunctionsManager.GetFunctionDetails(LocalFunctionsManager.NameFromSignature(signature), parameters, ct, threadId);

            // Out and InOut copy-back works the same way as in GetFunctionReturn.
            if (guestFunctionCandidates != null)
            {
                var auxVV0 = GetGuestFunctionReturn(guestFunctionCandidates, true, ct, threadId);
                for (int i = 0; i < guestFunctionCandidates.Parameters.Count; i++)
                {
                    if (guestFunctionCandidates.Parameters[i].Direction == EParameterDirection.Out ||
                        guestFunctionCandidates.Parameters[i].Direction == EParameterDirection.InOut)
                    {
                        parameters[guestFunctionCandidates.Parameters[i].PositionOfCandidatesInCall].Value = guestFunctionCandidates.Parameters[i].Value;
                    }
                }
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return auxVV0;
            }


            // get special function
            if (Extensions.SpecialFunctions.IsSpecialFunction(signature))
            {
                var tmpEvaluator = CreateLocalEvaluator();
                tmpEvaluator._localFunctionsManager = _localFunctionsManager;
                tmpEvaluator._localVariablesManager = GetNonFunctionVariables(_localVariablesManager);
                var vv = Extensions.SpecialFunctions.ExecuteSpecialFunction(signature, parameters, tmpEvaluator, ct, threadId);
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return vv;
            }



            // get from execution-space-host-code
            var auxVV2 = GetHostFunctionReturn(signature, parameters, ct, threadId);
            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return auxVV2;
        }

        /// <summary>
        /// The child shares the ExecutionSpace and identifiers and forwards its error events to
        /// this instance's current subscribers; its managers are replaced by each caller.
        /// </summary>
        private Evaluator CreateLocalEvaluator()
        {
            var tmpEvaluator = new Evaluator(ExecutionSpace, EngineIdentifier, InstanceIdentifier);
            // Adding the current delegate copies its handler list at this moment; a null delegate
            // adds nothing.
            tmpEvaluator.ParseTimeError += ParseTimeError;
            tmpEvaluator.RunTimeError += RunTimeError;

            return tmpEvaluator;
        }

        /// <summary>
        /// Runs on the task: binds arguments, runs the body and removes the parameters again,
        /// passing false so Out values are not read back.
        /// </summary>
        private VariableValue DoGetGuestFunctionReturnAsync(CalledFunctionDetails cfd, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            DeclareFunctionLevelVariables(cfd.DeclParameters, cfd.Parameters, evaluator, ct, threadId);
            var ans = DoGetGuestFunctionReturn(cfd, false, evaluator, ct, threadId);
            UndeclareFunctionLevelVariables(cfd.DeclParameters, evaluator, ct, threadId);
            return ans;
        }

        /// <summary>
        /// Starts a guest function on a background task and returns at once with the task id as a
        /// string, not the function's result.
        /// </summary>
        private VariableValue GetGuestFunctionReturnAsync(CalledFunctionDetails cfd, bool onlyPublic, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Get local function result ASYNC", ct, threadId);

            var tmpEvaluator = CreateLocalEvaluator();
            var replaceStatics = OnlyStatics;

            // A new functions manager built from the module and static function details keeps
            // filter changes on the task side from touching this instance's manager.
            tmpEvaluator._localFunctionsManager = new LocalFunctionsManager() { ModuleFunctionDetails = _localFunctionsManager.ModuleFunctionDetails, StaticFunctionDetails = _localFunctionsManager.StaticFunctionDetails };
            tmpEvaluator._localVariablesManager = GetNonFunctionVariables(_localVariablesManager);
            tmpEvaluator._localFunctionsManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = cfd.IsStatic };
            tmpEvaluator._localVariablesManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = cfd.IsStatic };
            tmpEvaluator.OnlyStatics = cfd.IsStatic;
            // OnlyStatics is switched to the callee's mode only for the setup and is restored
            // after the task starts.
            OnlyStatics = cfd.IsStatic;

            // The task gets its own cancellation source, passed out with TaskStarted; the caller's
            // ct does not reach the task.
            var cts = new CancellationTokenSource();
            var token = cts.Token;

            // tokenId identifies the task in both the start and completion events, while
            // newThreadId is a separate label for CallsStack logging.
            var tokenId = Guid.NewGuid().ToString();
            var newThreadId = "ASYNC (call async): [" + cfd.FunctionName + "] - " + Guid.NewGuid().ToString();

            // The task is created cold so TaskStarted can register it with the ExecutionSpace
            // before it can run or finish.
            System.Threading.Tasks.Task<VariableValue> taskWithResult = new System.Threading.Tasks.Task<VariableValue>(() => { return DoGetGuestFunctionReturnAsync(cfd, tmpEvaluator, token, newThreadId); });

            // The continuation runs whether the body ends normally, faults or is cancelled, and
            // reports completion under the same tokenId.
            taskWithResult.ContinueWith((task) =>
            {
                CallsStack.Instance.LogThreadStopped(newThreadId);

                tmpEvaluator.ExecutionSpace.FireTaskCompleted(new TaskCompletedEventArgs() { TaskId = tokenId });
            });

            var taskRef = new TaskReferenceData() { Task = taskWithResult, RememberTaskResult = true };
            // RememberTaskResult is set so the result held by the task can be kept with the task
            // reference.
            tmpEvaluator.ExecutionSpace.FireTaskStarted(new TaskStartedEventArgs() { TokenSource = cts, TaskId = tokenId, TaskRefData = taskRef });
            taskWithResult.Start();

            // The functions filter is reset to the caller's public setting and restored static
            // mode.
            OnlyStatics = replaceStatics;//re-put back
            _localFunctionsManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = OnlyStatics };
            tmpEvaluator._localVariablesManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = cfd.IsStatic };


            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            // The caller receives the token id, which matches the TaskId in the start and
            // completion events.
            return VariableValue.FromString(tokenId);
        }

        /// <summary>
        /// Synchronous guest call: builds a child evaluator, binds parameters as function-level
        /// variables, runs the body, removes them and restores the static mode; async functions are
        /// handed to GetGuestFunctionReturnAsync.
        /// </summary>
        private VariableValue GetGuestFunctionReturn(CalledFunctionDetails cfd, bool onlyPublic, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Get local function result", ct, threadId);

            if (cfd.IsAsync)
            {
                var av = GetGuestFunctionReturnAsync(cfd, onlyPublic, ct, threadId);
                CallsStack.Instance.LogCompleted(inner, ct, threadId);
                return av;
            }

            var tmpEvaluator = CreateLocalEvaluator();
            var replaceStatics = OnlyStatics;

            // The functions manager is the same object, so the filter set on the next lines is
            // also this instance's filter until it is reset after the call.
            tmpEvaluator._localFunctionsManager = _localFunctionsManager;
            // A fresh variables manager gives the callee its own function-level scope while module
            // and static variables come from the caller.
            tmpEvaluator._localVariablesManager = GetNonFunctionVariables(_localVariablesManager);
            tmpEvaluator._localFunctionsManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = cfd.IsStatic };
            tmpEvaluator._localVariablesManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = cfd.IsStatic };
            tmpEvaluator.OnlyStatics = cfd.IsStatic;
            // Static functions run in static-only mode, so member lookups inside them are filtered
            // to statics.
            OnlyStatics = cfd.IsStatic;

            // Declare, run and undeclare must stay in this order; the Out values are read from the
            // function variables before they are removed.
            DeclareFunctionLevelVariables(cfd.DeclParameters, cfd.Parameters, tmpEvaluator, ct, threadId);
            var theAns = DoGetGuestFunctionReturn(cfd, true, tmpEvaluator, ct, threadId);
            UndeclareFunctionLevelVariables(cfd.DeclParameters, tmpEvaluator, ct, threadId);

            // Restoring OnlyStatics and both filters lets the caller continue with its own static
            // mode after the callee's mode was applied.
            OnlyStatics = replaceStatics;//re-put back
            tmpEvaluator._localFunctionsManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = OnlyStatics };
            tmpEvaluator._localVariablesManager.Filter = new MembersFilter() { OnlyPublic = onlyPublic, OnlyStatics = OnlyStatics };

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return theAns;
        }

        /// <summary>
        /// Builds a variables manager from only the module and static variables of the source;
        /// function-level variables are not carried over.
        /// </summary>
        private static LocalVariablesManager GetNonFunctionVariables(LocalVariablesManager source)
        {
            var ans = new LocalVariablesManager() { ModuleVariables = source.ModuleVariables, StaticVariables = source.StaticVariables };
            return ans;
        }

        /// <summary>
        /// Runs the prepared lines in order and converts the final value to the declared return
        /// type; the result is the last line's value unless a return was set.
        /// </summary>
        private VariableValue DoGetGuestFunctionReturn(CalledFunctionDetails mf, bool readOutParameters, Evaluator evaluator, CancellationToken cancellationToken, string threadId)
        {
            var fl = mf.Code;
            var ans = VariableValue.Void;

            // On cancellation, before the body or between lines, null is returned rather than
            // Void.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            foreach (IEvaluable code in fl)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }
                //DELICATE (PROTECT WHOLE EXECUTION ENV).

                var prevOnlyStatics = evaluator.OnlyStatics;
                // Each line is logged with its debug text, and OnlyStatics is restored after it
                // because a line may change the mode while evaluating.
                var inner = CallsStack.Instance.Log("EV Evaluate code line: " + code.DebugInfo, cancellationToken, threadId);
                ans = code.Evaluate(evaluator, cancellationToken, threadId);
                CallsStack.Instance.LogCompleted(inner, cancellationToken, threadId);
                evaluator.OnlyStatics = prevOnlyStatics;
                //DELICATE.

                if (evaluator.HasRuntimeErrors)
                {
                    return VariableValue.Void;
                }

                // The return flag belongs to this child evaluator, so stopping here ends only this
                // call's body.
                if (evaluator._returnSet)
                {
                    ans = evaluator._returnValue;
                    break;
                }
            }

            // When asked, Out and InOut parameters take the final values of the function variables
            // with the same names.
            if (readOutParameters)
            {
                for (int i = 0; i < mf.Parameters.Count; i++)
                {
                    if (mf.Parameters[i].Direction == EParameterDirection.Out ||
                        mf.Parameters[i].Direction == EParameterDirection.InOut)
                    {
                        // Looks up by parameter name in FunctionVariables, so the variable must
                        // still be declared at this point.
                        mf.Parameters[i].Value = evaluator._localVariablesManager.FunctionVariables[mf.Parameters[i].Name].Value;
                    }
                }
            }

            // Void functions always yield Void, whatever the last line produced.
            if (mf.ReturnType.InnerDataType == EDataType.Void)
            {
                return VariableValue.Void;
            }

            // An empty value of the declared return type is filled from the computed value,
            // converting it to that type.
            var ans0 = new VariableValue(mf.ReturnType);
            ans0 = VariableValue.ImportContent(ans0, ans);

            return ans0;
        }

        /// <summary>
        /// For each passed argument, declares a function variable named after the declared
        /// parameter at the same index and assigns the argument's value to it.
        /// </summary>
        private void DeclareFunctionLevelVariables(List<FunctionParameter> declaredParameters, List<FunctionCallParameterStructure> parameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log("EV Declare all local function-level variables", ct, threadId);


            for (int i = 0; i < parameters.Count; i++)
            {
                var parameter = declaredParameters[i];

                // The variable's type is taken from the passed value's TypeDef, not from the
                // declared parameter.
                evaluator.DeclareFunctionVariable(parameters[i].Value.TypeDef, parameter.Name, parameter.Attributes, ct, threadId);
                // SetVariable tries function scope first, so the assignment lands on the variable
                // just declared.
                evaluator.SetVariable(parameter.Name, parameters[i].Value, ct, threadId);
            }

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
        }

        /// <summary>
        /// Removes one function variable per declared parameter, looked up by name.
        /// </summary>
        private void UndeclareFunctionLevelVariables(List<FunctionParameter> declaredParameters, Evaluator evaluator, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log("EV Un-declare all local function-level variables", ct, threadId);

            for (int i = 0; i < declaredParameters.Count; i++)
            {
                var parameter = declaredParameters[i];
                evaluator._localVariablesManager.UndeclareFunctionVariable(parameter.Name, ct, threadId);
            }

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
        }

        private string SolveSignature(string signature, CancellationToken ct, string threadId)
        {
            // Null, empty or signatures without a leading '@' are returned unchanged.
            if (string.IsNullOrEmpty(signature)) return signature;
            if (!signature.StartsWith("@")) return signature;

            var sb = new StringBuilder();
            var inCodeBlock = 0;
            var lastChar = 0;

            // Each '@' toggles between inside and outside; characters are kept only while the
            // count is even, so text after an unmatched '@' is not added.
            for (int i = 0; i < signature.Length; i++)
            {
                var c = signature[i];

                if (c == '@')
                {
                    inCodeBlock++;
                    if (inCodeBlock % 2 == 0)
                    {
                        // lastChar is the opening '@', so the piece is the text strictly between
                        // the two markers.
                        var inCodePiece = signature.Substring(lastChar + 1, i - 1 - lastChar);
                        var vvInner = GetInternalVariable(inCodePiece, ct, threadId);
                        var sInner = vvInner.CastToString();
                        sb.Append(sInner);
                    }
                    lastChar = i;
                }
                else
                {
                    if (inCodeBlock % 2 == 0)
                    {
                        sb.Append(c.ToString());
                    }
                }
            }

            var ans = sb.ToString();
            return ans;
        }

        /// <summary>
        /// Like SolveSignature but for names with '@' anywhere: text before, between and after
        /// pairs is kept and each paired piece is replaced. For example "a@n@b" with n holding "7":
        /// prevBit "a", piece "n", postBit "b", giving "a7b".
        /// </summary>
        public string SolveName(string name, CancellationToken ct, string threadId)
        {
            if (string.IsNullOrEmpty(name)) return name;
            // Names with no '@' skip the scan and are returned as given.
            if (!name.Contains("@")) return name;

            var sb = new StringBuilder();
            var inCodeBlock = 0;
            var lastChar = 0;
            var lastOutChar = -1;

            // Scanning starts at the first '@', since everything before it is copied later as part
            // of prevBit.
            for (int i = name.IndexOf('@'); i < name.Length; i++)
            {
                var c = name[i];

                if (c == '@')
                {
                    inCodeBlock++;
                    if (inCodeBlock % 2 == 0)
                    {
                        // The variable is read with the non-public filter, so internal variables
                        // can be embedded in names.
                        var inCodePiece = name.Substring(lastChar + 1, i - 1 - lastChar);
                        var vvInner = GetInternalVariable(inCodePiece, ct, threadId);
                        var sInner = vvInner.CastToString();

                        // prevBit is the plain text from just after the last replaced block up to
                        // the opening '@'; lastOutChar starts at -1 so the first slice begins at
                        // index 0.
                        var prevBit = name.Substring(lastOutChar + 1, lastChar - lastOutChar - 1);
                        sb.Append(prevBit);
                        sb.Append(sInner);
                        lastOutChar = i;
                    }
                    lastChar = i;
                }
            }

            // Everything after the last closing '@' is appended; with an odd '@' count such as
            // "a@n", lastOutChar stays -1 and the whole name "a@n" is returned unchanged.
            var postBit = name.Substring(lastOutChar + 1, name.Length - lastOutChar - 1);
            var ans = sb.ToString() + postBit;
            return ans;
        }

        /// <summary>
        /// '@' variables in the signature are resolved first, then the host runs it with the
        /// original parameter list.
        /// </summary>
        private VariableValue GetHostFunctionReturn(string signature, List<FunctionCallParameter> parameters, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Get HOST function return \"{signature}\"", ct, threadId);

            signature = SolveSignature(signature, ct, threadId);
            var ans = ExecutionSpace.Execute(signature, parameters, ct, threadId);

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return ans;
        }

        #endregion

        #region Host-Variables

        /// <summary>
        /// Resolves a leading-'@' name with SolveSignature before asking the ExecutionSpace; names
        /// from GetPublicVariable and GetInternalVariable have already gone through SolveName.
        /// </summary>
        private VariableValue GetHostVariable(string name, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Get HOST variable \"{name}\"", ct, threadId);

            var name2 = SolveSignature(name, ct, threadId);
            var ans = ExecutionSpace.GetVariable(name2, ct, threadId);

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            return ans;
        }

        /// <summary>
        /// Resolves embedded '@' variables with SolveName, then stores the value in the
        /// ExecutionSpace.
        /// </summary>
        public VariableValue SetHostVariable(string name, VariableValue value, CancellationToken ct, string threadId)
        {
            var inner = CallsStack.Instance.Log($"EV Set host variable \"{name}\"", ct, threadId);

            var name2 = SolveName(name, ct, threadId);
            ExecutionSpace.SetVariable(name2, value, ct, threadId);

            CallsStack.Instance.LogCompleted(inner, ct, threadId);
            // The stored value is not returned; callers always get null here.
            return null;
        }

        #endregion

        #region Code Block

        /// <summary>
        /// Parses free script text into a code flow and runs it as one braced block in a child
        /// evaluator, returning the last statement's value, or null when there are no statements.
        /// </summary>
        public VariableValue EvaluateCodeBlock(string codeBlockText, CancellationToken ct, string threadId)
        {
            // The text is tokenised into a code flow before the child evaluator is set up.
            var cf = BrileDexEngineHelper.ScriptCodeToCodeFlow(codeBlockText, ct, threadId);

            var evaluator = CreateLocalEvaluator();
            // Read from the new child, whose OnlyStatics is still at its default, not from this
            // instance.
            var replaceStatics = evaluator.OnlyStatics;

            // The functions manager is the same object, so the open filter set below stays on this
            // instance's manager after the block runs.
            evaluator._localFunctionsManager = _localFunctionsManager;
            evaluator._localVariablesManager = GetNonFunctionVariables(_localVariablesManager);
            evaluator._localFunctionsManager.Filter = new MembersFilter() { OnlyPublic = false, OnlyStatics = false };
            evaluator._localVariablesManager.Filter = new MembersFilter() { OnlyPublic = false, OnlyStatics = false };
            evaluator.OnlyStatics = replaceStatics;


            int auxInt;
            // The whole flow, from index 0 to the last element, is read as one braced block; the
            // out value is not used.
            var fl = FlowParsers.FunctionLevel.Accoladed.Read(0, cf.Count() - 1, cf, out auxInt);
            var fcl = fl.PrepareEval(0, cf.Count() - 1, cf, evaluator, ct, threadId);

            VariableValue ans = null;
            // Statements run in order and each result overwrites the previous one, so only the
            // final value is returned.
            for (int i = 0; i < fcl.Count; i++)
            {
                var fll = fcl[i];
                ans = fll.Evaluate(evaluator, ct, threadId);
            }

            return ans;
        }

        #endregion


    }
}
