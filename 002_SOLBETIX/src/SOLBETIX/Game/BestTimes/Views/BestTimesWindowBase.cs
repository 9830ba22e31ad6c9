/*
 * Builds and runs the best-times dialog. Load reads settings and creates an OK-only window. It
 * then fills the window's content area with a centred empty-state label when the active collection
 * has no gallery items, and otherwise with a list box. AddItems adds one row to that list box for
 * each unlocked puzzle solved at least once: an ordinal, a clickable image button, title and
 * author, and the best time. The image button calls ButtonClicked with the puzzle key to open a
 * large view of the solved image. The OK button runs OnCloseFancyWindow, which hides and destroys
 * the window.
 */
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Queries;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.BestTimes.Views
{
   using Prefabs = CaligineNet.Prefabs;
   using Preloader = Preloader.Helpers;
   using Translator = CaligineNet.Translators.Translator;
   using GameDesignersData = Data.Serializable.GameDesignersData.PuzzleItem;   
   using SaveGameData = Data.Serializable.SaveGameData.PuzzleItemSummary;

   public class BestTimesWindowBase
   {
      #region Members ==============================
      /// <summary>
      /// Id of the list box that rows are appended to. Load sets it only in the non-empty branch,
      /// so it stays empty for an empty collection and ButtonClicked then returns at once.
      /// </summary>
      protected string PanelID = "";
      /// <summary>
      /// The dialog created by Load; OnCloseFancyWindow sets it back to null after destroying it.
      /// </summary>
      protected WindowDialog _window;
      #endregion ====================================

      #region Methods ==============================
      /// <summary>
      /// Remembers the active workbench first. The frames below are built on the window's own
      /// workbench, and the workbench that was active on entry is reactivated once the window is
      /// shown.
      /// </summary>
      public void Load()
      {
         PuzzleBoard.Settings.Read();
         SoundAndMusic.Controller.Read();

         string wbName = Workbench.Management.GetName();

         // The OK button runs a list action holding a single closing action. The closing action
         // exists before the window does, so its Caller is filled in only after CreateWindowOkOnly
         // returns.
         LinkedAction linkedActionOk = LinkedAction.FromList(new List<LinkedAction>());
         LinkedAction linkedForClosing = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
         linkedActionOk.LinkedActionsList.Add(linkedForClosing);

         string windowTitle = Translator.Translate("tkeys.by_window.windowBestTimes.windowTitle");
         string closeButtonText = Translator.Translate("tkeys.by_window.windowBestTimes.btnOkText");
         WindowDialog.GetPreferredSizes("medium-wide", out int windowWidth, out int windowHeight);
         _window = WindowDialog.CreateWindowOkOnly(windowWidth, windowHeight,
                                                windowTitle, closeButtonText, "", linkedActionOk);

         // OnCloseFancyWindow casts its caller to WindowDialog, so this assignment has to happen
         // before the window is shown and can be clicked.
         linkedForClosing.Caller = _window;                     // The caller for OnCloseFancyWindow will be the fancy window

         Workbench.Management.Activate(_window.WorkbenchName);

         int workingWinWidth = Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID);
         int scrollbarWidth = SysConfig.Gui.Scrollbar.ScrollbarWidth;

         int width = Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID);
         int height = Workbench.Frames.Helpers.GetHeight(_window.WindowContentContainerID);

         // With no gallery items there is nothing to list, so a bordered label with the translated
         // empty-state text takes the place of the list box.
         if (ActiveCollection.GetGalleryItemsCount() < 1)
         {
            string contentText = Workbench.Content.Text.CreateText(Translator.Translate("tkeys.by_window.windowBestTimes.textIfEmpty"), SysConfig.Gui.Label.TextColor,
                                                                   0, 0, 0, 0,
                                                                   GuiCommons.Types.EVerticalAlignment.center,
                                                                   GuiCommons.Types.EHorizontalAlignment.center,
                                                                   SysConfig.Gui.Label.Font);
            string label = Workbench.Frames.Label.CreateLabel(
                                 0, 0, GuiCommons.Types.EAnchorType.topLeft,
                                 width, height,
                                 GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
            Workbench.Frames.Helpers.SetBorderAuto(label, "fancy_button", 1f);
            Workbench.Frames.Helpers.Content(label, contentText);

            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, label);
         }
         else
         {
            PanelID = Workbench.Frames.ListBox.CreateListBox(
                                               0, 0, GuiCommons.Types.EAnchorType.topLeft,
                                               width, height,
                                               GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
            Workbench.Frames.Helpers.SetZIndex(PanelID, 1);
            // Rows are laid out in the list box width minus the scrollbar width. For example, a
            // 1000 wide list box with a 20 wide scrollbar leaves rows 980 to work with.
            int workingWidth = Workbench.Frames.Helpers.GetWidth(PanelID) - scrollbarWidth;
            AddItems(workingWidth);

            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, PanelID);
         }

         WindowDialog.Show(_window, SOLBETIX.Configuration.Layers.Dialogs);
         Workbench.Management.Activate(wbName);

      }

      /// <summary>
      /// Walks the display order from its last key down to the first, so rows are appended in
      /// reverse display order. i is passed on as the line index, so ordinals count down: shown
      /// items at indices 2, 1 and 0 are numbered 3, 2 and 1. A skipped item leaves a gap in the
      /// numbering.
      /// </summary>
      protected virtual void AddItems(int fullWidth)
      {
         string[] keysByDisplayOrder = ActiveCollection.GetsInDisplayOrder();

         for (int i = keysByDisplayOrder.Length - 1; i > -1; i--)
         {
            int currentPoints = ActiveCollection.GetExperiencePoints();
            GameDesignersData itemDesigned = ItemInActiveCollection.GetDesignersData(keysByDisplayOrder[i]);

            // An item is listed only when the current experience points reach its PointsRequired
            // and its prerequisites are met, and then only if it has been solved once.
            if (itemDesigned.PointsRequired <= currentPoints && ActiveCollection.ArePrerequisitesMet(itemDesigned))
            {
               // SetKey points ActiveCollectionItem at this item, which has to happen before its
               // SaveGameData is read.
               ActiveCollectionItem.SetKey(itemDesigned.Key);

               if (ActiveCollectionItem.SaveGameData.SolvedOnce == true)
               {
                  AddSolvedItem(itemDesigned, ActiveCollectionItem.SaveGameData, i, fullWidth);
               }
            }
         }
      }
      /// <summary>
      /// Builds the row panel and appends it to the list box in PanelID, so Load must have created
      /// that list box first.
      /// </summary>
      protected void AddSolvedItem(GameDesignersData itemDesigned, SaveGameData itemSaved, int lineIndex, int fullWidth)
      {
         string contentLine = CreateSolvedItemLine(itemDesigned, itemSaved, lineIndex, fullWidth);
         Workbench.Frames.ListBox.ToListBox(PanelID, contentLine);
      }

      /// <summary>
      /// Builds one row panel and returns its id. workingHeight is the panel height minus its top
      /// and bottom borders, so a 200 high panel with 10 wide borders gives 180. From left to right
      /// the row holds the ordinal label at x = border (100 wide), the image button at x = 100, the
      /// title label right after the button, and the 200 wide right-aligned time label near the far
      /// edge.
      /// </summary>
      protected string CreateSolvedItemLine(GameDesignersData itemDesigned, SaveGameData itemSaved, int lineIndex, int fullWidth)
      {
         string contentPanel = Workbench.Frames.Panel.CreatePanel(0, 0, GuiCommons.Types.EAnchorType.topLeft,
                                                                          200, 200,
                                                                          GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
         Workbench.Frames.Helpers.SetBorderAuto(contentPanel, "fancy_button_tint");
         int border = Workbench.Frames.Helpers.GetBorder(contentPanel, "top");
         int workingHeight = Workbench.Frames.Helpers.GetHeight(contentPanel) - border - Workbench.Frames.Helpers.GetBorder(contentPanel, "bottom");

         string contentLabel1 = Workbench.Content.Text.CreateText((lineIndex + 1).ToString(), SysConfig.Gui.Label.TextColor,
                                                                  0, 0, 0, 0,
                                                                  GuiCommons.Types.EVerticalAlignment.center,
                                                                  GuiCommons.Types.EHorizontalAlignment.center,
                                                                  SysConfig.Gui.Label.Font);
         string ordinalLabel = Workbench.Frames.Label.CreateLabel(
                                  border,
                                  border,
                                  GuiCommons.Types.EAnchorType.topLeft,
                                  100, workingHeight,
                                  GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
         Workbench.Frames.Helpers.Content(ordinalLabel, contentLabel1);
         Workbench.Frames.Panel.ToPanel(contentPanel, ordinalLabel);

         // The puzzle key is the action's only argument, and ButtonClicked reads it back as
         // parameters[0].
         var linkedActionArgs = new List<SimpleValue>();
            SimpleValue argument1 = new SimpleValue(itemDesigned.Key);
            linkedActionArgs.Add(argument1);
         LinkedAction clickToZoom = LinkedAction.FromAction(ButtonClicked, linkedActionArgs, "");
         // Button width is the inner height times 1.7777, truncated. A height of 180 gives
         // (int)319.986 = 319.
         int bw = (int)(1.0 * workingHeight * 1.7777); // buttonWidth
         string iconButton = Workbench.Frames.Button.CreateButton(
                                  clickToZoom, 
                                  true, 
                                  100, 0,
                                  GuiCommons.Types.EAnchorType.topLeft,
                                  bw, workingHeight,
                                  "fancy_button_tint");
         Workbench.Frames.Helpers.SetBorderAuto(iconButton, "fancy_button_tint");
         GuiCommons.Types.Color tint = GuiCommons.Types.ColorHelper.ConvertFromHexOrName("#11FFFF");
         Workbench.Frames.Helpers.Tint(iconButton, tint);
         string iconPath = System.IO.Path.Combine(Configuration.Graphics.GAME_IMAGES_FOLDER, itemDesigned.ImageFolder, itemDesigned.ButtonImage);
         string iconTexture = Workbench.Content.Texture.CreateTextureStretchedToFill(SysConfig.Main.MainCM,
                                                     iconPath,
                                                     GuiCommons.Types.Color.White);
         Workbench.Frames.Helpers.Content(iconButton, iconTexture);
         Workbench.Frames.Panel.ToPanel(contentPanel, iconButton);

         string iconTooltip = Prefabs.Windows.PartsFactory.CreateTooltipText(Translator.Translate("tkeys.utilities.click_to_zoom"));
         Workbench.Frames.Helpers.Tooltip(iconButton, iconTooltip);

         TimeSpan timeSpan = GetSolvedItemBestTime(itemSaved);
         string contentLabel2 = Workbench.Content.Text.CreateText(GetSolvedItemTimeAsString(timeSpan),
                                                                  SysConfig.Gui.Label.TextColor,
                                                                  0,0,0,0,
                                                                  GuiCommons.Types.EVerticalAlignment.center,
                                                                  GuiCommons.Types.EHorizontalAlignment.right,
                                                                  SysConfig.Gui.Label.Font);
         // The time label's x leaves room for its own 200 width plus both borders and the control
         // spacing. With fullWidth 980, border 10 and spacing 8, it starts at 980 - 200 - 20 - 8 =
         // 752.
         string timeLabel = Workbench.Frames.Label.CreateLabel(
                                 fullWidth - 200 - 2 * border - SysConfig.Gui.Common.ControlSpacing,
                                 0,
                                 GuiCommons.Types.EAnchorType.topLeft,
                                 200, workingHeight,
                                 GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
         Workbench.Frames.Helpers.Content(timeLabel, contentLabel2);
         Workbench.Frames.Panel.ToPanel(contentPanel, timeLabel);

         // The title label runs from the end of the image button (bw + 100) to where the time
         // label starts. With the same numbers and bw 319, it is 980 - 20 - 8 - 200 - 319 - 100 =
         // 333 wide, so it ends at 419 + 333 = 752.
         int workingWidth = fullWidth - 2* border - SysConfig.Gui.Common.ControlSpacing -200 - bw - 100;
         string contentLabel3 = Workbench.Content.Text.CreateText(GetSolvedItemMainTextAsString(itemDesigned),
                                                                  SysConfig.Gui.Label.TextColor,
                                                                  0, 0, 0, 0,
                                                                  GuiCommons.Types.EVerticalAlignment.center,
                                                                  GuiCommons.Types.EHorizontalAlignment.left,
                                                                  SysConfig.Gui.Label.Font);
         string mainLabel = Workbench.Frames.Label.CreateLabel(
                                 bw + 100,
                                 0,
                                 GuiCommons.Types.EAnchorType.topLeft,
                                 workingWidth, workingHeight,
                                 GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
         Workbench.Frames.Helpers.Content(mainLabel, contentLabel3);
         Workbench.Frames.Panel.ToPanel(contentPanel, mainLabel);

         return contentPanel;
      }

      /// <summary>
      /// The best time is the smallest Duration among the item's records, read as TimeSpan ticks.
      /// Min throws InvalidOperationException if Records is empty.
      /// </summary>
      protected TimeSpan GetSolvedItemBestTime(SaveGameData puzzleItemSummary)
      {
         long bestRecord = puzzleItemSummary.Records.Min(x => x.Duration);
         return new TimeSpan(bestRecord);
      }

      /// <summary>
      /// Formats the time as two-digit hours, minutes and seconds, followed by the milliseconds in
      /// a text markup block with its own font and a vertical shift of -5. For example, 65.042
      /// seconds becomes 00:01:05 with .042 in the markup. Only the Hours component is used, so
      /// whole days do not appear.
      /// </summary>
      protected string GetSolvedItemTimeAsString(TimeSpan timeSpan)
      {
         string presentation = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
         string milliseconds = string.Format(".{0:000}", timeSpan.Milliseconds);
         string rMilliseconds = $"<Text><Font>DEBUGGERNOTE</Font><VShift>-5</VShift><DisplayText>{milliseconds}</DisplayText></Text>";
         string result = presentation + rMilliseconds;

         return result;
      }

      /// <summary>
      /// Title and author are looked up by prefixing their keys with "tkeys.". The translated "by"
      /// text sits directly before the author, on a second line started by the LineStart markup.
      /// </summary>
      protected string GetSolvedItemMainTextAsString(GameDesignersData itemDesigned)
      {
         string title = CaligineNet.Translators.Translator.Translate("tkeys." + itemDesigned.Title);
         string author = CaligineNet.Translators.Translator.Translate("tkeys." + itemDesigned.Author);
         string composedAuthor = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowBestTimes.list.by");
         return title + "<LineStart/>" + composedAuthor + author;
      }

      /// <summary>
      /// Does nothing until Load has created the list box. Otherwise it looks up the item by the
      /// key carried in the button's action and opens its solved image, sized to the item's board
      /// width and height, with the translated unzoom hint as the message.
      /// </summary>
      public void ButtonClicked(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         if (string.IsNullOrEmpty(PanelID))
         {
            return;
         }

         GameDesignersData itemDesigned = ItemInActiveCollection.GetDesignersData(parameters[0].GetAsString());

         string itemName = Path.Combine(itemDesigned.ImageFolder, itemDesigned.SolvedImage);
         int gameBoardWidth = itemDesigned.BoardWidth;
         int gameBoardHeight = itemDesigned.BoardHeight ;
         string completionMessage = Translator.Translate("tkeys.utilities.click_to_unzoom");

         Preloader.BrileDexSignalHandler.OpenLageSprite(itemName, gameBoardWidth, gameBoardHeight, completionMessage);
      }

      /// <summary>
      /// The caller is the window, as set in Load. The window is hidden from the same Dialogs layer
      /// it was shown on, then destroyed, and _window is cleared.
      /// </summary>
      protected void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         WindowDialog fancyWindow = (WindowDialog)caller;
         WindowDialog.Hide(fancyWindow, SOLBETIX.Configuration.Layers.Dialogs);

         fancyWindow.Destroy();

         _window = null;
      }
      #endregion ====================================
   }
}
