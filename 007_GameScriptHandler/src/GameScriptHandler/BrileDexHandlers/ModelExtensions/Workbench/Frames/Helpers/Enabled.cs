/*
 * Registers one script command, enabled, under modules.workbench.frames, taking a frameId string
 * and an enabled bool, and maps it to Hnd_enabled. The handler converts both arguments by position
 * and forwards them to the frames module's Enabled helper.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using System.Threading;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
  public static class Enabled
  {
    public static void RegisterModules()
    {
      List<DocumentedParameter> parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "frameId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "enabled",
          ElementType = "bool",
          ElementDocumentation = ""
        }
    };

      BrileDexManager.Solver.Instance.RegisterSolver(
          "modules.workbench.frames",
          new Documented()
          {
            ElementName = "enabled",
            ElementDocumentation = ""
          },
        parms.ToArray(),
        Hnd_enabled
      );
    }

    /// <summary>
    /// Index 0 is the frame id and index 1 the flag, matching the registered parameter order;
    /// nothing is returned to the script.
    /// </summary>
    public static VariableValue Hnd_enabled(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string frameId = parameters[0].CastToString();
      bool enabled = parameters[1].CastToBool();
      GameScriptHandler.Modules.Workbench.Frames.Helpers.Enabled(frameId, enabled);
      return null;
    }
  }
}
