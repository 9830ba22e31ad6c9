/*
 * Singleton facade the host uses to load, cache and run scripts, forwarding those calls to
 * ExecutionSpaceManager. On creation it subscribes to that manager's events. Task and file-content
 * events are re-raised to its own subscribers, while reads, writes and calls of external members
 * are resolved through functions registered in Solver. Reads first give QuertyMacroVariable
 * handlers a chance to claim the name.
 */
using RalveTra.CCTypes;

using System;
using System.Collections.Generic;

using BrileDex;
using RalveTra;
using BrileDex.Diagnostics;
using System.Threading;
using BrileDex.Evaluable;
using Newtonsoft.Json.Linq;

namespace BrileDexManager
{
  /// <summary>
  /// This class calls the scripts.
  /// </summary>
  public sealed class ScriptCaller
  {
    private static readonly object syncRoot = new object();
    #region Singleton stuff

    /// <summary>
    /// volatile supports the double-checked lock in Instance.
    /// </summary>
    private static volatile ScriptCaller instance;

    #endregion singleton stuff

    /// <summary>
    /// Thread id used by ExecuteInMainThread and registered with CallsStack when the singleton is
    /// created.
    /// </summary>
    public const string NAME_OF_MAIN_THREAD = "MAIN_THREAD";

    public event EventHandler<TaskStartedEventArgs> TaskStarted;
    public event EventHandler<TaskCompletedEventArgs> TaskCompleted;
    public event EventHandler<QuertyFileContentEventArgs> QueryFileContent;
    public event EventHandler<ExternalVariableEventArgs> QuertyMacroVariable;

    /// <summary>
    /// Runs once, from Instance, so each manager event gets one handler from this class.
    /// </summary>
    private ScriptCaller()
    {
      ExecutionSpaceManager.Instance.QueryFileContent += Instance_QueryFileContent;
      ExecutionSpaceManager.Instance.SetExternal += Instance_SetExternal;
      ExecutionSpaceManager.Instance.GetExternal += Instance_GetExternal;
      ExecutionSpaceManager.Instance.CallExternal += Instance_CallExternal;
      ExecutionSpaceManager.Instance.TaskStarted += Instance_TaskStarted;
      ExecutionSpaceManager.Instance.TaskCompleted += Instance_TaskCompleted;
    }
    private void Instance_TaskStarted(object sender, TaskStartedEventArgs e)
    {
      TaskStarted?.Invoke(sender, e);
    }
    private void Instance_TaskCompleted(object sender, TaskCompletedEventArgs e)
    {
      TaskCompleted?.Invoke(sender, e);
    }

    private void Instance_CallExternal(object sender, ExternalCallEventArgs e)
    {
      // GetCallSolver converts e.Parameters to values; any non-zero code (-1, -2, -3 or -4)
      // surfaces as NotImplementedException naming the signature.
      var solver = Solver.Instance.GetCallSolver(e.Signarure, e.Parameters, out var theCode, out var realParameters);
      if (theCode != 0)
        throw new NotImplementedException($"Unknown method {e.Signarure}");

      e.ReturnValue = solver(e.Signarure, realParameters, e.CancellationToken, e.ThreadId);
      // The processor received this same list, so any changes it makes to the arguments become
      // visible to the caller.
      e.ParametersAfterCall = realParameters;
    }

    private bool QueryMacroVariable(object sender, ExternalVariableEventArgs e)
    {
      QuertyMacroVariable?.Invoke(sender, e);
      // A handler claims the name by setting IsMacroVariable, and the Solver lookup is then
      // skipped.
      return e.IsMacroVariable;
    }

    private void Instance_GetExternal(object sender, ExternalVariableEventArgs e)
    {
      if (QueryMacroVariable(sender, e))
        return;

      // The name is split at its last separator: taking the separator as a dot, Cfg.Sub.key calls
      // Cfg.Sub.get(string) with "key" as the argument. Only the text before '(' is used for
      // lookup, so the overload is chosen by argument types, not by the (string) suffix. A name
      // without a separator makes LastIndexOf return -1, and Substring then throws.
      var dotIndex = e.VariableName.LastIndexOf(Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE);
      var call1 = e.VariableName.Substring(0, dotIndex) + ".get(string)";

      var param1 = new List<FunctionCallParameter>();

      var main = e.VariableName.Substring(dotIndex + 1);
      var test2 = new FunctionCallParameter
      {
        TypeName = EEngineDataType.@string.ToString(),
        Value = new VariableValue(new ValueTypeDef(EEngineDataType.@string.ToString()))
      };
      test2.Value.Read(main);
      test2.Analyse();
      param1.Add(test2);

      var solver = Solver.Instance.GetCallSolver(call1, param1, out var theCode, out var realParameters);
      // Lookup failures throw here too, but without a message.
      if (theCode != 0)
        throw new NotImplementedException();

      e.Value = solver(call1, realParameters, e.CancellationToken, e.ThreadId);
    }

