/*
 * Routes the game's forwarded signals, whose first parameter is an action id, to actions: opening
 * a link or a folder's index file, a centered enlarged image over a dimmed screen, a translated
 * OK-only message box, or the image-info and record-times controllers. SetSignalHandler installs
 * two entry points, and the custom one turns an ESignals member name into its number and defers to
 * the numeric one. The UI paths build inside a workbench they activate, restore the previous one,
 * and close through a linked action carrying what must be torn down.
 */
using System;
using System.Collections.Generic;
using GameScriptHandler.Modules;
using AlvavioReader;
using Modules = GameScriptHandler.Modules;

using GuiCommons.Exceptions;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Configuration;
using Sys = GameScriptHandler.Modules.Sys;

namespace SOLBETIX.Game.Preloader.Helpers
{
  internal static class BrileDexSignalHandler
  {
    /// <summary>
    /// Values must equal the case labels in BrileDexSignalTarget, which switches on plain ints.
    /// </summary>
    private enum ESignals
    {
      OpenUrl = 1,
      OpenLargeSprite = 2,
      OpenMessageBoxOk = 3,
      OpenFolder = 4,
      OpenImageInfo = 101,
      OpenPuzzleTimesWindow = 102
    }

    public static void 
    SetSignalHandler()
    {
      GameData.Singleton.Instance.GameData.SignalForwarder = LinkedAction.FromAction(BrileDexSignalTarget);
      GameData.Singleton.Instance.GameData.SignalForwarderCustom = LinkedAction.FromAction(BrileDexSignalTargetCustom);

    }

