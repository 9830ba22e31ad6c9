/*
 * Routes variable reads, writes and calls either to script engines it loads and caches, or to the
 * host through events. A signature starting with the script-name separator is split into script
 * id, optional instance id and member signature. That script is loaded through QueryFileContent on
 * first use, cached, and then serves the request; any other signature goes to the GetExternal,
 * SetExternal or CallExternal handlers. Script ids become '/'-free by turning '/' into '\\'. A
 * registry also maps type names to script files, grouped into sets.
 */
using BrileDex.Diagnostics;
using RalveTra;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BrileDex.EngineManagement
{
    public class ExecutionSpace
    {
        #region Variables

        private readonly ScriptsCache _scriptCache = new ScriptsCache();
        /// <summary>
        /// Maps each defined type name to the script file of its latest definition.
        /// </summary>
        private readonly Dictionary<string, string> _typeNamesDefined = new Dictionary<string, string>();
        /// <summary>
        /// Type names recorded per set, so UndefineTypes can remove a whole set at once.
        /// </summary>
        private readonly Dictionary<string, List<string>> _typeNamesSets = new Dictionary<string, List<string>>();

        #endregion

        #region Events

        public event EventHandler<ExternalVariableEventArgs> SetExternal;
        public event EventHandler<ExternalVariableEventArgs> GetExternal;
        public event EventHandler<ExternalCallEventArgs> CallExternal;
        public event EventHandler<TaskStartedEventArgs> TaskStarted;
        public event EventHandler<TaskCompletedEventArgs> TaskCompleted;
        public event EventHandler<QuertyFileContentEventArgs> QueryFileContent;

        #endregion

        #region Interface

        /// <summary>
        /// Runs one call expression by wrapping it as the body of a public static function with a
        /// fixed name and the given return type. The text is loaded into a fresh engine that is not
        /// cached, and the function is called with no parameters. Null or whitespace input returns
        /// null before any logging; cancellation seen after loading returns null and closes the log
        /// entry as canceled.
        /// </summary>
        public VariableValue CallLinkedAction(string fullCall, string returnTypeName, CancellationToken ct, string threadId)
        {
            if (string.IsNullOrWhiteSpace(fullCall))
                return null;
            string logId = CallsStack.Instance.Log("EXS Executing LinkedAction: \"" + fullCall + "\"", ct, threadId);
            string script = "[public] [static] " + returnTypeName + " Call12df3sd5fdgh() { " + fullCall + " ;} ";
            BrileDexEngine engine = new BrileDexEngine("", this);
            engine.LoadScript(script, ct, threadId);
            if (ct.IsCancellationRequested)
            {
                CallsStack.Instance.LogCanceled(logId, ct, threadId);
                return null;
            }
            VariableValue result = engine.Call("", "Call12df3sd5fdgh()", new List<FunctionCallParameter>(), ct, threadId);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return result;
        }

        /// <summary>
        /// Starts fullCall on a background task and returns at once with a new task id as a string
        /// value. The task gets its own token source, not linked to ct, and a new thread id; the
        /// source is handed to TaskStarted handlers, so cancelling is left to them. The task is
        /// already running when TaskStarted fires, so a short call can reach the TaskCompleted
        /// continuation first; both events carry the same task id.
        /// </summary>
        public VariableValue CallLinkedActionAsynchronuos(string fullCall, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log("EXS Calling Async Linked Action: \"" + fullCall + "\"", ct, threadId);
            string taskId = Guid.NewGuid().ToString();
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationToken token = tokenSource.Token;
            string newThreadId = "ASYNC (AsyncCall): [" + fullCall + "] - " + Guid.NewGuid().ToString();
            Task<VariableValue> task = Task.Factory.StartNew<VariableValue>(() =>
            {
                return CallLinkedAction(fullCall, "void", token, newThreadId);
            });
            task.ContinueWith((Task<VariableValue> completedTask) =>
            {
                CallsStack.Instance.LogThreadStopped(newThreadId);
                FireTaskCompleted(new TaskCompletedEventArgs() { TaskId = taskId });
            });
            TaskReferenceData taskRefData = new TaskReferenceData() { Task = task, RememberTaskResult = true };
            FireTaskStarted(new TaskStartedEventArgs() { TokenSource = tokenSource, TaskId = taskId, TaskRefData = taskRefData });
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return VariableValue.FromString(taskId);
        }

        /// <summary>
        /// Only consults engines already in the cache, so a script that is not loaded reports false
        /// instead of being loaded. The script and method texts are joined and parsed as one full
        /// signature, so script has to begin with the separator and end with the one that follows
        /// the script id.
        /// </summary>
        public bool IsFunctionDefined(string script, string method, string requiredAttributes, List<string> parameters, CancellationToken ct, string threadId)
        {
            string scriptId, instanceId, signature;
            ParseFullSignature(script + method, out scriptId, out instanceId, out signature);
            if (!_scriptCache.IsCached(scriptId))
                return false;
            return _scriptCache.GetEngine(scriptId).IsFunctionDefined(signature, requiredAttributes, parameters);
        }

        public bool IsVariableDefined(string script, string variableName, CancellationToken ct, string threadId)
        {
            string scriptId, instanceId, signature;
            ParseFullSignature(script + variableName, out scriptId, out instanceId, out signature);
            if (!_scriptCache.IsCached(scriptId))
                return false;
            return _scriptCache.GetEngine(scriptId).IsVariableDefined(signature);
        }

        /// <summary>
        /// Host signatures go to the GetExternal handler. Script signatures load the script on
        /// demand and read through its engine with the parsed instance id, which is empty when the
        /// signature names none.
        /// </summary>
        public VariableValue GetVariable(string fullSignature, CancellationToken ct, string threadId)
        {
            if (!IsScriptAddress(fullSignature))
                return OnGetExternal(fullSignature, ct, threadId);
            string instanceId, signature;
            BrileDexEngine engine;
            ProcessSignature(fullSignature, ct, threadId, out instanceId, out signature, out engine);
            string logId = CallsStack.Instance.Log(string.Format("EXS Get SCRIPT function return \"{0}\"", fullSignature), ct, threadId);
            VariableValue result = engine.Get(instanceId, ct, threadId, signature);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return result;
        }

        /// <summary>
        /// Mirrors GetVariable: host addresses raise SetExternal, and script addresses load the
        /// script if needed and set the value on its engine for the parsed instance.
        /// </summary>
        public void SetVariable(string fullSignature, VariableValue value, CancellationToken ct, string threadId)
        {
            if (!IsScriptAddress(fullSignature))
            {
                OnSetExternal(fullSignature, value, ct, threadId);
                return;
            }
            string instanceId, signature;
            BrileDexEngine engine;
            ProcessSignature(fullSignature, ct, threadId, out instanceId, out signature, out engine);
            string logId = CallsStack.Instance.Log(string.Format("EXS Get SCRIPT function return \"{0}\"", fullSignature), ct, threadId);
            engine.Set(instanceId, ct, threadId, signature, value);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
        }

        /// <summary>
        /// Cancellation is checked before anything else and yields null. For host calls, any
        /// parameter values the handler reports after the call are dropped here.
        /// </summary>
        internal VariableValue Execute(string fullSignature, List<FunctionCallParameter> parameters, CancellationToken ct, string threadId)
        {
            if (ct.IsCancellationRequested)
                return null;
            if (!IsScriptAddress(fullSignature))
            {
                List<VariableValue> afterCallParameters;
                return OnCallExternal(fullSignature, parameters, ct, threadId, out afterCallParameters);
            }
            string instanceId, signature;
            BrileDexEngine engine;
            ProcessSignature(fullSignature, ct, threadId, out instanceId, out signature, out engine);
            string logId = CallsStack.Instance.Log(string.Format("EXS Get SCRIPT function return \"{0}\"", fullSignature), ct, threadId);
            VariableValue result = engine.Call(instanceId, signature, parameters, ct, threadId);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return result;
        }

        /// <summary>
        /// Throws if the normalised id is already cached. The engine is cached before LoadScript
        /// runs, so an exception from LoadScript leaves it in the cache and leaves the log entry
        /// open.
        /// </summary>
        public void LoadFromContent(string scriptId, string scriptContent, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Load script from content: \"{0}\"", scriptId), ct, threadId);
            scriptId = scriptId.Replace('/', '\\');
            if (_scriptCache.IsCached(scriptId))
                throw new Exception("Script already cached!");
            BrileDexEngine engine = new BrileDexEngine(scriptId, this);
            _scriptCache.Cache(engine);
            engine.LoadScript(scriptContent, ct, threadId);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
        }

        /// <summary>
        /// Loads a script through the host only when its normalised id is not cached, like
        /// ProcessSignature but without logging; a cached script is never reloaded.
        /// </summary>
        public void EnsureScriptCached(string scriptId, CancellationToken ct, string threadId)
        {
            string normalizedId = scriptId.Replace('/', '\\');
            if (!_scriptCache.IsCached(normalizedId))
            {
                BrileDexEngine engine = new BrileDexEngine(normalizedId, this);
                _scriptCache.Cache(engine);
                string content = OnQueryFileContent(normalizedId, ct, threadId);
                engine.LoadScript(content, ct, threadId);
            }
        }

        /// <summary>
        /// Throws if the id is not cached. The engine is removed without its Clear method being
        /// called, unlike in ClearCache.
        /// </summary>
        public void RemFromCache(string scriptId, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Remove script from cache: \"{0}\"", scriptId), ct, threadId);
            scriptId = scriptId.Replace('/', '\\');
            if (!_scriptCache.IsCached(scriptId))
                throw new Exception("Script already removed from cache!");
            _scriptCache.DeCache(scriptId);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
        }

        public void ClearCache(CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log("EXS Clearing cache", ct, threadId);
            _scriptCache.ClearCache();
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
        }

        public bool IsAlreadyCached(string scriptId, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Check script already cached: \"{0}\"", scriptId), ct, threadId);
            scriptId = scriptId.Replace('/', '\\');
            bool isCached = _scriptCache.IsCached(scriptId);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return isCached;
        }

        /// <summary>
        /// Only the script and instance id of the signature are used; the member part is parsed and
        /// ignored, and the script is loaded first if needed.
        /// </summary>
        internal void DeleteInsance(string fullSignature, CancellationToken ct, string threadId)
        {
            string instanceId, signature;
            BrileDexEngine engine;
            ProcessSignature(fullSignature, ct, threadId, out instanceId, out signature, out engine);
            engine.DeleteInstance(instanceId);
        }

        /// <summary>
        /// Loads the script if needed and has its engine create the instance named in the signature
        /// from vvInstance.
        /// </summary>
        internal void CreateInsance(string fullSignature, VariableValue vvInstance, CancellationToken ct, string threadId)
        {
            string instanceId, signature;
            BrileDexEngine engine;
            ProcessSignature(fullSignature, ct, threadId, out instanceId, out signature, out engine);
            engine.CreateInstance(instanceId, vvInstance, ct, threadId);
        }

        public void FireTaskStarted(TaskStartedEventArgs e)
        {
            // The handler is copied to a local before the null check, so an unsubscribe on another
            // thread between check and invoke cannot leave a null delegate to call.
            EventHandler<TaskStartedEventArgs> handler = TaskStarted;
            if (handler == null)
                return;
            handler.Invoke(this, e);
        }

        public void FireTaskCompleted(TaskCompletedEventArgs e)
        {
            EventHandler<TaskCompletedEventArgs> handler = TaskCompleted;
            if (handler == null)
                return;
            handler.Invoke(this, e);
        }

        /// <summary>
        /// Adds typeName to typeSet's list at most once and points typeName at scriptFile, so a
        /// later definition from any set overwrites the file. Example: set A defines T for fileA,
        /// then set B defines T for fileB; T now maps to fileB and both sets list it.
        /// </summary>
        internal void DefineTypeName(string typeSet, string typeName, string scriptFile)
        {
            scriptFile = scriptFile.Replace('/', '\\');
            if (!_typeNamesSets.ContainsKey(typeSet))
            {
                _typeNamesSets.Add(typeSet, new List<string>());
                _typeNamesSets[typeSet].Add(typeName);
            }
            else
            {
                List<string> typeNames = _typeNamesSets[typeSet];
                if (!typeNames.Contains(typeName))
                    typeNames.Add(typeName);
            }
            if (!_typeNamesDefined.ContainsKey(typeName))
            {
                _typeNamesDefined.Add(typeName, scriptFile);
                return;
            }
            _typeNamesDefined[typeName] = scriptFile;
        }

        /// <summary>
        /// Removes every name listed for the set, even names another set defined later. Continuing
        /// the example, UndefineTypes for A removes T although B still lists it; an unknown set is
        /// ignored.
        /// </summary>
        internal void UndefineTypes(string typeSet)
        {
            if (!_typeNamesSets.ContainsKey(typeSet))
                return;
            List<string> typeNames = _typeNamesSets[typeSet];
            for (int i = 0; i < typeNames.Count; i++)
            {
                _typeNamesDefined.Remove(typeNames[i]);
            }
            _typeNamesSets.Remove(typeSet);
        }

        /// <summary>
        /// Throws for a name that is not currently defined rather than returning null.
        /// </summary>
        internal string GetScriptForTypeName(string typeName)
        {
            if (!_typeNamesDefined.ContainsKey(typeName))
                throw new Exception(string.Format("EXS Unknown type-name: \"{0}\"!", typeName));
            return _typeNamesDefined[typeName];
        }

        #endregion

        #region Private

        /// <summary>
        /// Resolves the engine for a full signature, creating, caching and loading it from
        /// host-provided content on first use, before the request that needed it is served.
        /// </summary>
        private void ProcessSignature(string fullSignature, CancellationToken ct, string threadId, out string instanceId, out string signature, out BrileDexEngine engine)
        {
            string scriptId;
            ParseFullSignature(fullSignature, out scriptId, out instanceId, out signature);
            string normalizedId = scriptId.Replace('/', '\\');
            if (!_scriptCache.IsCached(normalizedId))
            {
                engine = new BrileDexEngine(normalizedId, this);
                _scriptCache.Cache(engine);
                string content = OnQueryFileContent(normalizedId, ct, threadId);
                engine.LoadScript(content, ct, threadId);
                return;
            }
            engine = _scriptCache.GetEngine(normalizedId);
        }

        /// <summary>
        /// Only the first character is checked; an empty signature makes the index throw.
        /// </summary>
        private static bool IsScriptAddress(string signature)
        {
            return signature[0] == Deffinitions.NON_OPERATORS.SCRIPT_NAME_SERPARATOR;
        }

        /// <summary>
        /// Searches for the closing separator from index 1, so the opening one must be at index 0.
        /// Without a '~' right after the script part, the rest is the member signature and the
        /// instance id is empty. With it, the instance id starts four characters after the second
        /// separator and ends at the next separator, and the rest is the signature. Example:
        /// separator, "lib/a", separator, "f()" gives script id "lib\a", an empty instance and
        /// "f()".
        /// </summary>
        private static void ParseFullSignature(string fullSignature, out string scriptId, out string instanceId, out string signature)
        {
            int scriptEnd = fullSignature.IndexOf(Deffinitions.NON_OPERATORS.SCRIPT_NAME_SERPARATOR, 1);
            scriptId = fullSignature.Substring(1, scriptEnd - 1);
            scriptId = scriptId.Replace('/', '\\');
            if (fullSignature.Length <= scriptEnd + 1 || fullSignature[scriptEnd + 1] != '~')
            {
                instanceId = "";
                signature = fullSignature.Substring(scriptEnd + 1);
                return;
            }
            int instanceEnd = fullSignature.IndexOf(Deffinitions.NON_OPERATORS.SCRIPT_NAME_SERPARATOR, scriptEnd + 3);
            instanceId = fullSignature.Substring(scriptEnd + 4, instanceEnd - (scriptEnd + 4));
            signature = fullSignature.Substring(instanceEnd + 1);
        }

        /// <summary>
        /// Returns whatever ReturnValue the handler leaves in the event args; with no handler
        /// attached the event is skipped and the args' value is returned as created.
        /// </summary>
        private VariableValue OnCallExternal(string signature, List<FunctionCallParameter> parameters, CancellationToken ct, string threadId, out List<VariableValue> afterCallParameters)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Get HOST function return \"{0}\"", signature), ct, threadId);
            ExternalCallEventArgs e = new ExternalCallEventArgs() { Parameters = parameters, Signarure = signature, CancellationToken = ct, ThreadId = threadId };
            CallExternal?.Invoke(this, e);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            afterCallParameters = e.ParametersAfterCall;
            return e.ReturnValue;
        }

        /// <summary>
        /// Same pattern as OnCallExternal: the host answers by filling Value in the event args.
        /// </summary>
        private VariableValue OnGetExternal(string signature, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Get HOST property: \"{0}\"", signature), ct, threadId);
            ExternalVariableEventArgs e = new ExternalVariableEventArgs() { VariableName = signature, CancellationToken = ct, ThreadId = threadId };
            GetExternal?.Invoke(this, e);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return e.Value;
        }

        private void OnSetExternal(string signature, VariableValue value, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Set HOST property: \"{0}\"", signature), ct, threadId);
            ExternalVariableEventArgs e = new ExternalVariableEventArgs() { VariableName = signature, Value = value, CancellationToken = ct, ThreadId = threadId };
            SetExternal?.Invoke(this, e);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
        }

        /// <summary>
        /// Callers pass the returned ScriptContent straight to LoadScript without checking it.
        /// </summary>
        internal string OnQueryFileContent(string scriptId, CancellationToken ct, string threadId)
        {
            string logId = CallsStack.Instance.Log(string.Format("EXS Get file content for: \"{0}\"", scriptId), ct, threadId);
            QuertyFileContentEventArgs e = new QuertyFileContentEventArgs() { ScriptId = scriptId, CancellationToken = ct, ThreadId = threadId };
            QueryFileContent?.Invoke(this, e);
            CallsStack.Instance.LogCompleted(logId, ct, threadId);
            return e.ScriptContent;
        }

        #endregion
    }
}
