/*
 * Builds the gallery window, which shows one puzzle item at a time between two paginators. When
 * the active collection has no gallery items, it shows a single bordered label with a translated
 * message and stops. Otherwise AddItemInfo stacks four labels (main text, best time, thumbnail,
 * image info) and stores their IDs in fields, and both paginators send page changes to one
 * handler. The handler copies the new page to the other paginator, removes the four labels and
 * rebuilds them for the new item. If the item's height changed, it also moves the lower paginator.
 * AddItemInfo selects its item by setting the shared ActiveCollectionItem key, so later reads of
 * that query return that item.
 */
using System;
using System.Linq;

using GuiCommons.Types;
using GuiCommons.LinkableAction;
using SOLBETIX.CaligineNet;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data;
using SOLBETIX.Configuration;
using GameScriptHandler.Modules.Workbench;
using SOLBETIX.Data.Queries;
using GameScriptHandler.Modules;
using SOLBETIX.Data.Serializable;
using GameDesignersData = SOLBETIX.Data.Serializable.GameDesignersData;
using SaveGameData = SOLBETIX.Data.Serializable.SaveGameData;

namespace SOLBETIX.Game.Gallery.Views
{
    public class GalleryWindowSpt : GalleryWindowBase
    {
        protected override void AddWindowContent()
        {
            // The scrollbar width is subtracted so the stacked item labels and paginators leave
            // room for the container's vertical scrollbar.
            int windowContentContainerWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;
            // The full width and height are used only by the empty-collection label, which fills
            // the whole content area.
            int windowContentWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID);
            int windowContentHeight = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(_window.WindowContentContainerID);


