/*
 * Builds and shows an OK-only dialog that lists the active collection item's record times as a
 * markup table, one row per record in the order GetRecords returns them. Load builds the window on
 * its own workbench and fills it with either the table or a message for an empty list. It then
 * shows the window on the "dialogs" layer and reactivates the workbench that was active before.
 * OnCloseFancyWindow is attached as the close action and hides and destroys the window, then
 * clears the shared _window field. When called at game end, the row whose rank equals the stored
 * record index plus one is colored, a footnote is added, and for a new record a flyer with a sound
 * appears and the list may scroll toward that row.
 */
using System;
using System.Collections.Generic;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using Content = GameScriptHandler.Modules.Workbench.Content;
using Frames = GameScriptHandler.Modules.Workbench.Frames;
using Management = GameScriptHandler.Modules.Workbench.Management;
using Messages = GameScriptHandler.Modules.Messages;


namespace SOLBETIX.Game.RecordTimes.Views
{
    static class RecordTimesWindow
    {
        /// <summary>
        /// The one window this class tracks: Load sets it and OnCloseFancyWindow clears it, so
        /// calling Load again before closing replaces the reference.
        /// </summary>
        static WindowDialog _window;

        /// <summary>
        /// showBottomNote selects the end-of-game variant, which highlights the new record's row,
        /// adds a footnote, and may raise a flyer and scroll the list.
        /// </summary>
        public static void Load(bool showBottomNote = false)
        {
            // Prepare fresh values and resources (for display)...
            // 
            PuzzleBoard.Settings.Read();
            // Controller.Read loads the profile only on its first call, so after that this only
            // makes sure the sound settings are cached.
            SoundAndMusic.Controller.Read();

            
            // Get workbench name, to prepare a return if needed...
            // 
            string oldBenchName = Management.GetName();


            // Prepare window item load callback...
            // 
            LinkedAction itemLoadCallback = LinkedAction.FromList(new List<LinkedAction>());
            // The window does not exist yet when this action is built, so its Caller is filled in
            // after CreateWindowOkOnly returns.
            LinkedAction linkedActionClose = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>()); 
            itemLoadCallback.LinkedActionsList.Add(linkedActionClose);


            // Create new window...
            // 
            string windowTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.windowTitle");
            string okButtonTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.btnOkText");

            int windowHeight;
            int windowWidth;
            WindowDialog.GetPreferredSizes("medium-wide", out windowWidth, out windowHeight);

            _window = WindowDialog.CreateWindowOkOnly(windowWidth, windowHeight,
									                                            windowTitle,
									                                            okButtonTitle, "", itemLoadCallback);

            // OnCloseFancyWindow casts its caller to WindowDialog, so this assignment must point
            // the close action at the new window.
            linkedActionClose.Caller = _window;


            // Set workbench active...
            //
            Management.Activate(_window.WorkbenchName);


            // Define window layout - dataview - 1/2  --------------------------------------------
            // 
            int panelInnerWidth = Frames.Helpers.GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;
            // The table uses the inner width, which leaves room for a scrollbar; the full width is
            // used only for the empty-list message.
            int panelFullWidth = Frames.Helpers.GetWidth(_window.WindowContentContainerID);
            int panelInnerHeight = Frames.Helpers.GetHeight(_window.WindowContentContainerID);


            // Create text...
            // 
            string normalColor = Configuration.Colors.WhiteTextColorHex;
            string specialColor = Configuration.Colors.ToolbarLabelTextColorHex;

            string rankTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.table.header.rank");
            string dateTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.table.header.date");
            string timeTitle = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.table.header.time");

            // Each column width is its translated header length plus two, raised to a minimum: a
            // four-letter rank header gives 6, while a one-letter header gives 3 and is raised to
            // 4.
            int rankLength = rankTitle.Length + 2;
            int dateLength = dateTitle.Length + 2;
            int timeLength = timeTitle.Length + 2;

            if (rankLength < 4)
                rankLength = 4;

            // 23 fits the formatted date, which is 19 characters when the AM/PM designator has two
            // letters, plus trailing spacing.
            if (dateLength < 23)
                dateLength = 23;

            // 12 fits the eight-character HH:MM:SS part plus the gap taken by the separate
            // milliseconds element.
            if (timeLength < 12)
                timeLength = 12;



            // Four spaces in the shifted DEBUGGERNOTE font, appended to header lines so they end
            // the same way as data rows, which end with the milliseconds element in that font.
            string lineShifter = "<Text><Font>DEBUGGERNOTE</Font><VShift>-3</VShift><DisplayText>" +  "    " + "</DisplayText></Text>";



            List<Data.Serializable.SaveGameData.PuzzleItemRecord> records = Data.Queries.ActiveCollectionItem.GetRecords();

