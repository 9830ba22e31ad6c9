using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Data.Serializable;
using SOLBETIX.Game.HomeScreen;
using SOLBETIX.Game.LoadingScreen;
using SOLBETIX.Game.PuzzleBoard;
using GameScriptHandler.Modules.Workbench.Content;
using GameScriptHandler.Modules.Workbench.Frames;
using GuiCommons.LinkableAction;
using GuiCommons;
using System;
using System.Collections.Generic;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using GuiCommons.Types.GUI;
using GameScriptHandler.Modules.Workbench;
using GuiCommons.Types;
using GameScriptHandler.Modules;
using SOLBETIX.CaligineNet.Translators;
using System.Threading;
using Content = GameScriptHandler.Modules.Workbench.Content;
using Frames = GameScriptHandler.Modules.Workbench.Frames;
using Workbench = GameScriptHandler.Modules.Workbench;
using GameDesignersData = SOLBETIX.Data.Serializable.GameDesignersData;
using SaveGameData = SOLBETIX.Data.Serializable.SaveGameData;

namespace SOLBETIX.Game.Menu.Views
{
    /// <summary>
    /// Dialog for choosing a custom row and column count for the active puzzle. Each count stays
    /// within _min.._max and near the designer's aspect ratio. OK stores the choice and starts a
    /// new game.
    /// </summary>
    static class StartCustomDifficultyGame
    {

        // Constants.
        public const int DEFAULT_MAX = 20;
        /// <summary>
        /// EXTREME_MAX is also reused as the height of each option label.
        /// </summary>
        public const int EXTREME_MAX = 50;
        /// <summary>
        /// Read only when the sliders are created, so a change affects only dialogs built
        /// afterwards.
        /// </summary>
        public static int _max = DEFAULT_MAX;
        const int _min = 2;

        // Locals.
        static WindowDialog _mainWindow = null;
        static string _sliderAdjustRowsNumberID = "";
        static string _labelRowNumberID = "";
        /// <summary>
        /// Debounce flags: while a flag is set, further slider events for that axis are dropped
        /// until the queued adjustment runs.
        /// </summary>
        static bool _rowsNumberChangeCommandIssueInProcess = false;
        static string _sliderAdjustColsNumberID = "";
        static string _labelColNumberID = "";
        static bool _colsNumberChangeCommandIssueInProcess = false;
        static string _labelTotalNumberID = "";
        static string _labelWarningLineID = "";

