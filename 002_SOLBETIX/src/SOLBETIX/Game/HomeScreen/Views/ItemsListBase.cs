/*
 * Builds the home screen's list of puzzle thumbnails, with one button for each item in the active
 * collection whose points requirement and prerequisites are met, and answers a click with a
 * confirmation dialog. Load and the dialog builders each switch the active workbench to the one
 * they draw into and then switch back to the name they saved, so the caller's workbench is
 * unchanged. PanelID links Load, ButtonClicked and Clear: Load sets it, Clear empties it, and
 * clicks are ignored while it is empty. Confirming the dialog closes it and starts the puzzle
 * board, either directly or through the loading screen. When every shown item has been solved
 * once, a completion window and flyer are raised once, and that fact is saved.
 */
using System.Collections.Generic;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Types;

namespace SOLBETIX.Game.HomeScreen.Views
{
    public class ItemsListBase
    {
        /// <summary>
        /// Empty means no list view is currently placed.
        /// </summary>
        protected string PanelID = "";
        /// <summary>
        /// Fixed per instance, so every "NEW" flag this instance draws reuses one sprite ID, and
        /// Clear removes all of them with a single Remove.
        /// </summary>
        protected string _newSpriteId = System.Guid.NewGuid().ToString();

        public virtual void Load()
        {
            // Saved so the caller's workbench can be reactivated after all list widgets are
            // created in WORKBENCH_HomeScreen.
            string preWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();

            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_HomeScreen");

            // This is a third of the list view's 1734 width after the scrollbar and spacing, minus
            // control spacing, so three thumbnails fit per row. With a scrollbar of 20, spacing of
            // 10 and control spacing of 8: floor(0.333 × 1704) = 567, and 567 − 8 = 559.
            int containerWidth = (int)System.Math.Floor(0.333 *
                (1734 - SysConfig.Gui.Scrollbar.ScrollbarWidth - SysConfig.Gui.ScrollablePanel.HSpacing)) - SysConfig.Gui.Common.ControlSpacing;

            // 0.5625 is 9/16, which keeps each thumbnail at 16:9. For example, 559 × 0.5625 =
            // 314.4375, truncated to 314.
            int containerHeight = (int)(0.5625 * containerWidth);

            PanelID = GameScriptHandler.Modules.Workbench.Frames.ListView.CreateListView(32, 154, EAnchorType.TopLeft,
                    1734, 894, EFaceDrawingMethod.Texture, "#211218", 1f, containerWidth, containerHeight);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(PanelID, 1);

            string buttonId;
            List<SimpleValue> ps;
            SimpleValue sv;
            LinkedAction linkedActionBtnClick;
            // Only a shown item that was never solved clears this flag; locked items are skipped
            // first. If no item is shown at all, it stays true and the completion notice fires.
            bool collectionCompleted = true;
            int availableExpPts = SOLBETIX.Data.Queries.ActiveCollection.GetExperiencePoints();

            string[] displayOrder = SOLBETIX.Data.Queries.ActiveCollection.GetsInDisplayOrder();

            //	Here I am mucking with how it will appear in the menu of puzzles to open
            //	by switching the order so newly revealed appear first. I'm not 100% sure 
            //	this is what they would have done. Not sure what the valid ordering
            //	(if there is one) might be based on.

            for (int index = displayOrder.Length - 1; index > -1; index--)
            {
                // The loop walks the display order backwards, but the button still receives the
                // item's original display index, which the dialog title later shows as #index+1.
                SOLBETIX.Data.Serializable.GameDesignersData.PuzzleItem itemData = SOLBETIX.Data.Queries.ItemInActiveCollection.GetDesignersData(displayOrder[index]);

                // An item is listed only when the player's experience points reach its requirement
                // and its prerequisites are met.
                if ((itemData.PointsRequired > availableExpPts) || !SOLBETIX.Data.Queries.ActiveCollection.ArePrerequisitesMet(itemData))
                    continue;

                // Item is Ready for Play.

                SOLBETIX.Data.Queries.ActiveCollectionItem.SetKey(itemData.Key);
                // SetKey must come first, because the save-data and status reads below apply to
                // whichever item is currently keyed. After the loop, the key is left on the last
                // item shown.
                SOLBETIX.Data.Queries.ActiveCollectionItem.EnsureSaveGameData();

                int solvedStatus = SOLBETIX.Data.Queries.ActiveCollectionItem.GetSolvedStatus();
                bool isSolvedOnce = SOLBETIX.Data.Queries.ActiveCollectionItem.GetIsSolvedOnce();

                // Parameter order matters: ButtonClicked reads the key from slot 0 and the display
                // index from slot 1.
                ps = new List<SimpleValue>();
                sv = new SimpleValue(itemData.Key);
                ps.Add(sv);
                sv = new SimpleValue(index);
                ps.Add(sv);

                linkedActionBtnClick = LinkedAction.FromAction(ButtonClicked, ps, "");


                if (isSolvedOnce)
                {	// Display with tint effect, meaning box shows that the image has been solved at least once.
                    buttonId = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedActionBtnClick, true, 0, 0, EAnchorType.TopLeft,
                            containerWidth, containerHeight, "fancy_button_tint");

                    GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(buttonId, "fancy_button_tint");
                    Color tintClr = ColorHelper.ConvertFromHexOrName("#11FFFF");

                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(buttonId, tintClr);
                }
                else
                {
                    // Any shown item that has not been solved even once means the collection is
                    // not complete.
                    collectionCompleted = false;
                    buttonId = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedActionBtnClick, true, 0, 0, EAnchorType.TopLeft,
                            containerWidth, containerHeight, "fancy_button");

                    GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(buttonId, "fancy_button");
                }