    private void Instance_SetExternal(object sender, ExternalVariableEventArgs e)
    {
      var dotIndex = e.VariableName.LastIndexOf(Deffinitions.NON_OPERATORS.DOT_SEPARATOR_INSTANCE);
      // Writes mirror reads: the key and e.Value become the two arguments of set, and macro
      // handlers are not consulted.
      var call1 = e.VariableName.Substring(0, dotIndex) + ".set(string, string)";

      var param1 = new List<FunctionCallParameter>();

      var main = e.VariableName.Substring(dotIndex + 1);
      var test2 = new FunctionCallParameter
      {
        TypeName = EEngineDataType.@string.ToString(),
        Value = new VariableValue(new ValueTypeDef(EEngineDataType.@string.ToString()))
      };
      test2.Value.Read(main);
      test2.Analyse();
      param1.Add(test2);

      test2 = new FunctionCallParameter
      {
        TypeName = EEngineDataType.@string.ToString(),
        Value = new VariableValue(new ValueTypeDef(EEngineDataType.@string.ToString()))
      };
      // The placeholder string value is replaced by the value being assigned before Analyse runs.
      test2.Value = e.Value;
      test2.Analyse();
      param1.Add(test2);

      var solver = Solver.Instance.GetCallSolver(call1, param1, out var theCode, out var realParameters);
      if (theCode != 0)
        throw new NotImplementedException();

      // The setter's return value is discarded.
      solver(call1, realParameters, e.CancellationToken, e.ThreadId);
    }

    private void Instance_QueryFileContent(object sender, QuertyFileContentEventArgs e)
    {
      QueryFileContent?.Invoke(sender, e);
    }

    #region Static instance

    public static ScriptCaller Instance
    {
      get
      {
        // Double-checked locking: the second test inside the lock stops two threads from both
        // constructing the instance.
        if (instance == null)
        {
          lock (syncRoot)
          {
            if (instance == null)
            {
              instance = new ScriptCaller();
              // Done only on first creation, so the call stack knows which thread id is the main
              // one.
              CallsStack.Instance.NameOfMainThread = NAME_OF_MAIN_THREAD;
            }
          }
        }

        return instance;
      }
    }

    #endregion static instance

    /// <summary>
    /// Executes an asynchronuos action. An idle clone instance gets created to perform the background task.
    /// </summary>
    /// <example>
    /// a.b.c() // Run in the background while an idle clone instance gets created that runs under thread id 'threadId'.
    /// </example>
    public VariableValue ExecuteAsynchronuos(string fullCall, CancellationToken ct, string threadId)
    {
      return ExecutionSpaceManager.Instance.CallLinkedActionAsynchronuos(fullCall, ct, threadId);
    }
    public void LoadFromContent(string scriptId, string scriptContent, CancellationToken ct, string threadId)
    {
      ExecutionSpaceManager.Instance.LoadFromContent(scriptId, scriptContent, ct, threadId);
    }
    public void EnsureScriptCached(string scriptId, CancellationToken ct, string threadId)
    {
      ExecutionSpaceManager.Instance.EnsureScriptCached(scriptId, ct, threadId);
    }
    public void RemFromCache(string scriptId, CancellationToken ct, string threadId)
    {
      ExecutionSpaceManager.Instance.RemFromCache(scriptId, ct, threadId);
    }
    public void ClearCache(CancellationToken ct, string threadId)
    {
      ExecutionSpaceManager.Instance.ClearCache(ct, threadId);
    }
    public bool IsAlreadyCached(string scriptId, CancellationToken ct, string threadId)
    {
      return ExecutionSpaceManager.Instance.IsAlreadyCached(scriptId, ct, threadId);
    }
    /// <summary>
    /// Allows you to run a method in the main thread (public static void MyModule.run(string input)).
    /// You can execute methods like this: pow(1,2);MyModule.run("Awesome");
    /// </summary>
    public VariableValue ExecuteInMainThread(string fullCall)
    {
      // Uses no cancellation and the fixed main thread id, and expects a void result.
      return Execute(fullCall, EEngineDataType.@void.ToString(), CancellationToken.None, NAME_OF_MAIN_THREAD);
    }
    /// <summary>
    /// Allows you to run a method (public static void MyModule.run(string input)).
    /// You can execute methods like this: pow(1,2);MyModule.run("Awesome");
    /// </summary>
    public VariableValue Execute(string fullCall, CancellationToken ct, string threadId)
    {
      // Defaults the expected return type to void.
      return Execute(fullCall, EEngineDataType.@void.ToString(), ct, threadId);
    }
    /// <summary>
    /// Allows you to run a method (public static {returnType} MyModule.run(string input)).
    /// You can execute methods like this: pow(1,2);MyModule.run("Awesome");
    /// </summary>
    public VariableValue Execute(string fullCall, string returnType, CancellationToken ct, string threadId)
    {
      // Every Execute overload ends here and passes the requested return type as text.
      return ExecutionSpaceManager.Instance.CallLinkedAction(fullCall, returnType, ct, threadId);
    }
    public bool IsFunctionDefined(string script, string method, string requiredAttributes, List<string> parameters, CancellationToken ct, string threadId)
    {
      return ExecutionSpaceManager.Instance.IsFunctionDefined(script, method, requiredAttributes, parameters, ct, threadId);
    }
    public bool IsVariableDefined(string script, string variableName, CancellationToken ct, string threadId)
    {
      return ExecutionSpaceManager.Instance.IsVariableDefined(script, variableName, ct, threadId);
    }
  }
}