    /// <summary>
    /// Replaces parameters[0] in the caller's own list with the parsed id and passes the same list
    /// on; Enum.Parse throws ArgumentException for an unknown name, and "OpenFolder" becomes 4.
    /// </summary>
    private static void BrileDexSignalTargetCustom(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
    {
      string s = parameters[0].GetAsString();
      SimpleValue sv = new SimpleValue((int)Enum.Parse(typeof(ESignals), s));
      parameters[0] = sv;
      BrileDexSignalTarget(caller, linkedActionIdentifier, parameters);
    }

    /// <summary>
    /// Layouts: ids 1, 4, 101 and 102 read one string at [1]; 2 reads image file, width, height and
    /// tooltip at [1] to [4]; 3 reads text key, title key, size and button key. Any other id
    /// throws.
    /// </summary>
    private static void BrileDexSignalTarget(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
    {
      int type = parameters[0].GetAsInt();
      switch (type)
      {
        case 1:
          Sys.Web.OpenUrl(parameters[1].GetAsString());
          break;
        case 2:
          {
            string imageFile = parameters[1].GetAsString();
            string w = parameters[2].GetAsString();
            string h = parameters[3].GetAsString();
            string tt = parameters[4].GetAsString();
            // int.Parse throws FormatException if width or height is not a whole number.
            OpenLageSprite(imageFile, int.Parse(w), int.Parse(h), tt);
          }
          break;
        case 3:
          {
            // Text, title and button keys get the "tkeys." prefix, so "hello" is translated as
            // "tkeys.hello"; the size at [3] is passed on without it.
            string tti = "tkeys." + parameters[1].GetAsString();
            string ti = "tkeys." + parameters[2].GetAsString();
            string s = parameters[3].GetAsString();
            string bt = "tkeys." + parameters[4].GetAsString();
            OpenMessageBoxOk(tti, ti, s, bt);
          }
          break;
        case 4:
          OpenFolder(parameters[1].GetAsString());
          break;

        case 101:
          OpenImageInfo(parameters[1].GetAsString());
          break;

        case 102:
          OpenPuzzleTimesWindow(parameters[1].GetAsString());
          break;
        default:
          throw new UnknowEnumMemberException("Unknown signal id!");
      }
    }

    private static void
    OpenMessageBoxOk(string textTextId, string titleTextId, string size, string buttonTextId)
    {
      int w,h;
      WindowDialog.GetPreferredSizes(size, out w, out h);
      string text = Translator.Translate(textTextId);
      string title = Translator.Translate(titleTextId);
      string button = Translator.Translate(buttonTextId); 
      LinkedAction la = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
      WindowDialog window = WindowDialog.CreateWindowOkOnly(w, h, title, button, "", la);
      // The window needs the action when it is created, so it becomes the action's Caller only
      // afterwards; OnCloseFancyWindow casts that caller back to WindowDialog.
      la.Caller = window; 

      string activeWorkbenchName = Modules.Workbench.Management.GetName();
      // New frames go into the active workbench, hence the window's own is activated before
      // building and the saved name is reactivated at the end.
      Modules.Workbench.Management.Activate(window.WorkbenchName);
      // For example, an 800-wide container and a 20-wide scrollbar give a 780-wide label.
      int width = Modules.Workbench.Frames.Helpers.GetWidth(window.WindowContentContainerID) - 
        SysConfig.Gui.Scrollbar.ScrollbarWidth;
      string mainText = Modules.Workbench.Content.Text.CreateText(text,
       SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left, 
       SysConfig.Gui.Label.Font);
      string mainLabel = Modules.Workbench.Frames.Label.CreateLabel(0, 0, EAnchorType.Top, width, -1, 
        EFaceDrawingMethod.StretchedJoined, "ABSENT", 0.0f);
      Modules.Workbench.Frames.Helpers.SetBorderAuto(mainLabel, "fancy_button", 1.0f);
      Modules.Workbench.Frames.Helpers.Content(mainLabel, mainText);
      Modules.Workbench.Frames.Panel.ToPanel(window.WindowContentContainerID, mainLabel);


      WindowDialog.Show(window, "dialogs");

      Modules.Workbench.Management.Activate(activeWorkbenchName);
    }

    private static void
    OpenFolder(string folder)
    {
      string indexFile;
      AlvavioReader.AlvavioReader.GetSchema(folder, out indexFile);
      Sys.Web.OpenUrl(indexFile);
    }

    public static void OpenLageSprite(string imageFile, int width, int height, string tooltipText)
    {
      string oldActiveWorkbench = Modules.Workbench.Management.GetName();
      // Ids, including the temporary workbench, get Guid suffixes so repeated opens never share
      // names.
      string tempWorkbench = "TEMPWORKBENCH" + Guid.NewGuid().ToString();
      string spriteId = "largeSprite" + Guid.NewGuid().ToString();
      string spriteIdBlocker = "blockerSprite" + Guid.NewGuid().ToString();
      Modules.Workbench.Management.Activate(tempWorkbench);



      string image = Graphics.GAME_IMAGES_FOLDER + imageFile;
      // An 800x600 image lands at x = (1920 - 800) / 2 = 560, y = (1080 - 600) / 2 = 240; images
      // larger than the screen get negative offsets.
      int y = (1080 - height) / 2;
      int x = (1920 - width) / 2;
      Modules.Sprites.FromStretchedImage(spriteId, SysConfig.Main.MainCM, image, width, height, x, y);
      Modules.Sprites.SetZIndex(spriteId, 0);
      Modules.Sprites.Layer(spriteId, "oups_sprites");
      // The dim layer is a white pixel stretched over the full screen at z -1 behind the image,
      // made 0.6 transparent and tinted black.
      Modules.Sprites.FromStretchedImage(spriteIdBlocker, SysConfig.Main.MainCM, 
       Graphics.PIXEL_WHITE, 1920, 1080, 0, 0);
      Modules.Sprites.SetZIndex(spriteIdBlocker, -1);
      Modules.Sprites.SetTransparency(spriteIdBlocker, 0.6f);
      Modules.Sprites.SetTint(spriteIdBlocker, Color.Black);
      Modules.Sprites.Layer(spriteIdBlocker, "oups_sprites");
     
      string blocker = Modules.Workbench.Frames.Zone.CreateZone("", 0, 0, 1920, 1080);
      List<SimpleValue> lv = new List<SimpleValue>();
      lv.Add(new SimpleValue(tempWorkbench));
      lv.Add(new SimpleValue(spriteId));
      lv.Add(new SimpleValue(spriteIdBlocker));
      lv.Add(new SimpleValue(blocker));
      // CloseLageSprite reads these back by index: workbench, image sprite, dim sprite, zone; the
      // zone spans the screen, so the close action is not limited to the image area.
      LinkedAction la = LinkedAction.FromAction(CloseLageSprite,lv, "");
      Modules.Workbench.Frames.Helpers.SetLinkedAction(blocker, la);
      string tooltip = PartsFactory.CreateTooltipText(tooltipText);
      Modules.Workbench.Frames.Helpers.Tooltip(blocker, tooltip);
      
      Modules.Workbench.Frames.Helpers.Place(blocker, "oups_sprites");
      Modules.Workbench.Management.Activate(oldActiveWorkbench); 
    }

    public static void OpenImageInfo(string collectionItemKey)
    {
      // The key is set before Begin runs so the controller starts with it already in place.
      Data.Queries.ActiveCollectionItem.SetKey(collectionItemKey);
      Calls.CallNow(Game.ImageInfo.Controller.Begin);
    }

    public static void OpenPuzzleTimesWindow(string collectionItemKey)
    {
      Data.Queries.ActiveCollectionItem.SetKey(collectionItemKey);
      Calls.CallNow(Game.RecordTimes.Controller.Begin);
    }

    /// <summary>
    /// parameters[0] is the temporary workbench from OpenLageSprite; it is activated so both
    /// sprites and the zone can be removed and it can be cleared, then the workbench active at
    /// close time is restored.
    /// </summary>
    private static void CloseLageSprite(object caller, string linkedActionIdentifier, 
      List<SimpleValue> parameters)
    {
      {
        string oldActiveWorkbench = parameters[0].GetAsString();
        string spriteId = parameters[1].GetAsString();
        string spriteIdBlocker = parameters[2].GetAsString();
        string blocker = parameters[3].GetAsString();
        string rememberedActiveWorkbench = Modules.Workbench.Management.GetName();
        Modules.Workbench.Management.Activate(oldActiveWorkbench); 
        Modules.Sprites.Remove(spriteId);
        Modules.Sprites.Remove(spriteIdBlocker);
        Modules.Workbench.Frames.Helpers.Remove(blocker, "oups_sprites");
        Modules.Workbench.Management.ClearActive();
        Modules.Workbench.Management.Activate(rememberedActiveWorkbench);
      }
    }

    private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, 
      List<SimpleValue> parameters)
    {
      // A caller of another type makes this cast throw InvalidCastException.
      WindowDialog w = (WindowDialog)caller;
      WindowDialog.Hide(w, "dialogs");
      w.Destroy();
    }


  }
}