            if (records.Count != 0)
            {
                // The stored index is zero-based and ranks start at 1, so an index of 2 marks the
                // third row.
                int theRecord = 1 + Data.Queries.ActiveCollectionItem.GetRecordIndex();
                    
                // Create text...
                // 
                System.Text.StringBuilder rValue = new System.Text.StringBuilder();

                rValue.Append("<BreakLine/>");

                // The header uses the same layout as the data rows: rank right-aligned, a
                // four-space gap, then date and time left-aligned.
                string line = rankTitle.PadLeft(rankLength, ' ') + "    " + dateTitle.PadRight(dateLength, ' ') + timeTitle.PadRight(timeLength, ' ') + lineShifter;
                string displayLine = "<Text><DisplayText>" + line + "</DisplayText><ForeColor>" + normalColor + "</ForeColor><Font>DEBUGGER</Font></Text><BreakLine/>";
                rValue.Append(displayLine);

                // A blank line of the same width separates the header from the data rows.
                line = "".PadLeft(rankLength, ' ') + "    " + "".PadRight(dateLength, ' ') + "".PadRight(timeLength, ' ') + lineShifter;
                displayLine = "<Text><DisplayText>" + line + "</DisplayText><ForeColor>" + normalColor + "</ForeColor><Font>DEBUGGER</Font></Text><BreakLine/>";
                rValue.Append(displayLine);

                int rank = 0;
                bool successCaller = false;

                foreach (Data.Serializable.SaveGameData.PuzzleItemRecord item in records)
                {
                    rank++;

                    // Duration holds ticks; only the Hours, Minutes and Seconds components are
                    // printed, so any whole days are not shown.
                    TimeSpan duration = new TimeSpan(item.Duration);
                    string intDisplayingTime = String.Format ("{0:D2}:{1:D2}:{2:D2}", duration.Hours, duration.Minutes, duration.Seconds);
                    // Milliseconds go in a separate smaller, shifted element, so a duration of
                    // 1234 ms shows as 00:00:01 followed by .234.
                    string decimalDisplayingTime = "<Text><Font>DEBUGGERNOTE</Font><VShift>-3</VShift><DisplayText>" + String.Format(".{0:000}", duration.Milliseconds) + "</DisplayText></Text>";
                    // This is the padding after the HH:MM:SS part; with the minimum width of 12 it
                    // comes to 4 spaces.
                    int displayTimeLength = timeLength - intDisplayingTime.Length;
                    if (displayTimeLength < 0)
                        displayTimeLength = 0;
                    
                    string blankTime = "".PadRight(displayTimeLength, ' ');
                    // The rank is right-aligned to the rank column and followed by the same
                    // four-space gap as the header.
                    string blankRank = rank.ToString().PadLeft(rankLength, ' ') + "".PadRight(4, ' ');

                    // Formatted with the current culture, then padded to the date column width.
                    string dateString = item.Date.ToString("MM-dd-yyyy HH:mm tt");
                    dateString = dateString.PadRight(dateLength, ' ');

                    string rankString = intDisplayingTime + decimalDisplayingTime + blankTime;
                    
                    line = blankRank + dateString + rankString;

                    // Only the end-of-game view highlights a row; successCaller records whether
                    // any rank matched, and that choice selects the footnote below.
                    if (showBottomNote && (rank == theRecord))
                    {
                        displayLine = "<Text><DisplayText>" + line + "</DisplayText><ForeColor>" + specialColor + "</ForeColor><Font>DEBUGGER</Font></Text><BreakLine/>";
                        rValue.Append(displayLine);
                        successCaller = true;
                    }
                    else
                    {
                        displayLine = "<Text><DisplayText>" + line + "</DisplayText><ForeColor>" + normalColor + "</ForeColor><Font>DEBUGGER</Font></Text><BreakLine/>";
                        rValue.Append(displayLine);
                    }
                }

                // The end-of-game view always gets a footnote: a colored one when a row was
                // highlighted, and a plain no-new-record one otherwise.
                if (showBottomNote)
                {
                    if (successCaller)
                    {
                        rValue.Append("<BreakLine/>");
                        rValue.Append("<BreakLine/>");
                        line = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.footnote.seeColored");
                        displayLine = "<Text><DisplayText>" + line + "</DisplayText><ForeColor>" + specialColor + "</ForeColor><Font>LABELNOTE_BIO</Font></Text><BreakLine/>";
                        rValue.Append(displayLine);
                    }
                    else
                    {
                        rValue.Append("<BreakLine/>");
                        rValue.Append("<BreakLine/>");
                        line = CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.footnote.noNewRecord");
                        displayLine = "<Text><DisplayText>" + line + "</DisplayText><ForeColor>" + normalColor + "</ForeColor><Font>LABELNOTE_BIO</Font></Text><BreakLine/>";
                        rValue.Append(displayLine);
                    }
                }



                // Create a text
                //
                string label = Content.Text.CreateText(rValue.ToString(), SysConfig.Gui.Label.TextColor,
                                                        0, 0, 0, 0,
                                                        EVerticalAlignment.Middle, EHorizontalAlignment.Middle, "DEBUGGER");


                // Set it to a label and show.
                //
                string frameLabel = Frames.Label.CreateLabel(0, 0, EAnchorType.TopLeft, panelInnerWidth, panelInnerHeight, EFaceDrawingMethod.None, "ABSENT", 0);
                Frames.Helpers.SetBorderAuto(frameLabel, "fancy_button", 1);

                // The label is allowed to grow to its content height, so a long list makes it
                // taller than the panel, which can then scroll.
                Frames.Helpers.UnlockHeight(frameLabel, 0, Int32.MaxValue);
                Frames.Helpers.Content(frameLabel, label);

                // The label is refreshed before its height is read so the measured value includes
                // the new content.
                Frames.Helpers.Refresh(frameLabel);
                int frameLabelHeight = Frames.Helpers.GetHeight(frameLabel);

                // A short table is centered vertically: with a panel height of 600 and a label
                // height of 400, the label moves down by 100.
                if (panelInnerHeight > frameLabelHeight)  // If collection item records are small ( Only some records... ).
                    Frames.Helpers.Offset(frameLabel, 0, (panelInnerHeight - frameLabelHeight)/2);


                Frames.Panel.ToPanel(_window.WindowContentContainerID, frameLabel);
                


                // Flyer, and scroll down...
                if (showBottomNote & successCaller)
                {
                    // The flyer's callback plays the good-news sound through PlayFlyerSound; the
                    // flyer is anchored at its top middle at x 960 (half of 1920) and y 1080.
                    LinkedAction flyerCallback = LinkedAction.FromAction(PlayFlyerSound);
                    Messages.Flyers.CreateFlyerIcon(CaligineNet.Translators.Translator.Translate("tkeys.by_window.flyerNewRecord.flyerText"),
                                                    "DisplaySubTitle_RSO",
                                                    Configuration.Colors.ToolbarLabelTextColor,
                                                    "Icon:PUZZLE",
                                                    (int)(1920.0/2), 1080, EAnchorType.TopMid, (int)(1000*4),
                                                    4.0,
                                                    (LinkedAction)flyerCallback,
                                                    "tips_and_flyers");


                    // The panel is refreshed first so HasScrollbar sees the label that was just
                    // added.
                    Frames.Helpers.Refresh(_window.WindowContentContainerID);


                    bool hasScrolbar = Frames.Panel.HasScrollbar(_window.WindowContentContainerID);
                    // For ranks 1 to 11 the scroll position is left unchanged.
                    bool scrollingNeeded = theRecord > 11;

                    if (hasScrolbar && scrollingNeeded)
                    {
                        int listCount = records.Count;
                        int listLinesCount = (3 + listCount) + 2 + 1;
                        int displayRecordLine = 3 + theRecord;

                        double percentageScroll = (double)( 100 * displayRecordLine ) / (double)listLinesCount;

                        Frames.Panel.SetVerticalScrollPercentage(_window.WindowContentContainerID, percentageScroll);
                    }
                }


                // Reset collection item records index...
                // 
                Data.Queries.ActiveCollectionItem.ResetRecordIndex();


				        }
		 
				
		        else	// if (records.Count != 0)
		        {
				          // Empty list: a translated message in the standard label font replaces
				          // the table, and the record index is not reset on this path.
				          string label = Content.Text.CreateText(CaligineNet.Translators.Translator.Translate("tkeys.by_window.windowRecordTimes.textIfEmpty"), SysConfig.Gui.Label.TextColor,
												                                            0, 0, 0, 0,
												                                            EVerticalAlignment.Middle, EHorizontalAlignment.Middle, SysConfig.Gui.Label.Font);

				          string frameLabel = Frames.Label.CreateLabel(0, 0, EAnchorType.TopLeft, panelFullWidth, panelInnerHeight, EFaceDrawingMethod.None, "ABSENT", 0);
                Frames.Helpers.SetBorderAuto(frameLabel, "fancy_button", 1);

				          Frames.Helpers.Content(frameLabel, label);

                    Frames.Panel.ToPanel(_window.WindowContentContainerID, frameLabel);
		        }




            // Set the active bench as loadings was... 
            // 
            WindowDialog.Show(_window, "dialogs");
            // Show runs while the window's workbench is still active; only after that is the
            // caller's workbench restored.
            Management.Activate(oldBenchName);
		    }




        /// <summary>
        /// Callback of the new-record flyer; PlaySoundFX returns without playing anything while
        /// sound effects are switched off.
        /// </summary>
        public static void PlayFlyerSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SOLBETIX.Game.SoundAndMusic.Controller.PlaySoundFX(Configuration.Sounds.SOUNT_GOOD_NEWS_FLYER, 1.0f);
        }


        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // caller is the window assigned to the close action's Caller in Load; the window is
            // hidden from the same "dialogs" layer it was shown on.
            WindowDialog win = (WindowDialog)caller;
            WindowDialog.Hide(win, "dialogs");
            win.Destroy();
            _window = null;
        }
    }
}
