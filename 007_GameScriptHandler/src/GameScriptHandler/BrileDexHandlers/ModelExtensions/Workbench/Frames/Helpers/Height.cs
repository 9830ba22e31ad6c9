/*
 * Gives scripts three height commands on frames, getHeight, setHeight and unlockHeight, all under
 * modules.workbench.frames. RegisterModules builds a fresh parameter list for each command before
 * registering it with its handler. Each handler unpacks its arguments by index and calls the
 * same-named Helpers method in the frames module.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using System.Threading;

using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
  public static class Height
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
        }
      };

      BrileDexManager.Solver.Instance.RegisterSolver(
         "modules.workbench.frames",
          new RalveTra.Documented()
          {
            ElementName = "getHeight",
            ElementDocumentation = ""
          },
        parms.ToArray(),
        Hnd_getHeight
      );

      // The list is replaced rather than appended to, so each command is registered with only its
      // own parameters.
      parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "frameId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "height",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };

      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.frames",
        new RalveTra.Documented()
        {
          ElementName = "setHeight",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_setHeight
      );

      // unlockHeight takes a min and a max int after the frame id. They are forwarded to
      // UnlockHeight in that order, min then max.
      parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "frameId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "min",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "max",
          ElementType = "int",
          ElementDocumentation = ""
        }
      };

      BrileDexManager.Solver.Instance.RegisterSolver(
         "modules.workbench.frames",
          new RalveTra.Documented()
          {
            ElementName = "unlockHeight",
            ElementDocumentation = ""
          },
        parms.ToArray(),
        Hnd_unlockHeight
      );
    }

    /// <summary>
    /// Only getHeight returns a value: the helper's int is wrapped in a VariableValue of type int.
    /// </summary>
    public static VariableValue Hnd_getHeight(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      int height = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(parameters[0].CastToString());
      VariableValue ret = new VariableValue(new ValueTypeDef("int"));
      ret.SetValue(height);
      return ret;
    }

    /// <summary>
    /// Converts the second argument with CastToInt before passing it on; the script gets null back.
    /// </summary>
    public static VariableValue Hnd_setHeight(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string frameId = parameters[0].CastToString();
      int height = parameters[1].CastToInt();
      GameScriptHandler.Modules.Workbench.Frames.Helpers.SetHeight(frameId, height);
      return null;
    }

    /// <summary>
    /// Arguments are read at indexes 0, 1 and 2, the order documented in RegisterModules. For
    /// example, a call ("f", 10, 200) gives min 10 and max 200.
    /// </summary>
    public static VariableValue Hnd_unlockHeight(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string frameId = parameters[0].CastToString();
      int min = parameters[1].CastToInt();
      int max = parameters[2].CastToInt();
      GameScriptHandler.Modules.Workbench.Frames.Helpers.UnlockHeight(frameId, min, max);
      return null;
    }
  }
}
