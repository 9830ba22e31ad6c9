/*
 * Wires up the script commands under modules.workbench.frames in one call. RegisterModules invokes
 * RegisterModules on each listed control class and each listed helper class, then registers its
 * own clear command. Clear takes no arguments and empties the frame bench of the currently active
 * workbench in the shared game data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalveTra;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames
{
  public static class Toc
  {
    /// <summary>
    /// Controls are registered first, then helpers, then clear; every call adds its entries to the
    /// same Solver singleton.
    /// </summary>
    public static void RegisterModules()
    {
      // Each control class contributes its own command names, so this list fixes which controls
      // scripts can reach.
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.Button.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.Chronos.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.CountDown.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.DragableButton.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.HScroll.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.Label.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.ListBox.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.ListOnScreen.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.ListView.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.Metronome.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.ModalBackground.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.Panel.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.SimpleControl.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Controls.Zone.RegisterModules();

      // Helpers:
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Borders.RegisterModules();
      // Together with Borders just above, these helper classes add commands on existing frames,
      // such as getBorder, enabled and getHeight.
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Content.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Enabled.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.LinkedAction.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.EventHandler.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Height.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Name.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Offset.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Padding.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Place.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Refresh.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Tint.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Tooltip.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Visible.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.Width.RegisterModules();
      GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames.Helpers.ZIndex.RegisterModules();

      // An empty list declares clear with zero parameters, which is why Hnd_clear never reads its
      // parameters.
      List<DocumentedParameter> parms = new List<DocumentedParameter>();

      // This clear is registered under modules.workbench.frames, a different module name from the
      // workbench management clear that takes a name.
      BrileDexManager.Solver.Instance.RegisterSolver(
        "modules.workbench.frames",
        new Documented()
        {
          ElementName = "clear",
          ElementDocumentation = ""
        },
        parms.ToArray(),
        Hnd_clear
      );
    }

    public static VariableValue Hnd_clear(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
    {
      // Acts only on ActiveBench because no workbench name is passed in; the management clear is
      // the one that takes a name.
      var data = GameData.Singleton.Instance.GameData;
      data.WorkbenchManager.ActiveBench.FrameBench.Clear();
      return null;
    }
  }
}