        /// <summary>
        /// Load window.
        /// </summary>
        public static void Load()
        {
            string caller = Workbench.Management.GetName();

            // We create the actions for this item.
            LinkedAction onCloseAction = LinkedAction.FromList(new List<LinkedAction>());
            LinkedAction closeWindowAction = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            onCloseAction.LinkedActionsList.Add(closeWindowAction);

            // OK runs save, close and begin, in that order. Save must come before close because it
            // reads _mainWindow.WorkbenchName and close sets _mainWindow to null.
            LinkedAction onActionList = LinkedAction.FromList(new List<LinkedAction>());
            LinkedAction saveChoiceAction = LinkedAction.FromAction(OnSaveUserInput, new List<SimpleValue>());
            onActionList.LinkedActionsList.Add(saveChoiceAction);
            // The same close action also serves as the Cancel handler.
            onActionList.LinkedActionsList.Add(closeWindowAction);

            LinkedAction beginPuzzleGameAction = LinkedAction.FromAction(OnBeginPuzzleGame, new List<SimpleValue>());
            onActionList.LinkedActionsList.Add(beginPuzzleGameAction);

            // We create the prefabbed window with certain dimensions... and change them as necessary.
            string windowTitle = Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.windowTitle");
            string btnYesText = Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.btnYesText");
            string btnNoText = Translator.Translate("tkeys.System.cancel__button_text");
            WindowDialog.GetPreferredSizes("small", out int windowWidth, out int windowHeigth);
            // The preferred "small" size is fetched but then replaced by a fixed 1800 by 400.
            windowHeigth = 400;
            windowWidth = 1800;
            WindowDialog window = WindowDialog.CreateWindowOkCancel(windowWidth, windowHeigth, windowTitle, btnYesText, "", onActionList, btnNoText, "", closeWindowAction);
            closeWindowAction.Caller = window;
            onActionList.Caller = window;
            _mainWindow = window;
            Workbench.Management.Activate(window.WorkbenchName);

            // We get the actual dimensions of the window.
            int windowContentWidth = Workbench.Frames.Helpers.GetWidth(window.WindowContentContainerID);

            // For simplicity reasons we substract a component of left padding from the content due to component images used...
            const int horizontalPadding = 24;
            int left = 0;
            // Half of the content width. With a content width of 1760 this gives 856, so the
            // slider is 408 wide starting at 200 and the value label sits at 632.
            int buttonWidth = (windowContentWidth / 2) - (horizontalPadding); // Center them...

            // Now we add our first group of labels as options.
            int lineTop = horizontalPadding;
            // The row line sits at 24, the column line at 134 and the total line at 274. Each Add
            // method returns the top it was given, so the gaps come from the additions here.
            lineTop = AddRowsLine(window, left, buttonWidth, lineTop);
            lineTop += 110;
            left = 0;
            lineTop = AddColsLine(window, left, buttonWidth, lineTop);
            lineTop += 140;
            lineTop = AddTotalLine(window, left, buttonWidth, lineTop);

            // Here we add the warning line text.
            int buttonHeight = windowHeigth;
            // The warning fills the right half: 36 past the left part's width, from top 0, for the
            // full window height.
            left = buttonWidth + 36;
            buttonWidth = (windowContentWidth / 2) - (horizontalPadding);
            lineTop = 0;
            lineTop = AddWarningLine(window, left, buttonWidth, lineTop, buttonHeight);

            // Show Window visually.
            WindowDialog.Show(window, "dialogs");
            Workbench.Management.Activate(caller);
        }

        // Sets Rows number slider.
        private static int AddRowsLine(WindowDialog window, int left, int buttonWidth, int lineTop)
        {
            // Helper label for the content.
            const int labelHeight = EXTREME_MAX; // New higher Content.

            // We create our label.
            string labelID = Label.CreateLabel(left, lineTop, EAnchorType.TOP_LEFT, -1, labelHeight, EFaceDrawingMethod.EMBOSSED, "ABSENT");

            // We create a text helper.
            string text = SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblRowsText");
            string txt = Text.CreateText(text, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.LEFT, SysConfig.Gui.Label.Font);
            Frames.Helpers.Content(labelID, txt);

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, labelID);

            // We create the scroller...
            string containerFrameID =
                Frames.HScroll.CreateHScroll(LinkedAction.FromAction(AdjustRowsNumberRequested), 2 + 1, _max - 2, true, left + 200, lineTop, EAnchorType.TOP_LEFT, buttonWidth - 224 - 224, 50, "Yellow");
            _sliderAdjustRowsNumberID = containerFrameID;

            // Modify the z-index so thumb area does not count on top (we want to play with content).
            Frames.Helpers.SetZIndex(containerFrameID, -1000);

            // Enable for children of the container to be processed.
            Frames.Helpers.Enabled(containerFrameID, true);

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, containerFrameID);

            // We must add content to thumb area as well...
            Frames.HScroll.CreateThumbArea(containerFrameID, labelHeight, labelHeight);

            // We set our starting thumb position.
            int initialRowsAdjusterValue = GetInitialRows();
            // Slider positions are counts minus 2, matching _min, so position 4 means 6 rows.
            // GetInitialRows applies the same offset to the designer's rows.
            Frames.HScroll.SetHscrollSlideAbsulute(containerFrameID, initialRowsAdjusterValue);