            // lineTop is the running vertical position; each layout step below adds to it by
            // reference.
            int lineTop = 25;
            int galleryItemsCount = SOLBETIX.Data.Queries.ActiveCollection.GetGalleryItemsCount();
            if (galleryItemsCount < 1)
            {
                //Means collection do not have any galleryItem
                string noItemsText = Translator.Translate("tkeys.by_window.windowGallery.textIfEmpty");
                string noItemsTextId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(noItemsText,
                    SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.CENTER, SysConfig.Gui.Label.Font);

                // This early-return path never loads the paginators and never subscribes the page
                // handler, so the window stays static.
                _labelNoItemsID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 0, EAnchorType.AUTO, windowContentWidth, windowContentHeight,
                    EFaceDrawingMethod.COLORSET, "ABSENT", 0);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_labelNoItemsID, "fancy_button", 1);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelNoItemsID, noItemsTextId);
                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _labelNoItemsID);
                return;
            }

            // One control per page makes the page count equal the item count, which the index
            // mapping in Paginator_PageChanged relies on.
            int actibeControlsCount = 1;
            _paginator.Load(_window.WorkbenchName, _window.WindowContentContainerID, windowContentContainerWidth, lineTop, true, actibeControlsCount, galleryItemsCount);
            _paginator.PageChanged += Paginator_PageChanged;
            lineTop += //Paginator height is 147=123+24
            147;
            // Index galleryItemsCount - 1 is what page 1 maps to in the handler (PagesCount - 1),
            // so the first view agrees with the paginators.
            AddItemInfo(galleryItemsCount - 1, ref lineTop, windowContentContainerWidth);

            //Second paginator below the item
            _paginator2.Load(_window.WorkbenchName, _window.WindowContentContainerID, windowContentContainerWidth, lineTop, true, actibeControlsCount, galleryItemsCount);
            // Both paginators share this handler, which tells them apart by ID to know which one
            // to update.
            _paginator2.PageChanged += Paginator_PageChanged;

        }

        /// <summary>
        /// Each Create call adds its label's height to lineTop, and 24 pixels follow each label, so
        /// on return lineTop sits just below the item, where the lower paginator goes. The label
        /// IDs are kept in fields so the page handler can measure and remove them later.
        /// </summary>
        protected override void AddItemInfo(int itemIndex, ref int lineTop, int lineWidth)
        {
            string galleryItemKey = SOLBETIX.Data.Queries.ActiveCollection.GetGalleryItemKeyFromIndex(itemIndex);
            // Setting the key makes the following GetDesignersData call read this item.
            SOLBETIX.Data.Queries.ActiveCollectionItem.SetKey(galleryItemKey);
            GameDesignersData.PuzzleItem puzzleItemDesigned = SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData();
            _labelMainTextID = CreateMainTextLabel(puzzleItemDesigned, ref lineTop, lineWidth);

            //Space between main text
            lineTop += 24;

            _labelBestTimeID = CreateBestTimeLabel(puzzleItemDesigned, ref lineTop, lineWidth);

            lineTop += 24;

            _labelThumbnailID = CreateThumbnailLabel(puzzleItemDesigned, ref lineTop, lineWidth);

            lineTop += 24;

            _labelImageInfoID = CreateImageInfoLabel(puzzleItemDesigned, ref lineTop, lineWidth);
            lineTop += 24;
        }

        /// <summary>
        /// Adds the label only when the item has been solved at least once; otherwise it returns an
        /// empty ID and leaves top unchanged.
        /// </summary>
        private string CreateBestTimeLabel(GameDesignersData.PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            // The key is set again so SaveGameData below reads this item's saved summary.
            SOLBETIX.Data.Queries.ActiveCollectionItem.SetKey(itemDesigned.Key);
            if (SOLBETIX.Data.Queries.ActiveCollectionItem.SaveGameData.SolvedOnce)
            {
                string textString = GetBestTimeTextAsString(itemDesigned, SOLBETIX.Data.Queries.ActiveCollectionItem.SaveGameData);
                string textId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(textString,
                    SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.CENTER, SysConfig.Gui.Label.Font);
                // The label starts 200 high and the height lock is then lifted from 0 to
                // Int32.MaxValue, so its final height is measured after placement rather than
                // assumed.
                string labelId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, top, EAnchorType.AUTO, fullWidth, 200, EFaceDrawingMethod.COLORSET, "ABSENT", 0);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.UnlockHeight(labelId, 0, Int32.MaxValue);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelId, textId);
                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelId);

                // The measured height is added to top, which moves the following labels down by
                // however tall the text turned out.
                int labelHeight = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(labelId);
                top += labelHeight;
                return labelId;
            }

            return "";
        }

        /// <summary>
        /// Returns band markup, not plain text. It holds the formatted best time, a linked action
        /// that forwards signal 102 with the item key, a tooltip, and fixed foreground and hover
        /// colors.
        /// </summary>
        private string GetBestTimeTextAsString(GameDesignersData.PuzzleItem itemDesigned, SaveGameData.PuzzleItemSummary itemSaved)
        {
            var timespan = GetSolvedItemBestTime(itemSaved);
            string stringedTimespan = GetSolvedItemTimeAsString(timespan);
            string bestTimePattern = Translator.Translate("tkeys.by_window.windowGallery.bestTimeLabel");
            string bestTimeTooltipText = Translator.Translate("tkeys.by_window.windowGallery.bestTimeTooltip");
            // The translated pattern receives the hh:mm:ss string as argument {0}.
            string withArg = string.Format(bestTimePattern, stringedTimespan);
            string bestTimeXml = "<Band><DisplayText><Text><Font>label</Font><ForeColor>#D89E00</ForeColor><Scale>1</Scale><DisplayText>" + withArg + "</DisplayText><LinkedAction>modules.csforwarder.forwardSignal(102, \"" + itemDesigned.Key + "\");</LinkedAction><TooltipText>" + bestTimeTooltipText + "</TooltipText><TooltipFont></TooltipFont><TooltipTextColor>#FFFFFF</TooltipTextColor><HoverColor>#007FFF</HoverColor></Text></DisplayText><Align>Center</Align></Band>";
            return bestTimeXml;
        }

        protected TimeSpan GetSolvedItemBestTime(SaveGameData.PuzzleItemSummary puzzleItemSummary)
        {
            // Takes the shortest Duration across all records; Enumerable.Min throws on an empty
            // sequence, so Records must hold at least one entry.
            long minDuration = puzzleItemSummary.Records.Min(x => x.Duration);
            // Duration is treated as ticks of 100 ns; for example, 36,000,000,000 ticks gives a
            // one-hour span.
            TimeSpan stringTime = new TimeSpan(minDuration);
            return stringTime;
        }

        protected string GetSolvedItemTimeAsString(TimeSpan timeSpan)
        {
            // Each field is zero-padded to two digits; for example, 1 h 5 min 9 s gives
            // "01:05:09".
            string stringTime = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            string result = stringTime;
            return result;
        }

        protected override void Paginator_PageChanged(object sender, EventArgs e)
        {
            Paginator emitter = (sender as Paginator);
            // Only the paginator that did not raise the event is updated, so its page number and
            // label follow the one the user clicked.
            if (emitter.ID != _paginator.ID)
            {
                //update pagetextBox
                _paginator.CurrentPageNo = emitter.CurrentPageNo;
                SOLBETIX.Game.Calls.CallNow(this._paginator.UpdateLabelCurrentPage);
            }

            if (emitter.ID != _paginator2.ID)
            {
                _paginator2.CurrentPageNo = emitter.CurrentPageNo;
                SOLBETIX.Game.Calls.CallNow(this._paginator2.UpdateLabelCurrentPage);
            }

            // Maps pages in reverse: with 5 items, page 1 shows index 4 and page 5 shows index 0.
            int shownItemIndex = emitter.PagesCount - emitter.CurrentPageNo;

            // The window's workbench is activated so that frame operations act on it; the previous
            // one is restored at the end.
            string oldActiveWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);

            // The scroll position is saved because the refresh after moving the paginator would
            // otherwise lose it.
            double oldScrollbarValue = GameScriptHandler.Modules.Workbench.Frames.Panel.GetVerticalScrollPercentage(_window.WindowContentContainerID);
            // 25 + 171 = 196 is the top at which the item labels are rebuilt.
            int lineTop = 25;
            lineTop += //skip header texts
             171;

            // lineTopNew is the bottom of the labels still shown: the start plus the four label
            // heights plus 96 for the four 24-pixel gaps. For example, heights 100, 300, 50 and 40
            // give 196 + 490 + 96 = 782.
            int lineTopNew = lineTop + GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(_labelMainTextID) +
                GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(_labelThumbnailID) +
                GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(_labelImageInfoID) +
                GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(_labelBestTimeID)
                + 96; // + descriptions

            //New page
            GameScriptHandler.Modules.Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelMainTextID);
            // The old labels are removed before AddItemInfo overwrites their ID fields with the
            // new labels.
            GameScriptHandler.Modules.Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelThumbnailID);
            GameScriptHandler.Modules.Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelBestTimeID);
            GameScriptHandler.Modules.Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelImageInfoID);

            int windowContentContainerWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;

            // After this call, lineTop is the bottom of the newly built item.
            AddItemInfo(shownItemIndex, ref lineTop, windowContentContainerWidth);

            //Adjust paginator2 position if the item height changed
            if (lineTop != lineTopNew)
            {
                // For example, an old bottom of 782 and a new bottom of 700 give diff = 82, which
                // is passed to VShift.
                int diff = lineTopNew - lineTop;
                _paginator2.VShift(diff);
                // The container is refreshed before the saved scroll percentage is applied again.
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Refresh(_window.WindowContentContainerID);
                GameScriptHandler.Modules.Workbench.Frames.Panel.SetVerticalScrollPercentage(_window.WindowContentContainerID, oldScrollbarValue);
            }

            GameScriptHandler.Modules.Workbench.Management.Activate(oldActiveWorkbenchName);
        }
    }
}
