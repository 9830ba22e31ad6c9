using System.Collections.Generic;
using GuiCommons.LinkableAction;

using SOLBETIX.Configuration;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using SOLBETIX.Data.Serializable;
using SOLBETIX.Data.Serializable.GameDesignersData;
using SOLBETIX.Data.Serializable.SaveGameData;
using SOLBETIX.Game.PuzzleBoard;
using GameScriptHandler.Modules;
using SOLBETIX.Game.SoundAndMusic;
using System.Linq;
using GuiCommons.Types;
using SOLBETIX.CaligineNet.Translators;
using Messages = GameScriptHandler.Modules.Messages;
using Workbench = GameScriptHandler.Modules.Workbench;
using Tools = SOLBETIX.Game;

namespace SOLBETIX.Game.PuzzleSolved
{
    /// <summary>
    /// Controller of the behavior of this game screen.
    /// </summary>
    internal static class Controller
    {
        /// <summary>
        /// Only 1 or 2; Begin and Clear both reset it to 1.
        /// </summary>
        static int _autoadvanceStep = 1; // Current autoadvance step

        /// <summary>
        /// Loads all the view components of this game screen.
        /// </summary>
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {

            // Reset the current autoadvance step.
            _autoadvanceStep = 1;

            Views.Autoadvancer.Load();
            Views.VictoryBanner.Load();
            Views.Background.Load();
            Views.PuzzleImageView.Load();
        }

