/*
 * Exposes script-level operations to the BrileDex engine under the "modules.script" namespace by
 * registering one handler per operation with the solver singleton. Every handler takes the called
 * method name, positional VariableValue arguments, a cancellation token and a thread id, and
 * returns a VariableValue or null. The task handlers (asyncCancel, wait, waitAll, forgetReturn)
 * share the ThreadCancellationSources and RunningTasks dictionaries on the GameData singleton, and
 * several handlers bracket their work with CallsStack Log and LogCompleted calls. RegisterModules
 * has to run before scripts can resolve any of these names; it also registers queueSyncCall
 * through RegisterMigratedModules.
 */
using BrileDex;
using BrileDex.Diagnostics;
using RalveTra;
using RalveTra.CCTypes;
using BrileDexManager;
using GameData;
using GuiCommons.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    //= BrileDex LIB
    internal static class Scripts
    {
        /// <summary>
        /// Registers only queueSyncCall; RegisterModules calls this first, so the whole namespace
        /// is registered by one call to RegisterModules.
        /// </summary>
        public static void RegisterMigratedModules()
        {
            //queueSyncCall
            var parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }};
            // The descriptor array declares a single string argument, "linkedAction", which the
            // handler reads by position as index 0.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "queueSyncCall", ElementDocumentation = "" }, parameters.ToArray(), Hnd_queueSyncCall);
        }

        /// <summary>
        /// Casts the first argument to a string, logs the call, passes the name on to
        /// GameScriptHandler.Modules.Scripts.QueueSyncCall and returns null, so the script gets no
        /// value back.
        /// </summary>
        public static VariableValue Hnd_queueSyncCall(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string name = parameters[0].CastToString();
            // Log returns a code that identifies this entry, and LogCompleted below needs that
            // same code to close it; if QueueSyncCall throws, the entry is never closed.
            string code = CallsStack.Instance.Log($"modules.script.queueSyncCall: {name}", ct, threadId);
            GameScriptHandler.Modules.Scripts.QueueSyncCall(name);
            CallsStack.Instance.LogCompleted(code, ct, threadId);

            return null;
        }

        #region modules.script
        /// <summary>
        /// Each block below builds a new list of parameter descriptors (name, type, attribute) and
        /// passes it as an array along with the handler delegate; a handler's argument indices
        /// follow the order of its descriptors.
        /// </summary>
        public static void RegisterModules()
        {
            RegisterMigratedModules();

            //enumerateLocalFolders
            var parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "rootFolder", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "onFolderTemplate", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "onErrorTemplate", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "onCompleted", ElementType = "string", ElementDocumentation = "" } };
            // enumerateLocalFolders declares four string arguments, but its handler throws before
            // it reads any of them.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "enumerateLocalFolders", ElementDocumentation = "" }, parameters.ToArray(), Hnd_enumerateLocalFolders);

            //getFilesOrFolders
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "rootFolder", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "nameTemplate", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "getFilesOrFolders", ElementDocumentation = "" }, parameters.ToArray(), Hnd_getFilesOrFolders);

            //folderExists
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "folderName", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "folderExists", ElementDocumentation = "" }, parameters.ToArray(), Hnd_folderExists);

            //resourceExists
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "resourceName", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "resourceExists", ElementDocumentation = "" }, parameters.ToArray(), Hnd_resourceExists);

            //call
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "call", ElementDocumentation = "" }, parameters.ToArray(), Hnd_call);

            //asyncCall
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "asyncCall", ElementDocumentation = "" }, parameters.ToArray(), Hnd_asyncCall);

            //asyncCancel
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "taskId", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "asyncCancel", ElementDocumentation = "" }, parameters.ToArray(), Hnd_asyncCancel);

            //wait
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "taskId", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "wait", ElementDocumentation = "" }, parameters.ToArray(), Hnd_wait);

            //waitAll
            parameters = new List<DocumentedParameter>() { };
            // waitAll is registered with an empty descriptor array, because its handler reads no
            // arguments.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "waitAll", ElementDocumentation = "" }, parameters.ToArray(), Hnd_waitAll);

            //forgetReturn
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "taskId", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "forgetReturn", ElementDocumentation = "" }, parameters.ToArray(), Hnd_forgetReturn);

            //getReturn
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "returnType", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "getReturn", ElementDocumentation = "" }, parameters.ToArray(), Hnd_getReturn);

            //readFile
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "scriptName", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "readFile", ElementDocumentation = "" }, parameters.ToArray(), Hnd_readFile);

            //isFunctionDefined
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "scriptId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "functionName", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "parameterType1...N", ElementType = "string", ElementDocumentation = "", ElementAttribute = "params" } };
            // The "params" ElementAttribute marks the last descriptor, "parameterType1...N", as
            // the variable-length tail after scriptId and functionName.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "isFunctionDefined", ElementDocumentation = "" }, parameters.ToArray(), Hnd_isFunctionDefined);

            //isFunctionDefinedEx
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "scriptId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "functionName", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "attributes", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "parameterType1...N", ElementType = "string", ElementDocumentation = "", ElementAttribute = "params" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "isFunctionDefinedEx", ElementDocumentation = "" }, parameters.ToArray(), Hnd_isFunctionDefinedEx);

            //isVariableDefined
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "scriptId", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "variableName", ElementType = "string", ElementDocumentation = "" } };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "isVariableDefined", ElementDocumentation = "" }, parameters.ToArray(), Hnd_isVariableDefined);

            //combinePath
            parameters = new List<DocumentedParameter>() { new DocumentedParameter() { ElementName = "leftPath", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "rightPath", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter() { ElementName = "addScriptNameSeparator", ElementType = "bool", ElementDocumentation = "" } };
            // The third descriptor is typed bool, and Hnd_combinePath reads it with CastToBool.
            BrileDexManager.Solver.Instance.RegisterSolver("modules.script", new Documented() { ElementName = "combinePath", ElementDocumentation = "" }, parameters.ToArray(), Hnd_combinePath);
        }

        /// <summary>
        /// This handler, like getFilesOrFolders, folderExists and resourceExists, throws
        /// ThisLegacyMethodShouldNotBeUsedException without reading its arguments, so a script
        /// calling the registered name gets that exception.
        /// </summary>
        public static VariableValue Hnd_enumerateLocalFolders(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        public static VariableValue Hnd_getFilesOrFolders(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        public static VariableValue Hnd_folderExists(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        public static VariableValue Hnd_resourceExists(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        /// <summary>
        /// Passes the first argument as a string to ScriptCaller.Instance.Execute and returns its
        /// result unchanged; unlike the task handlers, it writes nothing to CallsStack.
        /// </summary>
        public static VariableValue Hnd_call(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string variables = parameters[0].CastToString();

            return ScriptCaller.Instance.Execute(variables, ct, threadId);
        }


        /// <summary>
        /// Throws on every call, so nothing in this class adds entries to RunningTasks or
        /// ThreadCancellationSources.
        /// </summary>
        public static VariableValue Hnd_asyncCall(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        /// <summary>
        /// Returns true only when it finds a non-null source for the name that is not yet
        /// cancelled, and then cancels and disposes that source. It returns false for an unknown
        /// name, a null entry (the ?? true counts it as already cancelled) or a source already
        /// cancelled. The entry stays in the dictionary in both cases.
        /// </summary>
        public static VariableValue Hnd_asyncCancel(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string name = parameters[0].CastToString();
            string code = CallsStack.Instance.Log($"modules.script.asyncCancel: {name}", ct, threadId);
            CancellationTokenSource source;
            // Example: "t1" is missing, so TryGetValue fails and source is null; Dispose is
            // skipped through ?. and the method returns false.
            if (!GameData.Singleton.Instance.GameData.ThreadCancellationSources.TryGetValue(name, out source) || (source?.IsCancellationRequested ?? true))
            {
                source?.Dispose();
                CallsStack.Instance.LogCompleted(code, ct, threadId);
                return VariableValue.FromBool(false);
            }

            source?.Cancel();
            source?.Dispose();
            CallsStack.Instance.LogCompleted(code, ct, threadId);

            return VariableValue.FromBool(true);
        }

        /// <summary>
        /// Blocks until the named task ends and returns its VariableValue result. The entry is
        /// removed before the wait, so a second wait on the same id, or a wait after forgetReturn,
        /// throws NotSupportedException.
        /// </summary>
        public static VariableValue Hnd_wait(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string name = parameters[0].CastToString();
            string code = CallsStack.Instance.Log($"modules.script.wait: {name}", ct, threadId);
            if (!GameData.Singleton.Instance.GameData.RunningTasks.TryGetValue(name, out _))
                throw new NotSupportedException("Task already forgotten!");
            // The removal comes before the wait, so waitAll and forgetReturn no longer see this
            // task while it is awaited.
            GameData.Singleton.Instance.GameData.RunningTasks.TryRemove(name, out TaskReferenceData tsk);
            // ct is not passed to Wait, so this blocks until the task ends; a faulted task
            // surfaces here as an AggregateException from Task.Wait.
            tsk.Task.Wait();
            VariableValue ret = tsk.Task.Result;
            CallsStack.Instance.LogCompleted(code, ct, threadId);

            return ret;
        }

        /// <summary>
        /// Drains RunningTasks one entry at a time: it takes the first key, removes it and blocks
        /// on its task, and it discards each result. Count is checked again every pass, so tasks
        /// added during the loop are also awaited; with an empty dictionary it returns at once.
        /// </summary>
        public static VariableValue Hnd_waitAll(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string code = CallsStack.Instance.Log($"modules.script.waitAll", ct, threadId);
            while (GameData.Singleton.Instance.GameData.RunningTasks.Count > 0)
            {
                GameData.Singleton.Instance.GameData.RunningTasks.TryRemove(GameData.Singleton.Instance.GameData.RunningTasks.Keys.First(), out TaskReferenceData tsk);
                tsk.Task.Wait();
            }

            CallsStack.Instance.LogCompleted(code, ct, threadId);

            return null;
        }

        /// <summary>
        /// Drops the task's entry so that wait and waitAll skip it, without cancelling or awaiting
        /// the task. TryRemove simply returns false for an unknown id, so that case passes without
        /// error.
        /// </summary>
        public static VariableValue Hnd_forgetReturn(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string name = parameters[0].CastToString();
            string code = CallsStack.Instance.Log($"modules.script.forgetReturn: {name}", ct, threadId);
            GameData.Singleton.Instance.GameData.RunningTasks.TryRemove(name, out TaskReferenceData tsk);
            CallsStack.Instance.LogCompleted(code, ct, threadId);
            return null;
        }

        /// <summary>
        /// Reads two string arguments and passes them to the two-string overload of
        /// ScriptCaller.Instance.Execute, the second one as functionName, and returns the result
        /// unchanged.
        /// </summary>
        public static VariableValue Hnd_getReturn(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string variables = parameters[0].CastToString();
            string functionName = parameters[1].CastToString();
            return ScriptCaller.Instance.Execute(variables, functionName, ct, threadId);
        }

        public static VariableValue Hnd_readFile(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The extension is appended before the path is built, so "intro" becomes "intro.c-cup"
            // under SysConfig.Main.DataFolder.
            string _scriptName = parameters[0].CastToString() + ".c-cup";
            // The path comes from System.IO.Path.Combine, the text is read by
            // FileHelper.DoReadFile, and the result is wrapped as a string VariableValue.
            return VariableValue.FromString(Engine3DProxy.Helpers.FileHelper.DoReadFile(System.IO.Path.Combine(SysConfig.Main.DataFolder, _scriptName)));
        }

        /// <summary>
        /// Throws for every call, as do isFunctionDefined and isVariableDefined below.
        /// </summary>
        public static VariableValue Hnd_isFunctionDefinedEx(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        public static VariableValue Hnd_isFunctionDefined(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        public static VariableValue Hnd_isVariableDefined(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            throw new ThisLegacyMethodShouldNotBeUsedException();
        }

        /// <summary>
        /// Joins two script paths with exactly one "/" between them, resolving each leading "../"
        /// in the right part against the left part. It can also wrap the result in
        /// BrileDexEngine.SCRIPT_NAME_SEPARATOR on both sides.
        /// </summary>
        public static VariableValue Hnd_combinePath(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            string left = parameters[0].CastToString();
            string right = parameters[1].CastToString();
            bool addScriptNameSeparator = parameters[2].CastToBool();

            // A value starting with the separator is taken to end with it as well: the separator's
            // length is cut from both the front and the back, whatever the last characters are.
            if (left.StartsWith(BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR))
                left = left.Substring(BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR.Length, left.Length - (2 * BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR.Length));

            if (right.StartsWith(BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR))
                right = right.Substring(BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR.Length, right.Length - (2 * BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR.Length));

            // Each "../" removed from right moves left up one directory. Example: left "a/b/c/",
            // right "../d.x" gives right "d.x" and left "a/b", then "a/b/d.x" after the join. With
            // left "a", GetDirectoryName returns "" and the result is "/d.x".
            while (right.StartsWith("../"))
            {
                right = right.Substring("../".Length, right.Length - "../".Length);

                // A trailing slash is trimmed first, because GetDirectoryName of "a/b/c/" would
                // return "a/b/c" and the step up would be lost.
                if (left.EndsWith("/"))
                    left = left.Substring(0, left.Length - 1);

                left = System.IO.Path.GetDirectoryName(left);
                // GetDirectoryName can return Windows separators, so they are turned back to "/"
                // to keep the later EndsWith and StartsWith checks consistent.
                left = left.Replace("\\", "/");
            }

            // With slashes on both sides, one is dropped ("a/" + "/b" gives "a/b"); with neither,
            // one is added ("a" + "b" gives "a/b"); with exactly one, the parts are concatenated
            // as they are.
            if (left.EndsWith("/") && right.StartsWith("/"))
                left = left.Substring(0, left.Length - 1);
            else if (!left.EndsWith("/") && !right.StartsWith("/"))
                left = left + "/";

            string res = left + right;

            // Wraps the result in the same separator that the steps above strip, so the result can
            // be passed back in as left or right.
            if (addScriptNameSeparator)
                res = BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR + res + BrileDex.BrileDexEngine.SCRIPT_NAME_SEPARATOR;

            // Builds the string value directly as a CCString typed "string", instead of through
            // VariableValue.FromString as readFile does.
            return new VariableValue(new CCString(new ValueTypeDef("string"))
            {
                StringValue = res
            });
        }
        #endregion
    }
}
