/*
 * Builds and runs the jigsaw board screen: Load creates the puzzle frame, a count-up clock and an
 * autosave metronome inside the WORKBENCH_PuzzleGame workbench, then either scrambles a fresh
 * board or restores a saved layout and play time. The element IDs and the _hasChanges flag are
 * static state shared by all the methods; merge events set the flag, and the metronome's OnSave
 * writes and persists data only when it is set. Nearly every method activates the puzzle
 * workbench, works on its elements, then reactivates whatever workbench was active before.
 * OnPuzzleSolved stops the clock, records the time and hands over to the solved screen, while
 * Clear removes the elements and empties their IDs.
 */
using SOLBETIX.Configuration;
using GuiCommons;
using GuiCommons.Exceptions;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GameScriptHandler.Modules;
using SOLBETIX.CaligineNet.Translators;
using System.Collections.Generic;
using System;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using System.IO;
using SOLBETIX.CaligineNet;
using Newtonsoft.Json;
using SOLBETIX.Data.Serializable.GameDesignersData;
using Messages = GameScriptHandler.Modules.Messages;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.PuzzleBoard.Views
{
    internal static class PuzzleBoard
    {
        // active elements
        static string PanelID = "";
        /// <summary>
        /// PanelID, ClockID, MetronomeID and ClockContentID hold the IDs returned by the factories
        /// in Load; Clear resets the first three to "", and UpdateHighlight treats an empty PanelID
        /// as "no board shown".
        /// </summary>
        static string ClockID = "";
        static string MetronomeID = "";
        static string ClockContentID = "";
        /// <summary>
        /// Used in two forms: Load converts it to a Color for the board, UpdateHighlight passes the
        /// hex string directly.
        /// </summary>
        static string PUZZLE_HIGHLIGHT_COLOR = "#FFE1AC";

        // internal state
        static bool _hasChanges = false;

        // buffer for data
        public static string _jsonDataContent = "";

        /// <summary>
        /// Both ratios are handed unchanged to CreateAdvPuzzleBoard each time Load runs, so set
        /// them before Load.
        /// </summary>
        public static float CutsImageSizeRatio { get; set; } = 1f;
        public static float ShadowsImageSizeRatio { get; set; } = 1f;

        /// <summary>
        /// When true, Load shows loading-screen text and clears it once the board and clock exist,
        /// and Clear deletes the generated cut textures.
        /// </summary>
        public static bool GenerateTextures = false;

        /// <summary>
        /// The starting format shows only arguments 1 to 3 with a three-digit last field, leaving
        /// out argument 0; OnShowHours later swaps in FORMATTER_W_HOURS, which adds argument 0 in
        /// front, and OnTimerExpired switches to the dashed overflow text.
        /// </summary>
        const string FORMATTER_INI = "{1:D2}:{2:D2}<Text><Font>DEBUGGER</Font><VShift>-3</VShift><DisplayText>.{3:000}</DisplayText></Text> ";
        const string FORMATTER_W_HOURS = "{0:D2}:{1:D2}:{2:D2}<Text><Font>DEBUGGER</Font><VShift>-3</VShift><DisplayText>.{3:000}</DisplayText></Text> ";
        const string FORMATTER_OVERFLOW = "--:--:--<Text><Font>DEBUGGER</Font><VShift>-3</VShift><DisplayText>.---</DisplayText></Text> ";

        /// <summary>
        /// Period of the metronome that calls OnSave: 3 × 60 × 1000 = 180,000 ms.
        /// </summary>
        const int AUTOSAVE_MILLISECONDS = 3 * 60 * 1000; // 3 minutes

        /// <summary>
        /// Creates the whole board screen; call it when no board exists, since the stored IDs are
        /// overwritten without removing earlier elements.
        /// </summary>
        public static void Load()
        {
            _hasChanges = false;

            // Remember the caller's workbench so it can be reactivated at the end; the frames
            // below are created while the puzzle workbench is active.
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            // load content
            PuzzleItem puzzleConfiguration = SOLBETIX.Data.Queries.ActiveCollectionItem.GetDesignersData();

            // Paths are built as GAME_IMAGES_FOLDER / ImageFolder / file name from the active
            // item's designer data.
            string tilesMaskFile = Path.Combine(Graphics.GAME_IMAGES_FOLDER, puzzleConfiguration.ImageFolder, puzzleConfiguration.CutsData);
            string tilesImageFile = Path.Combine(Graphics.GAME_IMAGES_FOLDER, puzzleConfiguration.ImageFolder, puzzleConfiguration.CutsImage);

            // Each callback is a list action holding one action, so further actions could be
            // appended to the same list without changing the board call.
            LinkedAction onPuzzleSolved = LinkedAction.FromList(new List<LinkedAction>());
            onPuzzleSolved.LinkedActionsList.Add(LinkedAction.FromAction(OnPuzzleSolved));

            LinkedAction onTimerExpired = LinkedAction.FromList(new List<LinkedAction>());
            onTimerExpired.LinkedActionsList.Add(LinkedAction.FromAction(OnTimerExpired));

            LinkedAction onShowHours = LinkedAction.FromList(new List<LinkedAction>());
            onShowHours.LinkedActionsList.Add(LinkedAction.FromAction(OnShowHours));

            LinkedAction onSave = LinkedAction.FromList(new List<LinkedAction>());
            onSave.LinkedActionsList.Add(LinkedAction.FromAction(OnSave));


            // The buffer is consumed once: its content goes to the board and the field is emptied,
            // so a later Load starts with "" unless it is filled again.
            string jsonData = _jsonDataContent;
            _jsonDataContent = "";

            // Only shown when textures are generated, since that is the slow path the loading
            // screen covers.
            if (GenerateTextures)
                Game.LoadingScreen.Controller.SetText(CaligineNet.Translators.Translator.Translate("tkeys.LoadingScreen.LoadPuzzle.ShowingPuzzleGame.Detail"));

            // create puzzle
            PanelID = Workbench.Frames.AdvJigsawPuzzle.CreateAdvPuzzleBoard(
                onPuzzleSolved,                 // LinkedAction onPuzzleSolved
                SysConfig.Main.MainCM,          // string board = ""
                tilesMaskFile,                  // string mask = ""
                jsonData,                       // string svg = ""
                tilesImageFile,                 // string source = ""
                "",                             // string logo = ""
                puzzleConfiguration.BoardWidth, // int boardWidth = 320
                puzzleConfiguration.BoardHeight,// int boardHeight = 240
                EFaceDrawingMethod.Montage,     // EFaceDrawingMethod faceDrawingMethod = EFaceDrawingMethod.Montage
                "#211218",                      // string mattBlackPercentage = "20%"
                6f,                             // float boardScale = 4f
                GuiCommons.Types.Color.White,    //string backgroundNoTint = "#566573"
                ColorHelper.ConvertFromHex(PUZZLE_HIGHLIGHT_COLOR),    //string boardHighlightTint = "#FFE1AC"
                GuiCommons.Types.Color.White,    //string guiNoTint = "#566573"
                32,                             // int border = 32
                32,                             // int offset = 32
                128,                            // int gridOffsetX = 128
                128,                            // int gridOffsetY = 128
                64,                             // int cutSize = 64
                8,                              // int cutRows = 0
                8,                              // int cutCols = 0
                CutsImageSizeRatio,             // float cutsImageSizeRatio = 1
                ShadowsImageSizeRatio           // float shadowsImageSizeRatio = 1
            );

            // CREATE PUZZLE CLOCK
            ClockID = Workbench.Frames.Zone.CreateGhostZone("", 32, 32, -1, -1);

            // The count-up content starts with FORMATTER_INI and is anchored bottom-right inside
            // the ghost zone created just above.
            ClockContentID = ClockContent.CountUpClock.CsExtension.CreateContent(
                GuiCommons.Types.Color.Magenta,
                "DEBUGGERTITLE",
                FORMATTER_INI,
                GuiCommons.Types.EVerticalAlignment.Bottom,
                GuiCommons.Types.EHorizontalAlignment.Right
            );

            // The L suffixes keep the arithmetic in long; 60·60·10·1000·1000 = 36,000,000,000 is
            // beyond int range. The second event fires at 24 times that value, i.e.
            // 864,000,000,000 ticks.
            ClockContent.CountUpClock.CsExtension.AddEvent(ClockContentID, 60L*60L*10L*1000L*1000L, onShowHours);
            ClockContent.CountUpClock.CsExtension.AddEvent(ClockContentID, 24L*60L*60L*10L*1000L*1000L, onTimerExpired);

            // Attaches the clock content to the zone so the zone displays it.
            Workbench.Frames.Helpers.Content(ClockID, ClockContentID);

            // Board and clock now exist, so the loading screen can be cleared.
            if (GenerateTextures)
                Calls.CallNow(Game.LoadingScreen.Controller.Clear);

            // CREATE PUZZLE AUTOSAVE
            MetronomeID = Workbench.Frames.Metronome.CreateMetronome(
                onSave,
                AUTOSAVE_MILLISECONDS
            );

            // subscribe to game events
            Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleHandler(PanelID, "piecelifted", LinkedAction.FromAction(PlayPieceLiftedSound));
            Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleHandler(PanelID, "piecedropped", LinkedAction.FromAction(PlayPieceDroppedSound));
            // Both merge outcomes set _hasChanges, so any drop that ends in a merge check makes
            // the next autosave write; lift and drop only play sounds.
            Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleHandler(PanelID, "mergingoccurred", LinkedAction.FromAction(PlayMergingOccurredSound));
            Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleHandler(PanelID, "mergingnotoccurred", LinkedAction.FromAction(PlayMergingNotOccurredSound));

            // Sequence triggered depending on the status of the puzzle
            if (ActiveCollectionItem.GetSolvedStatus() != 1)
            {
                // scramble the puzzle and start timer
                Workbench.Frames.AdvJigsawPuzzle.ScrambleAdvPuzzle(PanelID);
                // Any status other than 1 counts as a fresh game: the board is scrambled and the
                // clock starts from zero ticks.
                ClockContent.CountUpClock.CsExtension.SetTicks(ClockContentID, 0);
            }
            else
            {
                // reset the puzzle and start timer
                DataManager.Instance.LoadPuzzleSolvingData();
                // Status 1 is the value WriteData stores, meaning solving data was saved;
                // LoadPuzzleSolvingData fills PuzzleData, and its layout JSON and tick count are
                // restored.
                string jsonString = DataManager.Instance.PuzzleData.JsonData;
                long ticks = DataManager.Instance.PuzzleData.PlayTime;


                Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleData(PanelID, jsonString);
                ClockContent.CountUpClock.CsExtension.SetTicks(ClockContentID, ticks);
            }
            // Resumed after either branch so autosaves tick from this point on.
            Workbench.Frames.Metronome.Resume(MetronomeID);


            // ARRANGING THE SCREEN
            Workbench.Frames.Helpers.SetZIndex(PanelID, 1);
            // The clock sits at z -100, behind the board at z 1, so pieces are drawn over it.
            Workbench.Frames.Helpers.SetZIndex(ClockID, -100);
            Workbench.Frames.Helpers.Place(PanelID, "gui");
            Workbench.Frames.Helpers.Place(ClockID, "gui");
            Workbench.Frames.Helpers.Place(MetronomeID, "gui");

            // The clock is created and counting either way; this only sets its initial visibility
            // from the hide-timer setting.
            bool isClockHidden = SOLBETIX.Game.PuzzleBoard.Settings.IsHideTimerOn();
            Workbench.Frames.Helpers.Visisble(ClockID, !isClockHidden);

            //show highlight
            Calls.CallNow(UpdateHighlight);

            // Reactivate the workbench that was active when Load was called.
            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Autosave tick from the metronome; a tick with no change since the last write does
        /// nothing.
        /// </summary>
        static void OnSave(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (!_hasChanges) return;

            // The flag is cleared before writing, so a merge event arriving after this point is
            // picked up by the next tick.
            _hasChanges = false;
            WriteData();

            // WriteData only fills DataManager in memory; these three calls persist solving data,
            // profile and save-game data.
            DataManager.Instance.SavePuzzleSolvingData();
            DataManager.Instance.SaveProfile();
            DataManager.Instance.SaveSaveGameData();

            // say something
            string message = CaligineNet.Translators.Translator.Translate("tkeys.by_window.flyerPuzzleGameSaved.flyerText");

            // The sound is passed as the flyer's action rather than played here, so it plays with
            // the flyer.
            LinkedAction playSnd = LinkedAction.FromAction(PlayFlyerSound);

            Messages.Flyers.CreateFlyerIcon(
                message,
                "DisplaySubTitle_RSO",
                Configuration.Colors.ToolbarLabelTextColor,
                "Icon:PUZZLE",
                960,
                1080,
                EAnchorType.CenterTop,
                4000,
                4,
                playSnd, "tips_and_flyers"
            );
        }

        public static void PlayFlyerSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Game.SoundAndMusic.Controller.PlaySoundFX(Configuration.Sounds.SOUNT_GOOD_NEWS_FLYER);
        }

        public static void PlayPieceLiftedSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Game.SoundAndMusic.Controller.PlaySoundFX(Configuration.Sounds.SOUND_PUZZLE_PIECE_PICKUP);
        }

        public static void PlayPieceDroppedSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Game.SoundAndMusic.Controller.PlaySoundFX(Configuration.Sounds.SOUND_PUZZLE_PIECE_DROP);
        }

        /// <summary>
        /// Marks unsaved progress so the next autosave tick writes, then plays the joined sound.
        /// </summary>
        public static void PlayMergingOccurredSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // make sure time is saved after puzzle merging occurs
            _hasChanges = true;

            Game.SoundAndMusic.Controller.PlaySoundFX(Configuration.Sounds.SOUND_PUZZLE_PIECE_JOINED);
        }

        /// <summary>
        /// A merge attempt that joins nothing still marks progress, so the next autosave tick
        /// writes it; no sound is played.
        /// </summary>
        public static void PlayMergingNotOccurredSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // make sure time is saved after puzzle merging occurs
            _hasChanges = true;
        }

        static string SolveCustomFolder(string customPath)
        {
            const string PROTOCOL = "custom_folder://";
            
            if (customPath.StartsWith(PROTOCOL, StringComparison.InvariantCultureIgnoreCase))
            {
                string rest = customPath.Substring(PROTOCOL.Length);
                int separatorIndex = rest.IndexOf("/");

                string prefix = rest.Substring(0, separatorIndex);
                string local_path = rest.Substring(separatorIndex + 1);
                
                if (string.Equals(prefix, "path_to_images", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Graphics.GAME_IMAGES_FOLDER + local_path;
                }
                else
                {
                    throw new UnexpectedConditionException();
                }
            }

            return customPath;
        }

        /// <summary>
        /// Applies the highlight setting to the board tint; safe to call with no board shown or on
        /// a non-mouse OS, both of which return early.
        /// </summary>
        public static void UpdateHighlight(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (PanelID == "") 
                return;

            if (!Singleton.Instance.Game.IsMouseOS()) 
                return;

            // With the setting on the board uses PUZZLE_HIGHLIGHT_COLOR, otherwise white.
            bool highlightSetting = SOLBETIX.Game.PuzzleBoard.Settings.IsPuzzleHighlightOn();

            string currentDUIManagement = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            if (!Singleton.Instance.Game.IsMouseOS())
            {
                Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleBoardHighlightTint(PanelID, GuiCommons.Types.Color.White);
            }
            else if (highlightSetting)
            {
                Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleBoardHighlightTint(PanelID, PUZZLE_HIGHLIGHT_COLOR);
            }
            else
            {
                Workbench.Frames.AdvJigsawPuzzle.SetAdvPuzzleBoardHighlightTint(PanelID, GuiCommons.Types.Color.White);
            }

            Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Fired by the board when the puzzle is complete.
        /// </summary>
        static void OnPuzzleSolved(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Cleared first so no autosave runs on a board that is about to be removed; StopTimer
            // also pauses the metronome.
            _hasChanges = false;
            StopTimer();
            // The time is read from the clock before Clear removes the elements, and stored with
            // the current local date and time.
            ActiveCollectionItem.SetTime(PuzzleBoard.GetTime(), DateTime.Now);

            // Clear runs before the solved screen begins, so that screen starts without the board,
            // clock and metronome.
            Calls.CallNow(Game.PuzzleBoard.Controller.Clear);
            Calls.CallNow(Game.PuzzleSolved.Controller.Begin);
        }

        /// <summary>
        /// Returns the clock's raw tick count, the same value WriteData saves and Load restores
        /// with SetTicks.
        /// </summary>
        public static long GetTime()
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            long ret = ClockContent.CountUpClock.CsExtension.GetTicks(ClockContentID);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);

            return ret;
        }

        /// <summary>
        /// ShowTimer and HideTimer only change the zone's visibility; the clock keeps counting
        /// while hidden.
        /// </summary>
        public static void ShowTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            Workbench.Frames.Helpers.Visisble(ClockID, true);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        public static void HideTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            Workbench.Frames.Helpers.Visisble(ClockID, false);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Stops the clock and pauses autosave; PauseTimer differs by pausing the clock, which
        /// ResumeTimer can resume.
        /// </summary>
        public static void StopTimer()
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            ClockContent.CountUpClock.CsExtension.Stop(ClockContentID);
            Workbench.Frames.Metronome.Pause(MetronomeID);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        public static void PauseTimer()
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            ClockContent.CountUpClock.CsExtension.SetPaused(ClockContentID, true);
            Workbench.Frames.Metronome.Pause(MetronomeID);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Undoes PauseTimer, resuming both the clock and the autosave metronome.
        /// </summary>
        public static void ResumeTimer()
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            ClockContent.CountUpClock.CsExtension.SetPaused(ClockContentID, false);
            Workbench.Frames.Metronome.Resume(MetronomeID);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        public static void AlmostSolve()
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            Workbench.Frames.AdvJigsawPuzzle.AlmostSolveAdvPuzzle(PanelID);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Reached after one hour of play, when the format changes to include the leading hours
        /// field.
        /// </summary>
        static void OnShowHours(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");
            
            ClockContent.CountUpClock.CsExtension.ChangeFormat(ClockContentID, FORMATTER_W_HOURS);
            
            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Reached at 24 hours: the display switches to the dashed overflow text and the clock
        /// stops; the autosave metronome keeps running.
        /// </summary>
        static void OnTimerExpired(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            ClockContent.CountUpClock.CsExtension.ChangeFormat(ClockContentID, FORMATTER_OVERFLOW);
            ClockContent.CountUpClock.CsExtension.Stop(ClockContentID);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Removes the board, clock zone and metronome from the gui layer and empties their IDs, so
        /// UpdateHighlight no longer acts on them.
        /// </summary>
        public static void Clear()
        {
            _hasChanges = false;

            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            GameScriptHandler.Modules.DirectUI.Helpers.Remove(PanelID, "gui");
            PanelID = "";

            GameScriptHandler.Modules.DirectUI.Helpers.Remove(ClockID, "gui");
            ClockID = "";

            GameScriptHandler.Modules.DirectUI.Helpers.Remove(MetronomeID, "gui");
            MetronomeID = "";

            // Generated textures are only deleted in the mode that created them.
            if (GenerateTextures)
                Extension.Accessor.PuzzleCutterExtension.DeleteTextures();

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }

        /// <summary>
        /// Captures the board layout JSON, the remaining group count and the clock ticks into the
        /// active item and DataManager; nothing is written to disk here, which OnSave does
        /// afterwards.
        /// </summary>
        public static void WriteData()
        {
            string currentDUIManagement = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_PuzzleGame");

            string jsonString = Workbench.Frames.AdvJigsawPuzzle.GetAdvPuzzleData(PanelID);

            ActiveCollectionItem.EnsureSaveGameData();
            // Status 1 makes the next Load restore this saved layout instead of scrambling.
            ActiveCollectionItem.SetSolvedStatus(1);
            ActiveCollectionItem.SetGroupsRemaining(Workbench.Frames.AdvJigsawPuzzle.GetRemainingGroups(PanelID));

            long ticks = ClockContent.CountUpClock.CsExtension.GetTicks(ClockContentID);
            
            DataManager.Instance.SetPuzzleSolvingData(jsonString, ticks);

            GameScriptHandler.Modules.Workbench.Management.Activate(currentDUIManagement);
        }
    }
}
