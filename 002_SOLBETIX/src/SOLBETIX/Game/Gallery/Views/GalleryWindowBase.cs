/*
 * Builds a modal gallery dialog that shows one collection item at a time, with two linked
 * paginators placed above and below that item's details. Load creates the window and fills it on
 * the window's own workbench. AddWindowContent then shows either an empty-collection notice or
 * both paginators around the labels made by AddItemInfo. Both paginators feed
 * Paginator_PageChanged, which syncs the other paginator, removes the four item labels, rebuilds
 * them for the new page and moves the lower paginator by the change in height. The window and the
 * label IDs are fields shared by these steps. OnCloseFancyWindow unhooks, clears and destroys
 * everything when the dialog closes.
 */
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data.Queries;
using SOLBETIX.Data.Serializable.GameDesignersData;
using SOLBETIX.Data.Serializable.SaveGameData;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.Gallery.Views
{
    public class GalleryWindowBase
    {
        /// <summary>
        /// Set in Load and set back to null in OnCloseFancyWindow; every label builder reads its
        /// workbench name and content container, so they must run while it is set.
        /// </summary>
        protected CaligineNet.Prefabs.Windows.WindowDialog _window = null;
        /// <summary>
        /// The four item label IDs below are overwritten by AddItemInfo on each page change, so the
        /// next change can measure and remove them; the best-time ID is empty while the item was
        /// never solved.
        /// </summary>
        protected string _labelNoItemsID = "";
        protected string _labelMainTextID = "";
        protected string _labelThumbnailID = "";
        protected string _labelImageInfoID = "";
        protected string _labelBestTimeID = "";
        /// <summary>
        /// Upper and lower paginators; both get the same item count and are kept on the same page
        /// by Paginator_PageChanged.
        /// </summary>
        protected Paginator _paginator = new Paginator();
        protected Paginator _paginator2 = new Paginator();


        /// <summary>
        /// Settings and sound state are read first. The window's workbench is active only while
        /// content is built and shown, and the previously active workbench is restored at the end,
        /// so the caller's workbench is unchanged.
        /// </summary>
        public void Load()
        {
            PuzzleBoard.Settings.Read();
            SoundAndMusic.Controller.Read();


            string oldWBName = Workbench.Management.GetName();

            // The close handler is wrapped in a list action. Its Caller is assigned only after
            // CreateWindowOkOnly returns the window, because OnCloseFancyWindow casts that Caller
            // back to the WindowDialog it has to hide and destroy.
            GuiCommons.LinkableAction.LinkedAction onClose =
                GuiCommons.LinkableAction.LinkedAction.FromList(new List<GuiCommons.LinkableAction.LinkedAction>());
            GuiCommons.LinkableAction.LinkedAction onCloseLA =
                GuiCommons.LinkableAction.LinkedAction.FromAction(OnCloseFancyWindow, new List<GuiCommons.LinkableAction.SimpleValue>());
            onClose.LinkedActionsList.Add(onCloseLA);


            //Translate

            string title = Translator.Translate("tkeys.by_window.windowGallery.windowTitle");
            string btnOkText = Translator.Translate("tkeys.by_window.windowGallery.btnOkText");
            _window = CaligineNet.Prefabs.Windows.WindowDialog.CreateWindowOkOnly(1200, 550, title, btnOkText, "", onClose);
            onCloseLA.Caller = _window;
            // AddWindowContent runs with this workbench active; Paginator_PageChanged repeats the
            // same activation before rebuilding labels.
            Workbench.Management.Activate(_window.WorkbenchName);
            AddWindowContent();
            CaligineNet.Prefabs.Windows.WindowDialog.Show(_window, "dialogs");


            Workbench.Management.Activate(oldWBName);
        }

        /// <summary>
        /// fullWidth leaves room for the vertical scrollbar and is used for the item labels and
        /// paginators, while the empty notice spans the whole container; for example, a 1160-pixel
        /// container with a 20-pixel scrollbar gives 1140-pixel labels.
        /// </summary>
        protected virtual void AddWindowContent()
        {
            int fullWidth = Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;
            int containerWidth = Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID);
            int containerHeight = Workbench.Frames.Helpers.GetHeight(_window.WindowContentContainerID);

            // Layout starts 25 pixels down and adds 147 after the upper paginator;
            // Paginator_PageChanged recomputes the same 25 + 147 start, so these constants must
            // change together.
            int top = 25;
            int nrOfItems = ActiveCollection.GetGalleryItemsCount();
            // An empty collection shows only a centered translated notice; no paginators are
            // loaded or subscribed, so PageChanged never fires and the item label IDs stay empty.
            if (nrOfItems < 1)
            {
                string coverText =
                    Workbench.Content.Text
                        .CreateText(Translator.Translate("tkeys.by_window.windowGallery.textIfEmpty"),
                            SysConfig.Gui.Label.TextColor,
                            0, 0, 0, 0,
                            GuiCommons.Types.EVerticalAlignment.Center,
                            GuiCommons.Types.EHorizontalAlignment.Center,
                            SysConfig.Gui.Label.Font);
                _labelNoItemsID = Workbench.Frames.Label.
                                         CreateLabel(x: 0, y: 0, anchor: GuiCommons.Types.EAnchorType.TopLeft, w: containerWidth, h: containerHeight,
                                                     faceDrawingMethod: GuiCommons.Types.EFaceDrawingMethod.Absent,
                                                     borderWidth: 0.0f);
                Workbench.Frames.Helpers.SetBorderAuto(_labelNoItemsID, "fancy_button");
                Workbench.Frames.Helpers.Content(_labelNoItemsID, coverText);
                Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _labelNoItemsID);
            }
            else
            {
                // Both paginators get the same link flag and item count, and the page handler maps
                // each page to one item index.
                int paginatorsAreLinked = 1;

                _paginator.Load(_window.WorkbenchName,
                                _window.WindowContentContainerID,
                                fullWidth,
                                top,
                                true,
                                paginatorsAreLinked,
                                nrOfItems);
                _paginator.PageChanged += Paginator_PageChanged;
                top += 147;


                // The first item shown is the last index, matching the backward page-to-index
                // mapping in Paginator_PageChanged; AddItemInfo advances top past its labels, so
                // the lower paginator is placed right under them.
                AddItemInfo(nrOfItems - 1, ref top, fullWidth);

                _paginator2.Load(_window.WorkbenchName,
                                 _window.WindowContentContainerID,
                                 fullWidth,
                                 top,
                                 true,
                                 paginatorsAreLinked,
                                 nrOfItems);
                _paginator2.PageChanged += Paginator_PageChanged;
            }
        }

        /// <summary>
        /// Selects the item by index in the active collection, then stacks four labels downward:
        /// main text, best time, thumbnail, image info, each followed by a 24-pixel gap. The gaps
        /// total 96, which Paginator_PageChanged adds when it predicts the old layout height.
        /// Example: labels of 60, 0, 300 and 120 pixels starting at top 172 leave top at 172 + 480
        /// + 96 = 748.
        /// </summary>
        protected virtual void AddItemInfo(int itemIndex, ref int lineTop, int lineWidth)
        {
            ActiveCollectionItem.SetKey(ActiveCollection.GetGalleryItemKeyFromIndex(itemIndex));
            PuzzleItem itemDesigned = ActiveCollectionItem.GetDesignersData();

            //Title, Artist,...
            _labelMainTextID = CreateMainTextLabel(itemDesigned, ref lineTop, lineWidth);
            lineTop += 24;

            // If the puzzle was solved at least once, then show how much it took so far
            _labelBestTimeID = CreateBestTimeLabel(itemDesigned, ref lineTop, lineWidth);
            lineTop += 24;

            _labelThumbnailID = CreateThumbnailLabel(itemDesigned, ref lineTop, lineWidth);
            lineTop += 24;

            _labelImageInfoID = CreateImageInfoLabel(itemDesigned, ref lineTop, lineWidth);
            lineTop += 24;
        }

        /// <summary>
        /// Re-selects the active item by key before reading its save data. A label is made only
        /// when SolvedOnce is set; otherwise nothing is placed, top is left unchanged and an empty
        /// ID is returned.
        /// </summary>
        private string CreateBestTimeLabel(PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            ActiveCollectionItem.SetKey(itemDesigned.Key);

            if (ActiveCollectionItem.SaveGameData.SolvedOnce)
            {
                string text =
                    Workbench.Content.Text
                        .CreateText(GetBestTimeTextAsString(itemDesigned, ActiveCollectionItem.SaveGameData),
                                SysConfig.Gui.Label.TextColor,
                                0, 0, 0, 0,
                                GuiCommons.Types.EVerticalAlignment.Center,
                                GuiCommons.Types.EHorizontalAlignment.Center,
                                SysConfig.Gui.Label.Font);
                string labelID =
                    Workbench.Frames.Label.
                        CreateLabel(x: 0, y: top, anchor: GuiCommons.Types.EAnchorType.TopLeft,
                                    w: fullWidth, h: 200,
                                    faceDrawingMethod: GuiCommons.Types.EFaceDrawingMethod.Absent,
                                    borderWidth: 0.0f);
                // Same pattern as the other label builders: the label is created 200 high, its
                // height unlocked, filled and placed, and top advances by the height read back
                // afterwards, not by 200.
                Workbench.Frames.Helpers.UnlockHeight(labelID, 0);
                Workbench.Frames.Helpers.Content(labelID, text);
                Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);
                int labelHeight = Workbench.Frames.Helpers.GetHeight(labelID);
                top += labelHeight;
                return labelID;
            }

            return "";
        }

        /// <summary>
        /// The translated label text is a format string whose {0} receives the best time as
        /// hh:mm:ss. The result is wrapped in markup as clickable text that forwards signal 102
        /// with the item key and carries the translated tooltip.
        /// </summary>
        private string GetBestTimeTextAsString(PuzzleItem itemDesigned, PuzzleItemSummary itemSaved)
        {
            System.TimeSpan bestTimeSpan = GetSolvedItemBestTime(itemSaved);
            string bestTimeAsString = GetSolvedItemTimeAsString(bestTimeSpan);

            string fullText = Translator.Translate("tkeys.by_window.windowGallery.bestTimeLabel");
            string fullTooltip = Translator.Translate("tkeys.by_window.windowGallery.bestTimeTooltip");
            string credentialsText = string.Format(fullText, bestTimeAsString);

            return "<Band>" +
                    "<DisplayText>" +
                        "<Text><Font>label</Font><ForeColor>#D89E00</ForeColor><Scale>1</Scale>" +
                        "<DisplayText>" + credentialsText + "</DisplayText>" +
                        "<LinkedAction>modules.csforwarder.forwardSignal(102, \"" + itemDesigned.Key + "\");</LinkedAction>" +
                        "<TooltipText>" + fullTooltip + "</TooltipText><TooltipFont></TooltipFont><TooltipTextColor>#FFFFFF</TooltipTextColor><HoverColor>#007FFF</HoverColor>" +
                        "</Text>" +
                    "</DisplayText>" +
                    "<Align>Center</Align>" +
                    "</Band>";
        }

        /// <summary>
        /// Takes the smallest Duration over all records and treats it as ticks, the unit of the
        /// TimeSpan(long) constructor, 10,000,000 per second. Records must not be empty, because
        /// Enumerable.Min throws on an empty sequence; callers reach this method only after the
        /// SolvedOnce check.
        /// </summary>
        protected System.TimeSpan GetSolvedItemBestTime(PuzzleItemSummary puzzleItemSummary)
        {
            long durationMin = puzzleItemSummary.Records.Min(x => x.Duration);
            return new System.TimeSpan(durationMin);
        }

        /// <summary>
        /// Shows Hours, Minutes and Seconds as two digits each, without days or fractions: 3725
        /// seconds gives 01:02:05, and 26 hours gives 02:00:00 because Hours runs from 0 to 23.
        /// </summary>
        protected string GetSolvedItemTimeAsString(System.TimeSpan timeSpan)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        /// <summary>
        /// Builds a centered label with the translated title and author, and advances top by its
        /// measured height.
        /// </summary>
        protected string CreateMainTextLabel(PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            string text =
                Workbench.Content.Text
                    .CreateText(GetSolvedItemMainTextAsString(itemDesigned),
                               SysConfig.Gui.Label.TextColor,
                               0, 0, 0, 0,
                               GuiCommons.Types.EVerticalAlignment.Center,
                               GuiCommons.Types.EHorizontalAlignment.Center,
                               SysConfig.Gui.Label.Font);
            string labelID =
                Workbench.Frames.Label.
                    CreateLabel(x: 0, y: top, anchor: GuiCommons.Types.EAnchorType.TopLeft,
                                w: fullWidth, h: 200,
                                faceDrawingMethod: GuiCommons.Types.EFaceDrawingMethod.Absent,
                                borderWidth: 0.0f);
            Workbench.Frames.Helpers.UnlockHeight(labelID, 0);
            Workbench.Frames.Helpers.Content(labelID, text);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);
            int labelHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top += labelHeight;
            return labelID;
        }

        /// <summary>
        /// The thumbnail resource is the game images folder plus the item's folder and button
        /// image, drawn at a fixed 518 by 291 from the same source rectangle. Clicking forwards
        /// signal 2 with four values: the solved image path, which is relative to the item folder
        /// only, the board width, the board height and the unzoom tooltip.
        /// </summary>
        protected string CreateThumbnailLabel(PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            string cm = SysConfig.Main.MainCM;
            string resId = Path.Combine(Configuration.Graphics.GAME_IMAGES_FOLDER, itemDesigned.ImageFolder, itemDesigned.ButtonImage);
            string solvedImage = Path.Combine(itemDesigned.ImageFolder, itemDesigned.SolvedImage);
            int solvedImageWidth = itemDesigned.BoardWidth;
            int solvedImageHeight = itemDesigned.BoardHeight;
            string zoomToolTip = Translator.Translate("tkeys.utilities.click_to_zoom");
            string unzoomTooltip = Translator.Translate("tkeys.utilities.click_to_unzoom");

            string text =
                Workbench.Content.Text
                    .CreateText($"<Band>" +
                                    $"<DisplayText>" +
                                        $"<Image>" +
                                            $"<CM>{cm}</CM>" +
                                            $"<ResourceId>{resId}</ResourceId>" +
                                            $"<Width>{518}</Width>" +
                                            $"<Height>{291}</Height>" +
                                            $"<SrcX>0</SrcX><SrcY>0</SrcY><SrcW>518</SrcW><SrcH>291</SrcH>" +
                                            $"<TintColor>#FFFFFF</TintColor>" +
                                            $"<LinkedAction>modules.csforwarder.forwardSignal(2, \"{solvedImage}\", {solvedImageWidth}, {solvedImageHeight}, \"{unzoomTooltip}\");</LinkedAction>" +
                                            $"<TooltipText>{zoomToolTip}</TooltipText>" +
                                            $"<TooltipFont></TooltipFont>" +
                                            $"<TooltipTextColor>#FFFFFF</TooltipTextColor>" +
                                            $"<HoverColor>#FFEFD5</HoverColor>" +
                                        $"</Image>" +
                                    $"</DisplayText>" +
                                    $"<Align>Center</Align>" +
                                $"</Band>",
                                SysConfig.Gui.Label.TextColor,
                                0, 0, 0, 0,
                                GuiCommons.Types.EVerticalAlignment.Center,
                                GuiCommons.Types.EHorizontalAlignment.Center,
                                SysConfig.Gui.Label.Font);
            string labelID =
                Workbench.Frames.Label.
                    CreateLabel(x: 0, y: top, anchor: GuiCommons.Types.EAnchorType.TopLeft,
                                w: fullWidth, h: 200,
                                faceDrawingMethod: GuiCommons.Types.EFaceDrawingMethod.Absent,
                                borderWidth: 0.0f);
            Workbench.Frames.Helpers.UnlockHeight(labelID, 0);
            Workbench.Frames.Helpers.Content(labelID, text);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);
            int labelHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top += labelHeight;
            return labelID;
        }

        /// <summary>
        /// Title and author are translation keys stored without the tkeys. prefix. The result is
        /// the title, a &lt;LineStart/&gt; tag, then the translated by text directly followed by
        /// the author, with no space added between them.
        /// </summary>
        protected string GetSolvedItemMainTextAsString(PuzzleItem itemDesigned)
        {
            string title = Translator.Translate("tkeys." + itemDesigned.Title);
            string author = Translator.Translate("tkeys." + itemDesigned.Author);

            string by = Translator.Translate("tkeys.by_window.windowBestTimes.list.by");
            string credentialsText = title + "<LineStart/>" + by + author;

            return credentialsText;
        }

        /// <summary>
        /// Same label pattern, holding right-aligned clickable text that forwards signal 101 with
        /// the item key and has an empty tooltip.
        /// </summary>
        protected string CreateLinkToInfoLabel(PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            string linkText = Translator.Translate("tkeys.utilities.click_for_credits_and_info");

            string text =
                Workbench.Content.Text
                    .CreateText("<Band>" +
                                  "<DisplayText>" +
                                      "<Text><Font>label</Font><ForeColor>#D89E00</ForeColor><Scale>1</Scale>" +
                                      "<DisplayText>" + linkText+ "</DisplayText>" +
                                      "<LinkedAction>modules.csforwarder.forwardSignal(101, \"" + itemDesigned.Key + "\");</LinkedAction>" +
                                      "<TooltipText></TooltipText><TooltipFont></TooltipFont><TooltipTextColor>#FFFFFF</TooltipTextColor><HoverColor>#007FFF</HoverColor>" +
                                      "</Text>" +
                                  "</DisplayText>" +
                                  "<Align>Right</Align>" +
                                "</Band>",
                                SysConfig.Gui.Label.TextColor,
                                0, 0, 0, 0,
                                GuiCommons.Types.EVerticalAlignment.Center,
                                GuiCommons.Types.EHorizontalAlignment.Center,
                                SysConfig.Gui.Label.Font);
            string labelID =
                Workbench.Frames.Label.
                    CreateLabel(x: 0, y: top, anchor: GuiCommons.Types.EAnchorType.TopLeft,
                                w: fullWidth, h: 200,
                                faceDrawingMethod: GuiCommons.Types.EFaceDrawingMethod.Absent,
                                borderWidth: 0.0f);
            Workbench.Frames.Helpers.UnlockHeight(labelID, 0);
            Workbench.Frames.Helpers.Content(labelID, text);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);
            int labelHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top += labelHeight;
            return labelID;
        }

        protected string CreateImageInfoLabel(PuzzleItem itemDesigned, ref int top, int fullWidth)
        {
            // The text is first translated and then, puzzle specific data is inserted into it
            string text = Translator.Translate("tkeys." + itemDesigned.InfoAndCreditTextId);
            text = DecodeInfoAndCredits(text, itemDesigned.InfoAndCreditTextParts);

            // Unlike the other item labels, this text is aligned to the top left rather than
            // centered.
            string labelFilled =
                Workbench.Content.Text
                    .CreateText(text,
                                SysConfig.Gui.Label.TextColor,
                                0, 0, 0, 0,
                                GuiCommons.Types.EVerticalAlignment.Top,
                                GuiCommons.Types.EHorizontalAlignment.Left,
                                SysConfig.Gui.Label.Font);

            string labelID =
                 Workbench.Frames.Label.
                    CreateLabel(x: 0, y: top, anchor: GuiCommons.Types.EAnchorType.TopLeft,
                                w: fullWidth, h: 200,
                                faceDrawingMethod: GuiCommons.Types.EFaceDrawingMethod.Absent,
                                borderWidth: 0.0f);
            Workbench.Frames.Helpers.UnlockHeight(labelID, 0);
            Workbench.Frames.Helpers.Content(labelID, labelFilled);
            Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelID);

            int labelHeight = Workbench.Frames.Helpers.GetHeight(labelID);
            top += labelHeight;
            return labelID;
        }

        /// <summary>
        /// Fills a translated template in two levels. Each part's own TextTemplate has its
        /// {{param:kind:key:param}} markers replaced, and the finished fragment then replaces the
        /// {{part:Key:part}} marker in the result. Example: a part with Key credits, template
        /// Photo: {{param:exact:src:param}} and parameter src = archive turns {{part:credits:part}}
        /// into Photo: archive. Parts are applied in list order, and a part whose marker is absent
        /// leaves the text unchanged.
        /// </summary>
        protected string DecodeInfoAndCredits(string encoded, List<InfoTextParts> parts)
        {
            string result = encoded;
            foreach (InfoTextParts part in parts)
            {
                // Lookup every parameter defined into the text template, i.e. each {{param...:param}} 
                string fragment = part.TextTemplate;
                bool next = true;
                while (next)
                {
                    // Each search starts again at the beginning of the rebuilt fragment, so a
                    // substituted value that itself contains a {{param: marker is expanded too. A
                    // marker with no closing :param}} ends the loop and stays as it is.
                    int ipStart = fragment.IndexOf("{{param:");
                    if (ipStart >= 0)
                    {
                        int ipEnd = fragment.IndexOf(":param}}", ipStart);
                        if (ipEnd >= 0)
                        {
                            // We have a complete match for next parameter
                            string parameterEncoded = fragment.Substring(ipStart + "{{param:".Length, ipEnd - ipStart - "{{param:".Length);
                            // For A{{param:exact:k:param}}B, ipStart is 1 and ipEnd is 16, so the
                            // text between the delimiters is exact:k, giving kind exact and key k;
                            // any further colon-separated segments are ignored.
                            string[] subsegments = parameterEncoded.Split(new string[] { ":" }, System.StringSplitOptions.None);
                            string kind = subsegments[0];
                            string parameterDecoded;
                            switch (kind)
                            {
                                case "exact":
                                    // First throws InvalidOperationException when no parameter has
                                    // the key.
                                    parameterDecoded = part.Parameters.First(x => x.Key == subsegments[1]).Value;
                                    break;
                                // translate looks the value up the same way as exact, then uses it
                                // as a translation key under the tkeys. prefix.
                                case "translate":
                                    parameterDecoded = part.Parameters.First(x => x.Key == subsegments[1]).Value;
                                    parameterDecoded = Translator.Translate("tkeys." + parameterDecoded);
                                    break;
                                // Any other kind throws, so a template with an unknown kind stops
                                // the whole label from being built.
                                default:
                                    throw new GuiCommons.Exceptions.UnexpectedConditionException($"Unknow string part parameter type {kind}");
                            }

                            // Rebuild fragment
                            string prefixFragment = fragment.Substring(0, ipStart);
                            // The rebuilt fragment keeps the text before ipStart and after the
                            // closing delimiter, so the example becomes A + value + B.
                            string postfixFragment = fragment.Substring(ipEnd + ":param}}".Length);
                            fragment = prefixFragment + parameterDecoded + postfixFragment;
                        }
                        else
                        {
                            // No more parameters for this template part
                            next = false;
                        }
                    }
                    else
                    {
                        // No more parameters for this template part
                        next = false;
                    }
                }

                string partNameToReplace = "{{part:" + part.Key + ":part}}";
                // String.Replace swaps every occurrence, so a part marker used twice in the
                // template is filled in both places.
                result = result.Replace(partNameToReplace, fragment);
            }

            return result;
        }


        /// <summary>
        /// Runs for whichever paginator changed page. The other paginator is set to the same page
        /// and its page label refreshed, and comparing IDs keeps the sender from being updated
        /// again. Pages map to items in reverse: with 5 pages, page 1 shows index 4 and page 5
        /// shows index 0.
        /// </summary>
        protected virtual void Paginator_PageChanged(object sender, System.EventArgs e)
        {
            Paginator paginatorWhoFiresEvent = sender as Paginator;

            if (paginatorWhoFiresEvent.ID != _paginator.ID)
            {
                _paginator.CurrentPageNo = paginatorWhoFiresEvent.CurrentPageNo;
                Calls.CallNow(_paginator.UpdateLabelCurrentPage);
            }
            if(paginatorWhoFiresEvent.ID != _paginator2.ID)
            {
                _paginator2.CurrentPageNo = paginatorWhoFiresEvent.CurrentPageNo;
                Calls.CallNow(_paginator2.UpdateLabelCurrentPage);
            }

            // Backward order
            int itemIndex = paginatorWhoFiresEvent.PagesCount - paginatorWhoFiresEvent.CurrentPageNo;

            // Remember current workbench
            string oldWBName = Workbench.Management.GetName();
            Workbench.Management.Activate(_window.WorkbenchName);

            // Remember scroller
            double perCent = Workbench.Frames.Panel.GetVerticalScrollPercentage(_window.WindowContentContainerID);

            // Find out how much size we need for new item data
            int top = 25;
            top += 147;
            // Predicts where AddItemInfo left top for the old item: the same 172-pixel start, the
            // four old label heights and the 96 pixels of gaps. This must run before the labels
            // are removed, since the heights are read from them.
            int prevHeight = top +
                             Workbench.Frames.Helpers.GetHeight(_labelMainTextID) +
                             Workbench.Frames.Helpers.GetHeight(_labelThumbnailID) +
                             Workbench.Frames.Helpers.GetHeight(_labelImageInfoID) +
                             Workbench.Frames.Helpers.GetHeight(_labelBestTimeID) +
                             96;

            // Clean up current item views
            Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelMainTextID);
            Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelThumbnailID);
            Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelImageInfoID);
            Workbench.Frames.Panel.RemoveFromPanel(_window.WindowContentContainerID, _labelBestTimeID);

            // Build new item views
            int fullWidth = Workbench.Frames.Helpers.GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;
            // Rebuilding from 172 overwrites the four label ID fields with the new labels, and top
            // ends below them.
            AddItemInfo(itemIndex, ref top, fullWidth);

            // Restore right place of the second paginator
            if (top != prevHeight)
            {
                // Example: old labels totalling 480 and new ones totalling 530 give a shift of 50,
                // moving the lower paginator down 50 pixels, and the scroll percentage saved
                // earlier is reapplied after the refresh. If the height is unchanged, nothing
                // moves and the scroll position is left alone.
                int shift = top - prevHeight;
                _paginator2.VShift(shift);
                Workbench.Frames.Helpers.Refresh(_window.WindowContentContainerID);

                // Restore scroll wheel
                Workbench.Frames.Panel.SetVerticalScrollPercentage(_window.WindowContentContainerID, perCent);
            }

            // Get last active workbench back
            Workbench.Management.Activate(oldWBName);
        }

        /// <summary>
        /// Close handler registered in Load. Both subscriptions are removed before the paginators
        /// are cleared, then the window that Load stored as the action's Caller is hidden from
        /// dialogs and destroyed, and _window is set to null.
        /// </summary>
        protected void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            _paginator.PageChanged -= Paginator_PageChanged;
            _paginator2.PageChanged -= Paginator_PageChanged;
            _paginator.Clear();
            _paginator2.Clear();
            CaligineNet.Prefabs.Windows.WindowDialog windowDialog = (CaligineNet.Prefabs.Windows.WindowDialog)caller;
            CaligineNet.Prefabs.Windows.WindowDialog.Hide(windowDialog, "dialogs");
            windowDialog.Destroy();
            _window = null;
        }
    }
}