        /// <summary>
        /// Disposes all the view components of this game screen.
        /// </summary>
        public static void Clear(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {

            // Reset the current autoadvance step.
            _autoadvanceStep = 1;

            Views.Autoadvancer.Clear();
            Views.VictoryBanner.Clear();
            Views.Background.Clear();
            Views.PuzzleImageView.Clear();

            // Clear Workbench_PuzzleSolved
            string originalWorkbench = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_PuzzleSolved");
            // Wipes whatever is left on the PuzzleSolved workbench, then the caller's workbench is
            // made active again.
            Workbench.Management.ClearActive();
            Workbench.Management.Activate(originalWorkbench);

        }


        /// <summary>
        /// Called when the Autoadvancer zone is clicked. Advances to next _autoadvanceStep.
        /// </summary>
        public static void OnAutoadvance(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {            
            // Step 1 moves to step 2 (rewards and records). Step 2 resets to 1 and leaves for the
            // home screen. Any other value does nothing.
            if (_autoadvanceStep == 1)
            {
                _autoadvanceStep = 2;
                ShowStep2();
            }
            else if (_autoadvanceStep == 2)
            {
                _autoadvanceStep = 1;
                ShowStep3();
            }


        }
        /// <summary>
        /// Plays the sound used by the flyers.
        /// </summary>
        public static void PlayFlyerSound(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SoundAndMusic.Controller.PlaySoundFX(Sounds.SOUNT_GOOD_NEWS_FLYER, 1f);
        }

        /// <summary>
        /// PuzzleSolved goes to Step2. Adds bonus experience. Swaps items in gallery. Adds 4-second flyer text. Calls AddExp().
        /// </summary>
        public static void ShowStep2()
        {
            // Rewards apply only to normal puzzles; custom puzzles only get their earlier status
            // restored and the custom flag cleared.
            Views.VictoryBanner.Hide();

            // Get initial variables
            PuzzleItem item = ActiveCollectionItem.GetDesignersData();
            PuzzleItemSummary itemSaveGameData = ActiveCollectionItem.SaveGameData;

            bool hasBeenSolvedOnce = ActiveCollectionItem.GetIsSolvedOnce();

            // Repeat solves earn PointsOnNextSolves; PointsOnFirstSolve applies only to a normal
            // puzzle never solved before.
            int expPointsBonus = item.PointsOnNextSolves;
            bool isCustomGame = itemSaveGameData.IsCustomGame;

            // Also, time to see if this puzzle has exp points rewards for first time solving it.
            if (!hasBeenSolvedOnce && !isCustomGame)
            {
                expPointsBonus = item.PointsOnFirstSolve;
            }
            
            // If puzzle is a normal one, then:
            //   Mark item as solved in ActiveCollectionItem.
            //   Add item to Gallery.
            //   Add exp. (flyer).
            //   Save time and add to records.              
            if (!isCustomGame)
            {
                // Mark puzzle as Solved!
                ActiveCollection.AddItemToGallery(item.Key);

                // Increment exp, create the 4-second flyer, & add serial # to item in gallery.
                AddExp(expPointsBonus);

                // The time and date stored by the board's OnPuzzleSolved through SetTime.
                long gameTime = ActiveCollectionItem.GetPlayTime();
                System.DateTime completionTime = ActiveCollectionItem.GetCompletionTime();
                ActiveCollectionItem.RecordRecord(gameTime, completionTime);

                // Display records list
                Calls.CallNow(Game.RecordTimes.Controller.ShowAtGamesEnd);

                // The in-progress layout is discarded once the puzzle is solved, then save data is
                // written.
                DataManager.Instance.DeletePuzzleSolvingData();
                DataManager.Instance.SaveSaveGameData();

                // Normal puzzles end here; the rest applies to custom puzzles only.
                return;
            }

            // Otherwise, if it's a custom puzzle, then say "Solved" or "Solved 1x" in Custom Puzzles.
            // Restore solve status of previously saved image
            if (itemSaveGameData.SolvedOnce)
            {
                // WriteData set the in-progress status during play, so the status from before this
                // session is put back from SolvedOnce.
                ActiveCollectionItem.SetSolvedStatus(PuzzleSolvingStatus.Solved);
            }
            else
            {
                ActiveCollectionItem.SetSolvedStatus(PuzzleSolvingStatus.Unsolved);
            }

            DataManager.Instance.DeletePuzzleSolvingData();
            // Cleared before saving so the stored item is no longer marked as a custom game.
            itemSaveGameData.IsCustomGame = false;
            DataManager.Instance.SaveSaveGameData();

        }

        /// <summary>
        /// Adds flyer text about experience points gained. Also says how many new puzzles were revealed.
        /// </summary>
        /// <param name="expPointsBonus"></param>
        public static void AddExp(int expPointsBonus)
        {
            // Visible items are counted before the points are added, so the difference afterwards
            // is how many the points revealed.
            List<PuzzleItem> visibleGameItemsA = ActiveCollection.GetVisibleItems();
            int visibleGameItemCountA = visibleGameItemsA.Count;

            // Format the flyer text about the experience gained.
            string strFormatFlyer = Translator.Translate("tkeys.by_window.flyerExpGained.flyerText");
            // The translated text takes the points as {0}.
            strFormatFlyer = string.Format(strFormatFlyer, expPointsBonus);

            // Add the EXP points to game's total.
            ActiveCollection.AddExperiencePoints(expPointsBonus);


            // Mark puzzle as Solved!
            ActiveCollectionItem.SetIsSolvedOnce(true);
            ActiveCollectionItem.SetSolvedStatus(PuzzleSolvingStatus.Solved);


            // Get the new total count of visible puzzles.
            List<PuzzleItem> visibleGameItemsB = ActiveCollection.GetVisibleItems();
            int visibleGameItemCountB = visibleGameItemsB.Count;

            LinkedAction linkedActionPlaySound = LinkedAction.FromAction(PlayFlyerSound);

            // Create the first, 4-second flyer at the beginning about exp gained.
            if (expPointsBonus != 0)
            {
                Messages.Flyers.CreateFlyerIcon(
                    strFormatFlyer,
                    "DisplaySubTitle_RSO",
                    Colors.ToolbarLabelTextColor, // Text color
                    "Icon:PUZZLE", // Sprite ID
                    Constants.SCREEN_WIDTH / 2, // screenX
                    Constants.SCREEN_HEIGHT, // screenY
                    EAnchorType.TopCenter,
                    4000, // duration in milliseconds
                    4.0, // flyer fadein/out duration
                    linkedActionPlaySound,
                    "tips_and_flyers"
                    );
            }

            
            //
            // If new puzzles revealed (after EXP points added), then add a new flyer.
            //
            int tally = visibleGameItemCountB - visibleGameItemCountA;
            // E.g. 12 visible before and 15 after gives 3: the plural text is used and the 3 new
            // keys go into NewlyRevealedItems. No change means no flyer and the list is left as it
            // was.
            if (tally != 0)
            {
                string strFormatRevealed;
                if (tally == 1)
                {
                    strFormatRevealed = Translator.Translate("tkeys.by_window.flyerNewPuzzlesRevealed.flyerText_1");
                }
                else
                {
                    strFormatRevealed = Translator.Translate("tkeys.by_window.flyerNewPuzzlesRevealed.flyerText_2plus");
                }
                strFormatRevealed = string.Format(strFormatRevealed, tally);

                Messages.Flyers.CreateFlyerIcon(
                    strFormatRevealed,
                    "DisplaySubTitle_RSO",
                    Colors.ToolbarLabelTextColor, // Text color
                    "Icon:PUZZLE", // Sprite ID
                    Constants.SCREEN_WIDTH / 2, // screenX
                    Constants.SCREEN_HEIGHT, // screenY
                    EAnchorType.TopCenter,
                    4000, // duration in milliseconds
                    4.0, // flyer fadein/out duration
                    linkedActionPlaySound,
                    "tips_and_flyers"
                    );


                // Put this list of newly added puzzles into ActiveSelectionData.
                DataManager.Instance.ActiveSelectionData.NewlyRevealedItems =
                    visibleGameItemsB.Except(visibleGameItemsA).Select(x => x.Key).ToArray();
            }

        }

        /// <summary>
        /// Autoadvance step 3: Clear, then go to Home screen.
        /// </summary>
        public static void ShowStep3()
        {
            // Call the Clear function of the current module before leaving it.
            Tools.Calls.CallNow(Controller.Clear);

            // Then go to the home screen.
            Tools.Calls.CallNow(HomeScreen.Controller.Load);
        }

    }
}
