/*
 * Exposes border reads and writes on frames to scripts. RegisterModules adds four entries to the
 * solver under modules.workbench.frames, each with its documented parameter list and handler. Each
 * handler reads its arguments by position and converts them with the Cast methods. It then calls
 * the matching Helpers method in the workbench frames module. Only getBorder returns a value,
 * wrapped as an int VariableValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using System.Threading;
using GameScriptHandler.Modules.Workbench.Frames;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers
{
  public static class Borders
  {
    public static void RegisterModules()
    {
      // The parameter order here matches the indexes Hnd_getBorder reads: controlId at 0 and
      // sideName at 1.
      List<DocumentedParameter> parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "controlId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "sideName",
          ElementType = "string",
          ElementDocumentation = ""
        }
    };

      BrileDexManager.Solver.Instance.RegisterSolver(
          "modules.workbench.frames",
          new Documented()
          {
            ElementName = "getBorder",
            ElementDocumentation = ""
          },
        parms.ToArray(),
        Hnd_getBorder
      );

      // Two-argument form of setBorder: a control id and a single int value, read at indexes 0 and
      // 1 by Hnd_setBorder.
      parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "controlId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "value",
          ElementType = "int",
          ElementDocumentation = ""
        }
    };

      BrileDexManager.Solver.Instance.RegisterSolver(
          "modules.workbench.frames",
          new Documented()
          {
            ElementName = "setBorder",
            ElementDocumentation = ""
          },
        parms.ToArray(),
        Hnd_setBorder
      );

      // All 4 sides:
      parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "controlId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "left",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "top",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "right",
          ElementType = "int",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "bottom",
          ElementType = "int",
          ElementDocumentation = ""
        }
    };

      // This entry has the same module and name as the two-argument setBorder, so only the
      // five-parameter list tells the two apart; this one routes to Hnd_setBorder2.
      BrileDexManager.Solver.Instance.RegisterSolver(
          "modules.workbench.frames",
          new Documented()
          {
            ElementName = "setBorder",
            ElementDocumentation = ""
          },
        parms.ToArray(),
         Hnd_setBorder2
      );

      parms = new List<DocumentedParameter>
      {
        new DocumentedParameter
        {
          ElementName = "controlId",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "colorsetName",
          ElementType = "string",
          ElementDocumentation = ""
        },
        new DocumentedParameter
        {
          ElementName = "multiplier",
          ElementType = "float",
          ElementDocumentation = ""
        },
    };

      // The multiplier is declared float here and read with CastToFloat in Hnd_setBorderAuto, so
      // the two must change together.
      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.frames",
        new Documented()
        {
          ElementName = "setBorderAuto",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_setBorderAuto
      );
    }

    public static VariableValue Hnd_getBorder(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string controlId = parameters[0].CastToString();
      string sideName = parameters[1].CastToString();

      // The side name is lowercased with the invariant culture before the lookup, so "Left",
      // "LEFT" and "left" all reach GetBorder as "left".
      sideName = sideName.ToLowerInvariant();

      // The local is named height, but it holds whatever border value GetBorder returns for that
      // side.
      int height = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetBorder(controlId, sideName);
      // The result is wrapped in a VariableValue typed int so the script receives an int; the
      // setters below return null instead.
      VariableValue ret = new VariableValue(new ValueTypeDef("int"));
      ret.SetValue(height);
      return ret;
    }

    public static VariableValue Hnd_setBorder(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string controlId = parameters[0].CastToString();
      int value = parameters[1].CastToInt();
      GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorder(controlId, value);
      return null;
    }

    /// <summary>
    /// Reads left, top, right and bottom at indexes 1 to 4, in the order they were registered. For
    /// example, arguments ("id", 1, 2, 3, 4) give left 1, top 2, right 3 and bottom 4.
    /// </summary>
    public static VariableValue Hnd_setBorder2(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string controlId = parameters[0].CastToString();
      int left = parameters[1].CastToInt();
      int top = parameters[2].CastToInt();
      int right = parameters[3].CastToInt();
      int bottom = parameters[4].CastToInt();
      GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorder(controlId, left, top, right, bottom);
      return null;
    }
    /// <summary>
    /// Passes the colour set name and the multiplier through unchanged. How the border is derived
    /// from them is left to SetBorderAuto.
    /// </summary>
    public static VariableValue Hnd_setBorderAuto(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      string controlId = parameters[0].CastToString();
      string colorSetName = parameters[1].CastToString();
      float multiplier = parameters[2].CastToFloat();
      GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(controlId, colorSetName, multiplier);
      return null;
    }
  }
}
