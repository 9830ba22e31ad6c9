/*
 * Builds a paging bar inside a container on a given workbench and keeps CurrentPageNo between 1
 * and PagesCount. Load lays out First, Previous, a current-page label, Next and Last on a
 * translucent panel. Each navigation handler moves the page, refreshes the label and button states
 * through UpdateLabelCurrentPage, and then raises PageChanged so the owner can reload its content.
 * Load must run before the other methods, since they use the panel and control ids it stores.
 * Every method that touches frames activates the paginator's workbench and restores the one active
 * before.
 */
using SOLBETIX.Configuration;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using System;
using System.Collections.Generic;
using DirectUI = GameScriptHandler.Modules.DirectUI;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.Gallery.Views
{
   using Translators = CaligineNet.Translators;

   public class Paginator
   {
      #region Members ==============================
      /// <summary>
      /// Workbench the bar lives on. Load sets it, and each frame change is made with it active.
      /// </summary>
      private string _workbenchId = "";
      private string PanelID = "";
      private string _buttonNavigate2Last = "";
      private string _buttonNavigate2Next = "";
      private string _buttonNavigate2Prev = "";
      private string _buttonNavigate2First = "";
      private string _labelCurrentPage = "";
      /// <summary>
      /// When false, all four buttons stay disabled and the page label uses the disabled text
      /// colour.
      /// </summary>
      private bool _enabled;
      #endregion ====================================

      #region Properties ============================
      /// <summary>
      /// Defaults to 100 until Load overwrites it with the caller's count.
      /// </summary>
      public int PagesCount { get; set; } = 100;
      public int CurrentPageNo { get; set; }
      public string ID { get; set; } = Guid.NewGuid().ToString();
      #endregion ====================================

      #region Events ===============================
      /// <summary>
      /// Raised only when a navigation click actually changes the page, after the label has been
      /// refreshed.
      /// </summary>
      public event EventHandler PageChanged;
      #endregion ====================================

      #region Methods ==============================
      /// <summary>
      /// Stores the page state, then builds the bar on its own workbench. The bar is attached to
      /// containerId only after every control and the label text are in place.
      /// </summary>
      public void Load(string workbenchId, string containerId, int containerWidth, int top, bool enabled, int currentPage, int pagesCount)
      {
         _workbenchId = workbenchId;
         CurrentPageNo = currentPage;
         PagesCount = pagesCount;
         _enabled = enabled;

         string wbName = Workbench.Management.GetName();
         Workbench.Management.Activate(_workbenchId);

         // Controls are placed from the right, each anchored topRight. workingX starts 24 in from
         // the container width and drops by each control's width plus a 24 gap.
         int workingX = containerWidth - 24;
         // The page label takes the width left after four 150 wide buttons and six 24 gaps. For a
         // 1200 wide container that is 1200 - 144 - 600 = 456, and workingX steps through 1176,
         // 1002, 828, 348 and 174 for Last, Next, the label, Previous and First.
         int labelCurrentWidth = containerWidth - 24 * 6 - 600;

         // The panel is 123 high, so the 75 high controls at y 24 leave a 24 margin above and
         // below.
         PanelID = Workbench.Frames.Panel.CreatePanel(0, top, GuiCommons.Types.EAnchorType.topLeft,
                                       containerWidth, 123, GuiCommons.Types.EFaceDrawingMethod.solidColor, "#211218", 0.6f);
         Workbench.Frames.Helpers.SetZIndex(PanelID, 1);

         LinkedAction linkedActionLast = LinkedAction.FromAction(NavLast_OnClick);
         _buttonNavigate2Last = Workbench.Frames.Button.CreateButton(linkedActionLast, _enabled, workingX, 24, GuiCommons.Types.EAnchorType.topRight,
                                                                 150, 75, "fancy_button");
         Workbench.Frames.Helpers.SetBorderAuto(_buttonNavigate2Last,
                                                    "fancy_button", 1f);
         string contentLast = Workbench.Content.Text.CreateText(Translators.Translator.Translate("tkeys.by_components.galleryPaginator1.btnLast.text"),
                                                            SysConfig.Gui.Label.TextColor, 0, 0, 0, 0,
                                                            GuiCommons.Types.EVerticalAlignment.center, GuiCommons.Types.EHorizontalAlignment.center, SysConfig.Gui.Label.Font);
         Workbench.Frames.Helpers.Content(_buttonNavigate2Last, contentLast);
         Workbench.Frames.Panel.ToPanel(PanelID, _buttonNavigate2Last);

         workingX -= (150 + 24);
         LinkedAction linkedActionNext = LinkedAction.FromAction(NavNext_OnClick);
         _buttonNavigate2Next = Workbench.Frames.Button.CreateButton(linkedActionNext, _enabled, workingX, 24, GuiCommons.Types.EAnchorType.topRight,
                                                                 150, 75, "fancy_button");
         Workbench.Frames.Helpers.SetBorderAuto(_buttonNavigate2Next,
                                                    "fancy_button", 1f);
         string contentNext = Workbench.Content.Text.CreateText(Translators.Translator.Translate("tkeys.by_components.galleryPaginator1.btnNext.text"),
                                                            SysConfig.Gui.Label.TextColor, 0, 0, 0, 0,
                                                            GuiCommons.Types.EVerticalAlignment.center, GuiCommons.Types.EHorizontalAlignment.center, SysConfig.Gui.Label.Font);
         Workbench.Frames.Helpers.Content(_buttonNavigate2Next, contentNext);
         Workbench.Frames.Panel.ToPanel(PanelID, _buttonNavigate2Next);

         workingX -= (150 + 24);
         _labelCurrentPage = Workbench.Frames.Label.CreateLabel(workingX, 24, GuiCommons.Types.EAnchorType.topRight,
                                                       labelCurrentWidth, 75, GuiCommons.Types.EFaceDrawingMethod.none, "ABSENT", 0f);
         Workbench.Frames.Panel.ToPanel(PanelID, _labelCurrentPage);

         workingX -= (labelCurrentWidth + 24);
         LinkedAction linkedActionPrev = LinkedAction.FromAction(NavPrev_OnClick);
         _buttonNavigate2Prev = Workbench.Frames.Button.CreateButton(linkedActionPrev, _enabled, workingX, 24, GuiCommons.Types.EAnchorType.topRight,
                                                                 150, 75, "fancy_button");
         Workbench.Frames.Helpers.SetBorderAuto(_buttonNavigate2Prev,
                                                    "fancy_button", 1f);
         string contentPrev = Workbench.Content.Text.CreateText(Translators.Translator.Translate("tkeys.by_components.galleryPaginator1.btnPrevious.text"),
                                                            SysConfig.Gui.Label.TextColor, 0, 0, 0, 0,
                                                            GuiCommons.Types.EVerticalAlignment.center, GuiCommons.Types.EHorizontalAlignment.center, SysConfig.Gui.Label.Font);
         Workbench.Frames.Helpers.Content(_buttonNavigate2Prev, contentPrev);
         Workbench.Frames.Panel.ToPanel(PanelID, _buttonNavigate2Prev);

         workingX -= (150 + 24);
         LinkedAction linkedActionFirst = LinkedAction.FromAction(NavFirst_OnClick);
         _buttonNavigate2First = Workbench.Frames.Button.CreateButton(linkedActionFirst, _enabled, workingX, 24, GuiCommons.Types.EAnchorType.topRight,
                                                    150, 75, "fancy_button");
         Workbench.Frames.Helpers.SetBorderAuto(_buttonNavigate2First,
                                                    "fancy_button", 1f);
         string contentFirst = Workbench.Content.Text.CreateText(Translators.Translator.Translate("tkeys.by_components.galleryPaginator1.btnFirst.text"),
                                                            SysConfig.Gui.Label.TextColor, 0, 0, 0, 0,
                                                            GuiCommons.Types.EVerticalAlignment.center, GuiCommons.Types.EHorizontalAlignment.center, SysConfig.Gui.Label.Font);
         Workbench.Frames.Helpers.Content(_buttonNavigate2First, contentFirst);
         Workbench.Frames.Panel.ToPanel(PanelID, _buttonNavigate2First);

         // Sets the initial label text and button states before the panel is attached to the
         // container.
         Calls.CallNow(UpdateLabelCurrentPage);

         Workbench.Frames.Panel.ToPanel(containerId, PanelID);
         Workbench.Management.Activate(wbName);
      }

      /// <summary>
      /// Moves the whole bar by distance along y through the panel offset.
      /// </summary>
      public void VShift(int distance)
      {
         string wbName = Workbench.Management.GetName();
         Workbench.Management.Activate(_workbenchId);
         Workbench.Frames.Helpers.Offset(PanelID, 0, distance);
         Workbench.Management.Activate(wbName);
      }

      /// <summary>
      /// Already on or past the last page: no change and no event.
      /// </summary>
      public void NavLast_OnClick(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         if (CurrentPageNo >= PagesCount)
         {
            return;
         }

         CurrentPageNo = PagesCount;
         Calls.CallNow(UpdateLabelCurrentPage);

         PageChanged?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// On page 1 or below there is no earlier page, so no change and no event.
      /// </summary>
      public void NavPrev_OnClick(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         if (CurrentPageNo <= 1)
         {
            return;
         }

         CurrentPageNo--;
         Calls.CallNow(UpdateLabelCurrentPage);

         PageChanged?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Next stops at PagesCount, the same bound Last uses.
      /// </summary>
      public void NavNext_OnClick(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         if (CurrentPageNo >= PagesCount)
         {
            return;
         }

         CurrentPageNo++;
         Calls.CallNow(UpdateLabelCurrentPage);

         PageChanged?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// First does nothing when already on page 1.
      /// </summary>
      public void NavFirst_OnClick(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         if (CurrentPageNo <= 1)
         {
            return;
         }

         CurrentPageNo = 1;
         Calls.CallNow(UpdateLabelCurrentPage);

         PageChanged?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Has the linked-action signature used with Calls.CallNow; its arguments are not read.
      /// Redraws the label from the translated template with CurrentPageNo as {0} and PagesCount as
      /// {1}. It then enables First and Previous only above page 1, and Next and Last only below
      /// PagesCount. On page 1 of 1 all four are disabled, as they are whenever _enabled is false.
      /// </summary>
      public void UpdateLabelCurrentPage(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         GuiCommons.Types.Color color;
         if (_enabled == true)
         {
            color = SysConfig.Gui.Label.TextColor;
         }
         else
         {
            color = SysConfig.Gui.Label.TextColorDisabled;
         }

         string textAsKey = Translators.Translator.Translate("tkeys.by_components.galleryPaginator1.lblCurrent.text");
         string textDisplayed = string.Format(textAsKey, CurrentPageNo, PagesCount);

         string wbName = Workbench.Management.GetName();
         Workbench.Management.Activate(_workbenchId);

         string content = Workbench.Content.Text.CreateText(textDisplayed, color, 0, 0, 0, 0,
                                                            GuiCommons.Types.EVerticalAlignment.center, GuiCommons.Types.EHorizontalAlignment.center, SysConfig.Gui.Label.Font);
         Workbench.Frames.Helpers.Content(_labelCurrentPage, content);

         Workbench.Frames.Helpers.Enabled(_buttonNavigate2First, _enabled && CurrentPageNo > 1);

         Workbench.Frames.Helpers.Enabled(_buttonNavigate2Prev, _enabled && CurrentPageNo > 1);

         Workbench.Frames.Helpers.Enabled(_buttonNavigate2Next, _enabled && CurrentPageNo < PagesCount);

         Workbench.Frames.Helpers.Enabled(_buttonNavigate2Last, _enabled && CurrentPageNo < PagesCount);

         Workbench.Management.Activate(wbName);
      }

      /// <summary>
      /// Removes the bar from the Gui layer and empties every stored id, so a later Load builds a
      /// fresh bar.
      /// </summary>
      public void Clear()
      {
         string wbName = Workbench.Management.GetName();
         Workbench.Management.Activate(_workbenchId);

         DirectUI.Helpers.Remove(PanelID, SOLBETIX.Configuration.Layers.Gui);
         PanelID = "";
         _buttonNavigate2Last = "";
         _buttonNavigate2Next = "";
         _buttonNavigate2Prev = "";
         _buttonNavigate2First = "";
         _labelCurrentPage = "";

         Workbench.Management.Activate(wbName);
      }
      #endregion ====================================
   }
}