                // The button is added to the list view before its content is set further down.
                GameScriptHandler.Modules.Workbench.Frames.ListView.ToListView(PanelID, buttonId);


                // The thumbnail path is the game images folder, then the item's image folder, then
                // its button image file.
                string btnImgFile = System.IO.Path.Combine(SOLBETIX.Configuration.Graphics.GAME_IMAGES_FOLDER,
                        itemData.ImageFolder, itemData.ButtonImage);

                string finalImageId = "";

                // Array.IndexOf returns −1 when the key is absent. For a new item, the content is
                // built by composing the thumbnail as the A part with the flag texture as the B
                // part.
                if (System.Array.IndexOf(SOLBETIX.Data.DataManager.Instance.ActiveSelectionData.NewlyRevealedItems,
                        itemData.Key) > -1)
                {	// Add "NEW" flag to any newly revealed puzzle elements.

                    string imgId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureStretchedToFill(SysConfig.Main.MainCM,
                            btnImgFile, Color.White, 0f, 0, 0, 0, 0);

                    string leftAlignedNewFlag = CreateNewFlag();

                    finalImageId = GameScriptHandler.Modules.Workbench.Content.AB.CreateFN();
                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetA(finalImageId, imgId);
                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(finalImageId, leftAlignedNewFlag);
                }
                else
                {
                    finalImageId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureStretchedToFill(SysConfig.Main.MainCM,
                            btnImgFile, Color.White, 0f, 0, 0, 0, 0);
                }

                // Status 1 is the in-progress case that GetInfoText shows as a percentage. The
                // outer composition keeps the chosen image (with or without the flag) as A, and
                // puts the icon as B, wrapped by CreateTBReverse(90).
                if (solvedStatus == 1)
                {	// Add puzzle piece to any puzzle that has been started but not completed.
                    string icon = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled("Icon:PUZZLE", 1f, 0, 0, 0, 8,
                            GuiCommons.Types.EVerticalAlignment.Bottom, GuiCommons.Types.EHorizontalAlignment.Right);

                    GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(icon, "#D89E00");

                    string imgIcon = GameScriptHandler.Modules.Workbench.Content.AB.CreateFN();
                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetA(imgIcon, finalImageId);
                    string revIcon = GameScriptHandler.Modules.Workbench.Content.AB.CreateTBReverse(90);
                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(revIcon, icon);

                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(imgIcon, revIcon);

                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(buttonId, imgIcon);
                }
                else
                {
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(buttonId, finalImageId);
                }
            }

