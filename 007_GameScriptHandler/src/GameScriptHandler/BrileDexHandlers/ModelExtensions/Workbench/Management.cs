/*
 * Exposes workbench management to scripts under modules.workbench.management. The activate and
 * clear commands take a workbench name, while clearActive and getName take none. Each handler
 * forwards to the same-named method of the Workbench Management module. Only getName returns a
 * value, as a string VariableValue.
 */
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using System.Threading;

using GameScriptHandler.Modules.Workbench;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench
{
  static class Management
  {
    public static void RegisterModules()
    {
      List<DocumentedParameter> parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "workbench",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };

      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.management",
        new Documented()
        {
          ElementName = "activate",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_activate
      );
      // A fresh empty list gives clearActive no parameters; the same is repeated for getName
      // below.
      parms = new List<DocumentedParameter>();

      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.management",
        new Documented()
        {
          ElementName = "clearActive",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_clearActive
      );

      parms = new List<DocumentedParameter>();

      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.management",
        new Documented()
        {
          ElementName = "getName",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_getName
      );

      // clear gets its own one-string list, like activate, so it takes the workbench name as its
      // only argument, which Hnd_clear reads at index 0.
      parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "workbench",
          ElementType = "string",
          ElementDocumentation = ""
        }
      };

      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.management",
        new Documented()
        {
          ElementName = "clear",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_clear
      );
    }

    /// <summary>
    /// The name at index 0 is passed as is to Activate; no lookup or check is done here.
    /// </summary>
    public static VariableValue Hnd_activate(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      GameScriptHandler.Modules.Workbench.Management.Activate(parameters[0].CastToString());
      return null;
    }

    /// <summary>
    /// The name is returned through VariableValue.FromString, whereas the int getters elsewhere
    /// build a typed VariableValue by hand.
    /// </summary>
    public static VariableValue Hnd_getName(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      return VariableValue.FromString(GameScriptHandler.Modules.Workbench.Management.GetName());
    }

    public static VariableValue Hnd_clearActive(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      GameScriptHandler.Modules.Workbench.Management.ClearActive();
      return null;
    }

    public static VariableValue Hnd_clear(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      GameScriptHandler.Modules.Workbench.Management.Clear(parameters[0].CastToString());
      return null;
    }
  }
}
