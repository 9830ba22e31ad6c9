/*
 * Exposes message-box dialogs to the script solver. RegisterModules binds each script method name
 * under "modules.message" to a static handler, along with that handler's typed parameter list. The
 * solver then passes arguments to the handlers as a positional VariableValue list. Each show
 * handler converts those arguments, builds centred text content, constructs an ok, yes/no or
 * textured yes/no form, and pushes it on top of a dialog layer of the currently active screen,
 * found by its code. The close handlers remove the topmost window or all windows from such a
 * layer. Every handler throws InvalidCastException when the layer can't host dialogs, and returns
 * null.
 */
using System.Collections.Generic;
using System.Threading;
using BrileDex;
using RalveTra;
using BrileDexManager;
using GameControls.Modules2.Msgbox;
using GameData;
using GuiCommons.LinkableAction;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.Content;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons {
  /// <summary>
  /// Holds no state of its own: every handler looks up the active screen through the ScreenData
  /// singleton on each call, so a dialog lands on whatever screen is active when the script runs.
  /// </summary>
  internal static class Message {

    /// <summary>
    /// The order of entries in each parameter array must match the indexes its handler reads. For
    /// example, layerName is entry 3 for ok but entry 10 for yesnoTextured, so reordering one side
    /// without the other sends values to the wrong argument. The list variable is replaced before
    /// each registration, and ToArray hands the solver its own array.
    /// </summary>
    public static void RegisterModules() {
      var paramsList = new List<DocumentedParameter> {
        new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
      };
      // closeAll and closeTopmost each take a single argument, the code of the layer to act on.
      Solver.Instance.RegisterSolver("modules.message", new Documented { ElementName = "closeAll", ElementDocumentation = "" }, paramsList.ToArray(), Hnd_closeAll);

      paramsList = new List<DocumentedParameter> {
        new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
      };
      Solver.Instance.RegisterSolver("modules.message", new Documented { ElementName = "closeTopmost", ElementDocumentation = "" }, paramsList.ToArray(), Hnd_closeTopmost);

      // Eleven entries, matching indexes 0 to 10 in Hnd_yesnoTextured: the two texture strings sit
      // at 8 and 9, and layerName comes last.
      paramsList = new List<DocumentedParameter> {
        new DocumentedParameter { ElementName = "linkedActionY", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "yEnabled", ElementType = "bool", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "yToltip", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "linkedActionN", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "nEnabled", ElementType = "bool", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "nTooltip", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "title", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "textureCM", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "textureRes", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
      };
      Solver.Instance.RegisterSolver("modules.message", new Documented { ElementName = "yesnoTextured", ElementDocumentation = "" }, paramsList.ToArray(), Hnd_yesnoTextured);

      // Thirteen entries, matching indexes 0 to 12 in Hnd_yesno; the form width and height are the
      // last two and are read as ints.
      paramsList = new List<DocumentedParameter> {
        new DocumentedParameter { ElementName = "textY", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "linkedActionY", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "yEnabled", ElementType = "bool", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "yToltip", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "textN", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "linkedActionN", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "nEnabled", ElementType = "bool", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "nTooltip", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "title", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "formWidth", ElementType = "int", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "formHeight", ElementType = "int", ElementDocumentation = "" }
      };
      // This is the first of two registrations under the name "yesno"; they differ only in their
      // parameter lists (thirteen entries here, five below), so both lists must stay distinct when
      // either is edited.
      Solver.Instance.RegisterSolver("modules.message", new Documented { ElementName = "yesno", ElementDocumentation = "" }, paramsList.ToArray(), Hnd_yesno);

      paramsList = new List<DocumentedParameter> {
        new DocumentedParameter { ElementName = "linkedActionY", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "linkedActionN", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "title", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
      };
      // The short "yesno" form takes only the two action strings plus title, text and layer, and
      // is bound to Hnd_yesno_Alt01.
      Solver.Instance.RegisterSolver("modules.message", new Documented { ElementName = "yesno", ElementDocumentation = "" }, paramsList.ToArray(), Hnd_yesno_Alt01);

      paramsList = new List<DocumentedParameter> {
        new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "title", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "text", ElementType = "string", ElementDocumentation = "" },
        new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
      };
      // ok takes one action string instead of a yes/no pair.
      Solver.Instance.RegisterSolver("modules.message", new Documented { ElementName = "ok", ElementDocumentation = "" }, paramsList.ToArray(), Hnd_ok);
    }

    /// <summary>
    /// Shows a single-button dialog whose linked action is given as a string; the four arguments
    /// are read by position in the order registered for "ok".
    /// </summary>
    public static VariableValue Hnd_ok(string method,
      List<VariableValue> parameters, CancellationToken ct, string threadId) {
      var linkedAction = parameters[0].CastToString();
      var title        = parameters[1].CastToString();
      var text         = parameters[2].CastToString();
      var layerName    = parameters[3].CastToString();

      // The label content comes from a factory rather than an inline TextContent, so its font and
      // colour follow the factory, not the settings used by the yes/no handlers.
      var content = GameControls.UFactory.Content.FctText.ForWindowLabel(text);
      var scr     = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
      // The cast gives the null argument the type LinkedAction, so overload resolution sees a
      // LinkedAction in that position.
      var frm     = new OkForm(false, title, content, linkedAction, (LinkedAction)null);

      // The form is built before the layer is checked, so it is simply dropped when this throws. A
      // null result from GetLayerByCode also fails the pattern match and raises the same
      // exception.
      if (scr.GetLayerByCode(layerName) is IDialogsLayer dialogLayer) dialogLayer.AddTopWindow(frm);
      else throw new System.InvalidCastException("Specified layer can't host dialogs");

      // The script receives no value, and the dialog stays open after the handler returns.
      return null;
    }
    /// <summary>
    /// ModalDialog YesNo(string linkedActionY, string linkedActionN,
    ///                   string title, string text, string layerName)
    /// </summary>        
    public static VariableValue Hnd_yesno_Alt01(string method,
      List<VariableValue> parameters, CancellationToken ct, string threadId) {
      // Short yes/no form: button texts, enabled states, tooltips and size are not passed in, so
      // they are left to the five-argument YNForm constructor.
      var linkedActionY = parameters[0].CastToString();
      var linkedActionN = parameters[1].CastToString();
      var title         = parameters[2].CastToString();
      var text          = parameters[3].CastToString();
      var layerName     = parameters[4].CastToString();

      // Font and text colour are fixed here ("Regular", white), whereas Hnd_yesno reads them from
      // SysConfig.Gui.Label; only the margins come from configuration in both.
      var content = new TextContent {
        Font   = "Regular", HAlign = GuiCommons.Types.EHorizontalAlignment.Center,
        VAlign = GuiCommons.Types.EVerticalAlignment.Center, Text = text,
        TextColor = GuiCommons.Types.Color.White,
        Margins   = new GuiCommons.Types.Sides(SysConfig.Gui.Common.Margins)
      };

      var scr = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
      // Only the two action strings reach the form.
      var frm = new YNForm(false, title, content, linkedActionY, linkedActionN);

      if (scr.GetLayerByCode(layerName) is IDialogsLayer dialogLayer) dialogLayer.AddTopWindow(frm);
      else throw new System.InvalidCastException("Specified layer can't host dialogs");

      return null;
    }
    /// <summary>
    /// ModalDialog YesNo(string textY, string linkedActionY, bool YEnabled, string YTooltip,
    ///                   string textN, string linkedActionN, bool NEnabled, string NTooltip, 
    ///                   string title, string text, string layerName,
    ///                   int formWidth, int formHeight)
    /// </summary>
    public static VariableValue Hnd_yesno(string method,
      List<VariableValue> parameters, CancellationToken ct, string threadId) {
      // Positions follow the thirteen-entry registration: booleans at 2 and 6, integers at 11 and
      // 12, and strings everywhere else.
      var textY         = parameters[0].CastToString();
      var linkedActionY = parameters[1].CastToString();
      var YEnabled      = parameters[2].CastToBool();
      var YTooltip      = parameters[3].CastToString();
      var textN         = parameters[4].CastToString();
      var linkedActionN = parameters[5].CastToString();
      var NEnabled      = parameters[6].CastToBool();
      var NTooltip      = parameters[7].CastToString();
      var title         = parameters[8].CastToString();
      var text          = parameters[9].CastToString();
      var layerName     = parameters[10].CastToString();
      var formWidth     = parameters[11].CastToInt();
      var formHeight    = parameters[12].CastToInt();

      // The text style comes from the label settings in SysConfig, so changing those settings
      // restyles these dialogs but not the short or textured ones.
      var color = SysConfig.Gui.Label.TextColor;
      var content = new TextContent {
        Font   = SysConfig.Gui.Label.Font, HAlign = GuiCommons.Types.EHorizontalAlignment.Center,
        VAlign = GuiCommons.Types.EVerticalAlignment.Center,
        Text   = text,
        TextColor = color,
        Margins   = new GuiCommons.Types.Sides(SysConfig.Gui.Common.Margins)
      };
      var scr = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
      // formWidth and formHeight go to the form unchecked, so any range or zero handling is up to
      // YNForm.
      var frm = new YNForm(false, title, content, textY, linkedActionY, YEnabled, YTooltip, textN, 
        linkedActionN, NEnabled, NTooltip, formWidth, formHeight);

      if (scr.GetLayerByCode(layerName) is IDialogsLayer dialogLayer) dialogLayer.AddTopWindow(frm);
      else throw new System.InvalidCastException("Specified layer can't host dialogs");

      return null;
    }

    /// <summary>
    /// ModalDialog YesNoTextured(string linkedActionY, bool YEnabled, string YTooltip,
    ///                            string linkedActionN, bool NEnabled, string NTooltip,
    ///                            string title, string text,
    ///                            string textureCM, string textureRes, string layerName)
    ///                             
    /// </summary>        
    public static VariableValue Hnd_yesnoTextured(string method,
      List<VariableValue> parameters, CancellationToken ct, string threadId) {
      // Positions follow the eleven-entry registration; this form has no custom button texts, but
      // it does take enabled flags and tooltips for both buttons.
      var linkedActionY = parameters[0].CastToString();
      var YEnabled      = parameters[1].CastToBool();
      var YTooltip      = parameters[2].CastToString();
      var linkedActionN = parameters[3].CastToString();
      var NEnabled      = parameters[4].CastToBool();
      var NTooltip      = parameters[5].CastToString();
      var title         = parameters[6].CastToString();
      var text          = parameters[7].CastToString();
      var textureCM     = parameters[8].CastToString();
      var textureRes    = parameters[9].CastToString();
      var layerName     = parameters[10].CastToString();

      // The styling matches Hnd_yesno_Alt01: fixed font and white text, with margins from common
      // settings.
      var content = new TextContent {
        Font   = "Regular", HAlign = GuiCommons.Types.EHorizontalAlignment.Center,
        VAlign = GuiCommons.Types.EVerticalAlignment.Center, Text = text,
        TextColor = GuiCommons.Types.Color.White,
        Margins   = new GuiCommons.Types.Sides(SysConfig.Gui.Common.Margins)
      };

      var scr = ScreenData.Instance.ScreenFlowManager.ActiveScreen;
      // The two texture strings are passed to YNFormTextured exactly as the script supplied them.
      var frm = new YNFormTextured(false, title, content, linkedActionY, YEnabled, YTooltip, linkedActionN, NEnabled,
                                   NTooltip, textureCM, textureRes);

      if (scr.GetLayerByCode(layerName) is IDialogsLayer dialogLayer) dialogLayer.AddTopWindow(frm);
      else throw new System.InvalidCastException("Specified layer can't host dialogs");

      return null;
    }

    /// <summary>
    /// void CloseTopmost(string layerName)
    /// </summary>        
    public static VariableValue Hnd_closeTopmost(string method,
      List<VariableValue> parameters, CancellationToken ct, string threadId) {
      // Removes only the window at the top of the named layer's dialog stack; the windows below it
      // stay open.
      var layerName = parameters[0].CastToString();
      // The layer is resolved on the active screen at call time, so a dialog opened on an earlier
      // screen can't be closed from here once another screen is active.
      if (ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName) is IDialogsLayer dialogLayer)
        dialogLayer.RemoveTopWindow();
      else throw new System.InvalidCastException("Specified layer can't host dialogs");

      return null;
    }

    /// <summary>
    /// void CloseAll(string layerName)
    /// </summary>        
    public static VariableValue Hnd_closeAll(string method,
      List<VariableValue> parameters, CancellationToken ct, string threadId) {
      // Clears every window from the named layer in one call.
      var layerName = parameters[0].CastToString();
      if (ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName) is IDialogsLayer dialogLayer)
        dialogLayer.RemoveAllWindows();
      else throw new System.InvalidCastException("Specified layer can't host dialogs");

      // As with the other handlers, success gives the script null and failure surfaces only as the
      // exception thrown above.
      return null;
    }
  }
}