            // Icon (we set the actual size on second parameter...).
            const float iconRelativeScale = 2.0f;
            string slidingContent = Workbench.Content.Texture.CreateIconScaled("Icon:Energy", iconRelativeScale);
            Frames.HScroll.SetHScrollSliderContent(containerFrameID, slidingContent);

            // Set slider constraint.
            Content.Helpers.SetConstraint(slidingContent, ESpriteConstraintLevel.KEPT);

            // We create our value sidebar label...
            string labelValueID = Label.CreateLabel(left + buttonWidth - 16 - 16 - 192, lineTop, EAnchorType.TOP_LEFT, -1, labelHeight, EFaceDrawingMethod.EMBOSSED, "ABSENT");
            _labelRowNumberID = labelValueID;

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, labelValueID);

            // We call the adjustment now.
            Calls.CallNow(AdjustRowsNumber);

            // We return our new line.
            return lineTop;
        }

        // Gets puzzle designer data Rows - 2.
        private static int GetInitialRows()
        {
            return ActiveCollectionItem.GetDesignersData().Rows - 2;
        }

        // This method is called when actually changing the number.
        public static void AdjustRowsNumberRequested(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The first event starts a background wait, and events during that wait are dropped.
            // The adjustment then reads the slider's current position, so the last move still
            // counts.
            if (_rowsNumberChangeCommandIssueInProcess)
            {
                return;
            }
            _rowsNumberChangeCommandIssueInProcess = true;
            Calls.StartAsyncOperation(WaitToQueueRowsNumberChangeCommands);
        }

        // We wait a bit and queue the command.
        private static void WaitToQueueRowsNumberChangeCommands(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Thread.Sleep(100);
            // The flag is cleared before queueing, so an event arriving after this point starts a
            // new wait.
            _rowsNumberChangeCommandIssueInProcess = false;
            // The slider and label updates are queued back through QueueSync rather than done from
            // this async operation.
            Calls.QueueSync(AdjustRowsNumber);
        }

        // Adjust rows number...
        public static void AdjustRowsNumber(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string caller_wb = Workbench.Management.GetName();
            // Slider values are read with the dialog's workbench active, and the caller's
            // workbench is restored afterwards.
            Workbench.Management.Activate(_mainWindow.WorkbenchName);
            int rows = Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustRowsNumberID) + 2;
            int cols = Frames.HScroll.GetHscrollSlide(_sliderAdjustColsNumberID) + 2;
            // true marks rows as the axis the user moved, so only the column count may be
            // corrected.
            OnRCChanged(true, rows, cols);
            Workbench.Management.Activate(caller_wb);
        }

        // Sets Columns number slider.
        private static int AddColsLine(WindowDialog window, int left, int buttonWidth, int lineTop)
        {
            // Helper label for the content.
            const int labelHeight = EXTREME_MAX; // New higher Content.

            // We create our label.
            string labelID = Label.CreateLabel(left, lineTop, EAnchorType.TOP_LEFT, -1, labelHeight, EFaceDrawingMethod.EMBOSSED, "ABSENT");

            // We create a text helper.
            string text = SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblColsText");
            string txt = Text.CreateText(text, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.LEFT, SysConfig.Gui.Label.Font);
            Frames.Helpers.Content(labelID, txt);

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, labelID);

            // We create the scroller...
            string containerFrameID =
                Frames.HScroll.CreateHScroll(LinkedAction.FromAction(AdjustColsNumberRequested), 2 + 1, _max - 2, true, left + 200, lineTop, EAnchorType.TOP_LEFT, buttonWidth - 224 - 224, 50, "Yellow");
            _sliderAdjustColsNumberID = containerFrameID;

            // Modify the z-index so thumb area does not count on top (we want to play with content).
            Frames.Helpers.SetZIndex(containerFrameID, -1000);

            // Enable for children of the container to be processed.
            Frames.Helpers.Enabled(containerFrameID, true);

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, containerFrameID);

            // We must add content to thumb area as well...
            Frames.HScroll.CreateThumbArea(containerFrameID, labelHeight, labelHeight);

            // We set our starting thumb position.
            int initialColsAdjusterValue = GetInitialCols();
            Frames.HScroll.SetHscrollSlideAbsulute(containerFrameID, initialColsAdjusterValue);

            // Icon (we set the actual size on second parameter...).
            const float iconRelativeScale = 2.0f;
            string slidingContent = Workbench.Content.Texture.CreateIconScaled("Icon:Energy", iconRelativeScale);
            Frames.HScroll.SetHScrollSliderContent(containerFrameID, slidingContent);

            // Set slider constraint.
            Content.Helpers.SetConstraint(slidingContent, ESpriteConstraintLevel.KEPT);

            // We create our value sidebar label...
            string labelValueID = Label.CreateLabel(left + buttonWidth - 16 - 16 - 192, lineTop, EAnchorType.TOP_LEFT, -1, labelHeight, EFaceDrawingMethod.EMBOSSED, "ABSENT");
            _labelColNumberID = labelValueID;

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, labelValueID);

            // We call the adjustment now.
            Calls.CallNow(AdjustColsNumber);

            // We return our new line.
            return lineTop;
        }

        // Gets puzzle designer data Cols - 2.
        private static int GetInitialCols()
        {
            return ActiveCollectionItem.GetDesignersData().Columns - 2;
        }

        // This method is called when actually changing the number.
        public static void AdjustColsNumberRequested(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_colsNumberChangeCommandIssueInProcess)
            {
                return;
            }
            _colsNumberChangeCommandIssueInProcess = true;
            Calls.StartAsyncOperation(WaitToQueueColsNumberChangeCommands);
        }

        // We wait a bit and queue the command.
        private static void WaitToQueueColsNumberChangeCommands(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Thread.Sleep(100);
            _colsNumberChangeCommandIssueInProcess = false;
            Calls.QueueSync(AdjustColsNumber);
        }

        // Adjust columns number...
        public static void AdjustColsNumber(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string caller_wb = Workbench.Management.GetName();
            Workbench.Management.Activate(_mainWindow.WorkbenchName);
            int rows = Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustRowsNumberID) + 2;
            int cols = Frames.HScroll.GetHscrollSlide(_sliderAdjustColsNumberID) + 2;
            OnRCChanged(false, rows, cols);
            Workbench.Management.Activate(caller_wb);
        }

        // On rows or cols changed.
        private static void OnRCChanged(bool rowChanged, int rows, int columns)
        {
            // Keeps the moved axis as chosen and pulls the other axis into a band around the
            // designer's aspect ratio, clamped to _min.._max. Example: a 4 by 6 design with rows
            // moved to 10 expects 15 columns, with a band of 12..18, so 8 columns becomes 12.
            GameDesignersData.PuzzleItem data = ActiveCollectionItem.GetDesignersData();
            int _rows = rows;
            int _cols = columns;
            if (rowChanged == true)
            {
                double ccols_max = 1.0 * rows * data.Columns / data.Rows; // Keep the initial aspect relation.
                double ccols_max_max = ccols_max * 1.20;
                double ccols_max_min = ccols_max * 0.80;
                // hp rounds the upper bound up and lp rounds the lower bound down, so the band
                // always includes the exact proportional value.
                int hp = (int)System.Math.Ceiling(ccols_max_max);
                int lp = (int)System.Math.Floor(ccols_max_min);
                if (hp < _min) hp = _min;
                if (hp > _max) hp = _max;
                if (lp < _min) lp = _min;
                if (lp > _max) lp = _max;
                if (columns < lp)
                {
                    _rows = rows;
                    _cols = lp;
                }
                if (columns > hp)
                {
                    _rows = rows;
                    _cols = hp;
                }
            }
            else
            {
                // Example: columns moved to 15 on the same 4 by 6 design expect 10 rows, with a
                // band of 10/1.2..10/0.8, which is 8..13 after rounding. Dividing by the factors
                // makes this band roughly +25% and -17% rather than ±20%.
                double rrows_max = 1.0 * columns * data.Rows / data.Columns; // By inversion.
                double rrows_max_max = rrows_max * 1.0 / 0.80;
                double rrows_max_min = rrows_max * 1.0 / 1.20;
                int hp = (int)System.Math.Ceiling(rrows_max_max);
                int lp = (int)System.Math.Floor(rrows_max_min);
                if (hp < _min) hp = _min;
                if (hp > _max) hp = _max;
                if (lp < _min) lp = _min;
                if (lp > _max) lp = _max;
                if (rows < lp)
                {
                    _rows= lp;
                    _cols = columns;
                }
                if (rows > hp)
                {
                    _rows = hp;
                    _cols = columns;
                }
            }

            // Row value update.
            string rowSidebarText = string.Format(SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblRowsValueText"), _rows);
            string sidebarTextRows = Workbench.Content.Text.CreateText(rowSidebarText, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.LEFT, SysConfig.Gui.Label.Font);
            Frames.Helpers.Content(_labelRowNumberID, sidebarTextRows);
            // Ensure adjustment.
            if (rowChanged == false)
            {
                // Cap it.
                if (rows != _rows)
                {
                    // Only the slider of the axis that was not moved is repositioned, and only
                    // when its value was corrected. The position written is the count minus 2.
                    Workbench.Frames.HScroll.SetHscrollSlideAbsulute(_sliderAdjustRowsNumberID, _rows - 2);
                }
            }

            // Column value update.
            string columnSidebarText = string.Format(SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblColsValueText"), _cols);
            string sidebarTextColumns = Workbench.Content.Text.CreateText(columnSidebarText, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.LEFT, SysConfig.Gui.Label.Font);
            Frames.Helpers.Content(_labelColNumberID, sidebarTextColumns);
            // Ensure adjustment.
            if (rowChanged == true)
            {
                // Cap it.
                if (columns != _cols)
                {
                    Workbench.Frames.HScroll.SetHscrollSlideAbsulute(_sliderAdjustColsNumberID, _cols - 2);
                }
            }

            // Total value update.
            int total = _rows * _cols;
            string totalSidebarText = string.Format(SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblTotalValueText"), total);
            string totalTextLabel = Workbench.Content.Text.CreateText(totalSidebarText, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.CENTER, "LabelTitle");
            Frames.Helpers.Content(_labelTotalNumberID, totalTextLabel);
        }

        // Adds the title line.
        private static int AddTotalLine(WindowDialog window, int left, int buttonWidth, int lineTop)
        {
            // Helper label for the title content.
            const int labelHeight = EXTREME_MAX; // New higher Content.

            // We create our label.
            string labelID = Label.CreateLabel(left, lineTop, EAnchorType.TOP_LEFT, buttonWidth, labelHeight, EFaceDrawingMethod.EMBOSSED, "ABSENT");
            // The total label is created after both sliders, so its first text is computed here
            // from their positions.
            _labelTotalNumberID = labelID;

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, labelID);

            // Set initial label content...
            int rows = Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustRowsNumberID) + 2;
            int cols = Frames.HScroll.GetHscrollSlide(_sliderAdjustColsNumberID) + 2;
            int total = rows * cols;
            string totalSidebarText = string.Format(SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblTotalValueText"), total);
            string totalTextLabel = Workbench.Content.Text.CreateText(totalSidebarText, SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.CENTER, "LabelTitle");
            Frames.Helpers.Content(_labelTotalNumberID, totalTextLabel);

            // We return our new line.
            return lineTop;
        }

        // Adds the warning line.
        private static int AddWarningLine(WindowDialog window, int left, int buttonWidth, int lineTop, int buttonHeight)
        {
            // We create our label.
            string labelID = Label.CreateLabel(left, lineTop, EAnchorType.TOP_LEFT, buttonWidth, buttonHeight, EFaceDrawingMethod.EMBOSSED, "colordarkbrown");
            _labelWarningLineID = labelID;

            // We push our content line...
            Frames.Panel.ToPanel(window.WindowContentContainerID, labelID);

            // We create a text helper.
            string text = SOLBETIX.CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowStartCustomDifficultyGame.lblWarningText");
            string txt = Text.CreateText(text, SOLBETIX.Configuration.Colors.WrongButtonTextColor, 0, 0, 0, 0, EVerticalAlignment.MIDDLE, EHorizontalAlignment.CENTER, SysConfig.Gui.Label.Font);
            Frames.Helpers.Content(labelID, txt);

            // We return our new line.
            lineTop = lineTop + buttonHeight;
            return lineTop;
        }

        /// <summary>
        /// Close this window.
        /// </summary>
        /// <param name="caller">The caller object.</param>
        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // The static reference is cleared only for the tracked window, and the window is
            // hidden before it is destroyed.
            WindowDialog wd = (WindowDialog)caller;
            if (_mainWindow == wd)
            {
                _mainWindow = null;
            }
            WindowDialog.Hide(wd, "dialogs");
            wd.Destroy();
        }

        /// <summary>
        /// On save.
        /// </summary>
        private static void OnSaveUserInput(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Marks the designer entry as a custom game and stores the slider counts, each being
            // the position plus 2. The sliders are read with the dialog's workbench active.
            string caller_wb = Workbench.Management.GetName();
            Workbench.Management.Activate(_mainWindow.WorkbenchName);
            GameDesignersData.PuzzleItem data = ActiveCollectionItem.GetDesignersData();
            data.IsCustomGame = true;
            int rows = Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustRowsNumberID) + 2;
            int cols = Frames.HScroll.GetHscrollSlide(_sliderAdjustColsNumberID) + 2;
            data.CustomRows = rows;
            data.CustomColumns = cols;
            Workbench.Management.Activate(caller_wb);
        }

        /// <summary>
        /// On beginning the puzzle game with new custom data.
        /// </summary>
        private static void OnBeginPuzzleGame(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // We reset all sorting layers...
            WindowDialog.ResetLayers();

            // We get rid of anything we had as solution...
            DataManager.Instance.DeletePuzzleSolvingData();

            // We clear the home screen in advance... (cleanup).
            Calls.CallNow(HomeScreen.Controller.Clear);

            // We get the puzzle designer.
            GameDesignersData.PuzzleItem designersData = ActiveCollectionItem.GetDesignersData();

            // Save Difficulty Level and Type...
            SaveGameData.PuzzleItemSummary summary = ActiveCollectionItem.SaveGameData;
            // We need to start with the same statuscode that we have inside, but we do not have this information...
            if (summary.SolvedOnce == true)
            {
                // solved, once placed at least... that's it...
                summary.StatusCode = 2;
            }
            else
            {
                // Not Solved yet...
                summary.StatusCode = 0;
            }

            // We change a few parameters from the summary
            // so customization is provided (well if not default).
            summary.IsCustomGame = true;
            // The custom fields come from the designer entry's GetRows and GetColumns, and the
            // total is their product, so 10 by 12 gives 120. They are saved before the board
            // loads.
            summary.CustomTotalGroups = designersData.GetRows() * designersData.GetColumns();
            summary.CustomRows = designersData.GetRows();
            summary.CustomColumns = designersData.GetColumns();

            // We save this data so we can retrive it when we have to...
            DataManager.Instance.SaveSaveGameData();

            // Without generated cuts the board loads directly. Otherwise the loading screen is
            // shown first and the board loads gradually behind it.
            if (designersData.GenCuts == false)
            {
                Calls.CallNow(PuzzleBoard.Controller.Load);
            }
            else
            {
                // Using Loading Screen
                Calls.CallNow(LoadingScreen.Controller.Load);
                // Set after the loading screen is loaded, so the text goes to that screen.
                LoadingScreen.Controller.SetText(Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.LoadingLoader.Detail"));
                Calls.CallNow(PuzzleBoard.Controller.LoadGradually);
            }
        }
    }
}
