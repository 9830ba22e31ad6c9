/*
 * Handles two script commands over the restore points in the shared game data: create pushes its
 * string argument, restoreLast pops one and runs it as a script. Any other method name throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

using RalveTra;
using System.Threading;


namespace GameScriptHandler.BrileDexHandlers.ModelExtensions {
  static class RestorePoint {
    public static VariableValue Process(string method, List<VariableValue> parameters, CancellationToken ct, string threadId) {
      GameData.AllGameData gameData = GameData.Singleton.Instance.GameData;

      if (method == "restorepoint.create(string)")
      {
        gameData.RestorePoints.Push(parameters[0].CastToString());
        return null;
      }
      else if(method == "restorepoint.restoreLast()")
      {
        string resPoint = gameData.RestorePoints.Pop();
        // The popped text runs with the caller's cancellation token and thread id, and the command
        // returns null.
        BrileDexManager.ScriptCaller.Instance.Execute(resPoint, ct, threadId);
        return null;
      } else
      {
        throw new NotSupportedException(method);
      }
    }
  }
}