            // The panel is placed in the "gui" layer only after every button and its content
            // exist.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Place(PanelID, "gui");

            GameScriptHandler.Modules.Workbench.Management.Activate(preWorkbenchName);

            if (collectionCompleted)
            {
                NotifyCollectionCompleted();
            }

            // The list is reset only after the loop has read it, so "NEW" flags appear on just one
            // Load after the items are revealed.
            SOLBETIX.Data.DataManager.Instance.ActiveSelectionData.NewlyRevealedItems = System.Array.Empty<string>();
        }

        protected string CreateNewFlag()
        {
            return CreateNewFlagAsSprite();
        }

        protected string CreateNewFlagAsSprite()
        {
            // Each call re-creates the sprite under the same ID. The returned texture shows it at
            // quarter scale, offset −170 horizontally and 170 vertically.
            GameScriptHandler.Modules.Sprites.FromStretchedImage(_newSpriteId, SysConfig.Main.MainCM,
                    "specialfolder://images-root/misc/new.png", 450, 450, 0, 0);
            return GameScriptHandler.Modules.Workbench.Content.Texture.CreateSpriteScaled(_newSpriteId, -170, 170, .25f, .25f, 0f);

        }

        protected void NotifyCollectionCompleted()
        {
            // The saved Completed flag makes the notice one-time. It is set and saved right after
            // the window is raised, so later Loads stop here.
            if (SOLBETIX.Data.Queries.ActiveCollection.SaveGameData.Completed)
            {
                // We already notified, so don't notify again.
                return;
            }

            Calls.CallNow(OnNotifyCollecitonCompleted);
            SOLBETIX.Data.Queries.ActiveCollection.SaveGameData.Completed = true;
            SOLBETIX.Data.DataManager.Instance.SaveSaveGameData();
        }

        protected void OnNotifyCollecitonCompleted(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The close chain needs the window as its Caller, but the window exists only after
            // this, so the Caller is assigned further down.
            var linkedActionCloseWindow = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            var linkedActionChainClose = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionChainClose.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow));

            var textKeyBtnOkText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.collectionCompleted.btnOkText");
            var textKeyWindowTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.collectionCompleted.windowTitle");
            // The window size comes from the "semi-small" preset.
            CaligineNet.Prefabs.Windows.WindowDialog.GetPreferredSizes("semi-small", out int wW, out int wH);

            var window = CaligineNet.Prefabs.Windows.WindowDialog.CreateWindowOkOnly(wW, wH, textKeyWindowTitle, textKeyBtnOkText, "", linkedActionChainClose);
            // The label must be created inside the window's own workbench, so the current name is
            // saved and reactivated at the end.
            string backWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(window.WorkbenchName);

			// Add content to the frame
			int contentWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;

			// The label spans the content container's width minus the scrollbar width.
			var labelInfo = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 0, GuiCommons.Types.EAnchorType.TopLeft,
				contentWidth);

			// The label's text is the optional banner plus the translated completion message,
			// centred.
			var labelContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(ComposeCompletionNotificationText(),
				SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, GuiCommons.Types.EVerticalAlignment.Top,
				GuiCommons.Types.EHorizontalAlignment.Center, SysConfig.Gui.Label.Font);

			GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelInfo, labelContent);
			GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(window.WindowContentContainerID, labelInfo);

			string flyerMsgText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.flyerCollectionCompleted.flyerText");

            var buttonCallLastItem = LinkedAction.FromAction(PlayFlyerSound);


            // The flyer is given PlayFlyerSound as its linked action, so the completion sound is
            // tied to the flyer rather than to a separate timer.
            GameScriptHandler.Modules.Messages.Flyers.CreateFlyerIcon(flyerMsgText, "DisplaySubTitle_RSO",
                    SOLBETIX.Configuration.Colors.ToolbarLabelTextColor, "Icon:PUZZLE",
                    960, 1080, EAnchorType.BottomLeft, 4000, 4d, buttonCallLastItem, "tips_and_flyers");

            linkedActionCloseWindow.Caller = window;
            // OnCloseFancyWindow casts its caller to WindowDialog and destroys that window, so
            // this assignment must happen before the window can be closed.
            linkedActionChainClose.LinkedActionsList[0].Caller = window;

            // The window is shown in the "dialogs" layer before the earlier workbench is
            // reactivated.
            CaligineNet.Prefabs.Windows.WindowDialog.Show(window, "dialogs");

            GameScriptHandler.Modules.Workbench.Management.Activate(backWorkbenchName);
        }


        protected string ComposeCompletionNotificationText()
        {
            // The banner markup is added only when the band text translates to something
            // non-empty; otherwise the result is just the window text.
            var textKeyTopBand = CaligineNet.Translators.Translator.Translate("tkeys.by_window.collectionCompleted.windowTextBand");
            var theTextTopBand = "";

            if (!string.IsNullOrEmpty(textKeyTopBand))
            {
                theTextTopBand = $"<Band><DisplayText><Text><DisplayText><BreakLine/>{textKeyTopBand}</DisplayText></Text></DisplayText>"
                        + "<Align>Center</Align></Band><BreakLine/><LineStart/>";
            }

            var textKeyWindowText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.collectionCompleted.windowText");
            return theTextTopBand + textKeyWindowText;
        }

        /// <summary>
        /// This matches the linked-action callback signature; caller and parameters are ignored.
        /// </summary>
        public void PlayFlyerSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {	// So I don't have to deal with timers.
            SOLBETIX.Game.SoundAndMusic.Controller.PlaySoundFX(SOLBETIX.Configuration.Sounds.SOUND_COLLECTION_COMPLETED, 1f);
        }

        /// <summary>
        /// Builds the markup for the confirm dialog, using the item currently selected with SetKey.
        /// </summary>
        protected string GetInfoText()
        {
            SOLBETIX.Data.Serializable.GameDesignersData.PuzzleItem designersData = SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData();
            SOLBETIX.Data.Serializable.SaveGameData.PuzzleItemSummary saveGameData = SOLBETIX.Data.Queries.ActiveCollectionItem.SaveGameData;

            int solvedStatus = SOLBETIX.Data.Queries.ActiveCollectionItem.GetSolvedStatus();

            var instructionalText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowText_statusLabel");

            string startStatusText;
            string completedStatusText;
            string statusText = "";
            string willBeScrambledText = "";
            // The doubled braces inside the interpolated string produce literal {0} and {1}, which
            // string.Format later fills with the custom-game line and its colour.
            string templateSubSize = $"<Text><DisplayText>{{0}}</DisplayText><ForeColor>{{1}}</ForeColor></Text><BreakLine/><LineStart/>";
            string subCustomLine = "";
            string colorForCustom = "#005A5A";

            // Status 0 shows "not started" in red, 1 a percentage, and 2 "completed" plus the
            // will-be-scrambled note. Any other value leaves both texts empty.
            if (solvedStatus == 0)
            {
                startStatusText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowText_status.NotStarted");
                statusText = $"{instructionalText}<Text><DisplayText>{startStatusText}</DisplayText><ForeColor>"
                        + "#B50300" + "</ForeColor></Text>";
            }
            else if (solvedStatus == 1)
            {
                int groupsRemaining = SOLBETIX.Data.Queries.ActiveCollectionItem.GetGroupsRemaining();
                int totalGroups = designersData.NumberOfPieces;

                // For a custom game, the group count replaces the designer's piece count as the
                // total.
                if (saveGameData.IsCustomGame)
                    totalGroups = saveGameData.CustomTotalGroups;

                // Below the total, the remaining count is reduced by one before the percentage is
                // taken. For example, 100 total and 40 remaining becomes 39, giving 61%; 100
                // remaining gives 0%.
                if (totalGroups != groupsRemaining)
                    groupsRemaining--;

                double percentageSolved = 100d * (totalGroups - groupsRemaining) / totalGroups;
                // The result is rounded to two places, so 2 of 3 groups gives 66.67.
                percentageSolved = System.Math.Round(percentageSolved, 2);

                startStatusText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowText_status.PercentSolved");
                // The translated status is a format string whose {0} receives the percentage.
                var percentSolvedStatus = string.Format(startStatusText, percentageSolved);

                statusText = $"{instructionalText}<Text><DisplayText>{percentSolvedStatus}</DisplayText><ForeColor>"
                        + "#D89E00" + "</ForeColor></Text>";
            }
            else if (solvedStatus == 2)
            {
                startStatusText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowText_status.Completed");
                statusText = $"{instructionalText}<Text><DisplayText>{startStatusText}</DisplayText><ForeColor>"
                        + colorForCustom + "</ForeColor></Text>";

                willBeScrambledText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowText_willBeScrambled");
            }

            completedStatusText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowText");
            
            // The size defaults to the designer's piece count. A custom game replaces it with its
            // group count and adds the teal custom-game line.
            string puzzleSize = SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData().NumberOfPieces.ToString();

            if (saveGameData.IsCustomGame)
            {
                puzzleSize = SOLBETIX.Data.Queries.ActiveCollectionItem.SaveGameData.CustomTotalGroups.ToString();
                subCustomLine = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.customGame.windowText");
                subCustomLine = string.Format(templateSubSize, subCustomLine, colorForCustom);
            }
            
            // The translated window text receives the puzzle size in {0}.
            completedStatusText = string.Format(completedStatusText, puzzleSize);

            // The parts are joined inside one centred band: status, optional custom line, size
            // text, then the scramble note (empty unless status is 2).
            return $"<Band><DisplayText><breakLine/>{statusText}<BreakLine/><LineStart/>{subCustomLine}<LineStart/>{completedStatusText}<breakLine/>"
                    + $"{willBeScrambledText}</DisplayText><Align>Center</Align></Band>";
        }

        public void ButtonClicked(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {	// A thumbnail has been clicked.
            // After Clear has run, PanelID is empty, so any late click does nothing.
            if (string.IsNullOrEmpty(PanelID))
                return;

            // The key and display index come from the parameter list built in Load, in that order.
            var originReference = parameters[0].GetAsString();
            int indexID = parameters[1].GetAsInt();

            SOLBETIX.Data.Queries.ActiveCollectionItem.SetKey(originReference);
            // The custom flag is reset here; OnBeginPuzzleGame sets it again from save data when
            // the saved game is custom.
            SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData().IsCustomGame = false;


            // "Yes" closes the dialog and then starts the game, in that order; "No" only closes
            // it.
            var linkedActionChainClose = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionChainClose.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow));
            linkedActionChainClose.LinkedActionsList.Add(LinkedAction.FromAction(OnBeginPuzzleGame));

            var linkedActionChainCancel = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionChainCancel.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow));

            var textKeyBtnYesText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.btnYesText");
            var textKeyBtnNoText = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.btnNoText");
            var textKeyWindowTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.windowTitle");
            // The index is zero-based, so the first item in display order is titled #1.
            textKeyWindowTitle += $" #{indexID + 1}";

            CaligineNet.Prefabs.Windows.WindowDialog.GetPreferredSizes("small-wide", out int wW, out int wH);

            var window = CaligineNet.Prefabs.Windows.WindowDialog.CreateWindowOkCancel(
                    wW, wH,
                    textKeyWindowTitle,
                    textKeyBtnYesText,
                    "",
                    linkedActionChainClose,
                    textKeyBtnNoText,
                    "",
                    linkedActionChainCancel);

            string backWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(window.WorkbenchName);

            // The info label fills the left part of the content area and the buttons the right
            // part; both are created while the window's workbench is active.
            AddInfoLabel(window);
            AddButtons(window);

            // Only the close actions read Caller; OnBeginPuzzleGame does not use it.
            linkedActionChainClose.LinkedActionsList[0].Caller = window;
            linkedActionChainCancel.LinkedActionsList[0].Caller = window;

            CaligineNet.Prefabs.Windows.WindowDialog.Show(window, "dialogs");

            GameScriptHandler.Modules.Workbench.Management.Activate(backWorkbenchName);
        }

        protected void AddInfoLabel(CaligineNet.Prefabs.Windows.WindowDialog window)
        {
            // Add content to the frame
            int frameWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(window.WindowContentContainerID);

            // For a 1000-wide frame: 1000 − 32 = 968, then 968 / 2 + 100 = 584 wide, using integer
            // division.
            int contentWidth = frameWidth - 32;
            contentWidth = (contentWidth / 2) + 100;

            // create a label that will contain our info
            var labelId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(0, 0, GuiCommons.Types.EAnchorType.TopLeft,
                contentWidth);
            var mainMenuLabelContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(GetInfoText(),
                SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, GuiCommons.Types.EVerticalAlignment.Top,
                GuiCommons.Types.EHorizontalAlignment.Left, SysConfig.Gui.Label.Font);
		    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelId, mainMenuLabelContent);
			GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(window.WindowContentContainerID, labelId);

			// Nothing else gets added to the window.
		}


		protected void AddButtons(CaligineNet.Prefabs.Windows.WindowDialog window)
        {
            int frameWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetWidth(window.WindowContentContainerID);
            int frameHeight = GameScriptHandler.Modules.Workbench.Frames.Helpers.GetHeight(window.WindowContentContainerID);

            // we have the left side, so we start on the other side with our buttons.
            int contentWidth = frameWidth - 32;

            contentWidth = contentWidth/2 - 100; // under half on the other side. Keep a little gap in between
            
            // The buttons panel starts at half of (frame width − 32), plus 132. For a 1000-wide
            // frame that is 484 + 132 = 616, and its width is 968 / 2 − 100 = 384, leaving a
            // 32-pixel gap after the 584-wide label.
            string panelId = GameScriptHandler.Modules.Workbench.Frames.Panel.CreateScrollpanel(
                    (frameWidth - 32)/2 
                        + 32 + 100, 
                    0, 
                    GuiCommons.Types.EAnchorType.TopLeft,
                    contentWidth, frameHeight);


            // Each button is 128 high, and the next one is placed 152 lower to leave a 24-pixel
            // gap.
            int yPos = 0;
            var buttonWidth = contentWidth;

            var linkedAction = LinkedAction.FromList(new List<LinkedAction>());
            linkedAction.LinkedActionsList.Add(LinkedAction.FromAction(SOLBETIX.Game.Menu.Views.PuzzlesMenu.OnShowImageInfo));

			string buttonId = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedAction, true, 0, yPos, GuiCommons.Types.EAnchorType.TopLeft,
					buttonWidth, 128, "fancy_button_tint");
			GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(buttonId, "fancy_button_tint");

			var mainMenuButtonContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(
					CaligineNet.Translators.Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.showPuzzleInfo.text"),
					SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, GuiCommons.Types.EVerticalAlignment.Center,
					GuiCommons.Types.EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);

			GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(buttonId, mainMenuButtonContent);

			GuiCommons.Types.Color tintClr = ColorHelper.ConvertFromHexOrName("#11FFFF");

			GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(buttonId, tintClr);

			GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(panelId, buttonId);
			yPos += 128 + 24;


            linkedAction = LinkedAction.FromList(new List<LinkedAction>());
            linkedAction.LinkedActionsList.Add(LinkedAction.FromAction(SOLBETIX.Game.Menu.Views.PuzzlesMenu.OnOpenBestTimesWindow));

            buttonId = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedAction, true, 0, yPos, GuiCommons.Types.EAnchorType.TopLeft,
					buttonWidth, 128, "fancy_button_tint");
			GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(buttonId, "fancy_button_tint");

			mainMenuButtonContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(
					CaligineNet.Translators.Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.bestTimes.text"),
					SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, GuiCommons.Types.EVerticalAlignment.Center,
					GuiCommons.Types.EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);

			GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(buttonId, mainMenuButtonContent);

			tintClr = ColorHelper.ConvertFromHexOrName("#11FFFF");

			GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(buttonId, tintClr);

			GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(panelId, buttonId);
			yPos += 128 + 24;


            // The custom difficulty button appears only when the feature is enabled, the profile
            // allows it, and the item has been solved once.
            if ((SOLBETIX.Configuration.Features.CustomGameIsReady) && SOLBETIX.Data.DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty &&
                    SOLBETIX.Data.Queries.ActiveCollectionItem.SaveGameData.SolvedOnce)
            {
                linkedAction = LinkedAction.FromList(new List<LinkedAction>());
                linkedAction.LinkedActionsList.Add(LinkedAction.FromAction(SOLBETIX.Game.Menu.Views.PuzzlesMenu.OnOpenCustomDifficultyWindow));

                buttonId = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedAction, true, 0, yPos, GuiCommons.Types.EAnchorType.TopLeft,
					buttonWidth, 128, "fancy_button_tint");
				GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(buttonId, "fancy_button_tint");

				mainMenuButtonContent = GameScriptHandler.Modules.Workbench.Content.Text.CreateLargeText(
						CaligineNet.Translators.Translator.Translate("tkeys.by_components.inPuzzleGameMenu1.buttons.customDifficulty.text"),
						SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, GuiCommons.Types.EVerticalAlignment.Center,
						GuiCommons.Types.EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);

				GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(buttonId, mainMenuButtonContent);

				tintClr = ColorHelper.ConvertFromHexOrName("#11FFFF");

				GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(buttonId, tintClr);

				GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(panelId, buttonId);
                yPos += 128 + 24;
            }

            // The buttons panel joins the window's content container only after all buttons are in
            // it.
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(window.WindowContentContainerID, panelId);
        }

        protected void OnBeginPuzzleGame(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The home screen is cleared first, then the board is loaded for the item selected by
            // the click.
            Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Clear);
            var designersData = SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData();

            // When GenCuts is set, custom rows and columns are copied from save data into the
            // designer's data before the loading screen is shown and the board loads gradually.
            if (designersData.GenCuts)
            {
                var saveGameData = SOLBETIX.Data.Queries.ActiveCollectionItem.SaveGameData;

                if (saveGameData.IsCustomGame)
                {
                    designersData.IsCustomGame = true;
                    designersData.CustomRows = saveGameData.CustomRows;
                    designersData.CustomColumns = saveGameData.CustomColumns;
                }

                Calls.CallNow(SOLBETIX.Game.LoadingScreen.Controller.Load);
                SOLBETIX.Game.LoadingScreen.Controller.SetText(CaligineNet.Translators.Translator.Translate(
                        "tkeys.LoadingScreen.LoadPuzzle.LoadingLoader.Detail"));
                Calls.CallNow(SOLBETIX.Game.PuzzleBoard.Controller.LoadGradually);
            }
            else
            {
                Calls.CallNow(SOLBETIX.Game.PuzzleBoard.Controller.Load);
            }
        }

        protected void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // This requires each close action's Caller to have been set to the WindowDialog that
            // should be hidden and destroyed.
            var window = (CaligineNet.Prefabs.Windows.WindowDialog)caller;

            CaligineNet.Prefabs.Windows.WindowDialog.Hide(window, "dialogs"); // Hide window if shown.
            window.Destroy();
        }

		/// <summary>
		/// The panel is removed while WORKBENCH_HomeScreen is active, the caller's workbench is
		/// restored, and PanelID is emptied so later clicks are ignored. The shared "NEW" sprite is
		/// also removed.
		/// </summary>
		public void Clear()
        {
			// Save backup of active wb name, so we don't accidentally remove Message System or something else
			string wb = GameScriptHandler.Modules.Workbench.Management.GetName();

			// Activate the required Workbench if not already active
			GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_HomeScreen");

            // Remove Wrapper immediately, so we can then create a listview with the required amount of buttons

            // Remove root wrapper from GUI
            GameScriptHandler.Modules.DirectUI.Helpers.Remove(PanelID, "gui");

            // Release Wrapper internal ID
            PanelID = "";

			// Restore original active WB
			GameScriptHandler.Modules.Workbench.Management.Activate(wb);

            // Remove all objects related to flourishes
            GameScriptHandler.Modules.Sprites.Remove(_newSpriteId);
        }
    }
}
