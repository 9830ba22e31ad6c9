using System;
using System.Linq;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using SOLBETIX.Data.Serializable;
using SOLBETIX.Data.Serializable.GameDesignersData;
using Xunit;
using ActiveDifficultyData = SOLBETIX.Data.Serializable.ActiveDifficultyData;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The game's data (002 Data): the player's profile as DataManager keeps it in the test game's own storage,
    /// and the rules the home screen reads from it (Data/Queries) on the shipped data of content/.
    /// </summary>
    [Collection("Engine")]
    public class GameDataRulesTests
    {
        [Fact]
        public void AProfileKeepsItsSelectionAndTheBoardOfAPuzzleInProgressUntilItIsDeleted()
        {
            OnFreshProfile(() =>
            {
                var data = DataManager.Instance;
                // These are the defaults of a fresh profile: the "easy" set and its "classic"
                // collection.
                Assert.Equal(("easy", "classic"), (ActiveCollectionSet.GetKey(), ActiveCollection.GetKey()));

                Select("modern", "p05");
                data.SetPuzzleSolvingData("{\"pieces\":[[0,10,20,0]]}", 1234567L);
                // The board and the profile are saved separately; each needs its own call.
                data.SavePuzzleSolvingData();
                data.SaveProfile();

                // Only the collection comes back from the saved profile. The item is made active
                // again before the board is loaded.
                data.LoadAtStartup();
                Assert.Equal(("easy", "modern"), (ActiveCollectionSet.GetKey(), ActiveCollection.GetKey()));
                ActiveCollectionItem.SetKey("p05");
                data.LoadPuzzleSolvingData();
                Assert.Equal(("{\"pieces\":[[0,10,20,0]]}", 1234567L), (data.PuzzleData.JsonData, data.PuzzleData.PlayTime));

                // Deleting the profile removes the saved board as well: an empty JSON and a play
                // time of 0 afterwards.
                data.DeleteProfile();
                data.LoadAtStartup();
                Assert.Equal(("easy", "classic"), (ActiveCollectionSet.GetKey(), ActiveCollection.GetKey()));
                Select("modern", "p05");
                data.LoadPuzzleSolvingData();
                Assert.Equal(("", 0L), (data.PuzzleData.JsonData, data.PuzzleData.PlayTime));
            });
        }

        [Fact]
        public void AChosenDifficultyLoadsItsOwnDataAndASavedSelectionItLacksFallsBackToItsDefaults()
        {
            OnFreshProfile(() =>
            {
                Select("modern", "");
                DataManager.Instance.SaveProfile();

                // as the difficulty window saves the chosen level
                ActiveDifficultyData.AllData.Write(new ActiveDifficultyData.AllData { ActiveDifficultyKey = "hard" });
                // The saved "hard" level picks the set. The saved collection "modern" is not kept;
                // the set's default "classic" is used instead.
                DataManager.Instance.LoadAtStartup();
                Assert.Equal(("hard", "classic"), (ActiveCollectionSet.GetKey(), ActiveCollection.GetKey()));
                // "hard" has its own designers' data: its p01 has 24 pieces.
                Assert.Equal(24, ItemInActiveCollection.GetDesignersData("p01").NumberOfPieces);
            });
        }

        [Fact]
        public void SolvingPuzzlesShowsThePuzzlesTheirPointsAndPrerequisitesUnlockAsNewAndKeepsWhatIsSolvedOrInProgress()
        {
            OnFreshProfile(() =>
            {
                Select("modern", "");
                // On a fresh profile, only puzzles whose prerequisites are met are visible.
                Assert.Equal(new[] { "p05" }, Visible());
                Select("classic", "");
                Assert.Equal(new[] { "p01", "p02" }, Visible());

                Solve("p01");
                Assert.Equal(new[] { "p01", "p02", "p04" }, Visible());
                // NewlyRevealedItems lists only what the latest solve revealed: p04 here and then
                // just p03, never both.
                Assert.Equal(new[] { "p04" }, DataManager.Instance.ActiveSelectionData.NewlyRevealedItems);
                Solve("p02");
                // Points are counted per collection: 20 here after p01 and p02, while "modern"
                // shows 0 below.
                Assert.Equal(20, ActiveCollection.GetExperiencePoints());
                Assert.Equal(new[] { "p01", "p02", "p03", "p04" }, Visible());
                Assert.Equal(new[] { "p03" }, DataManager.Instance.ActiveSelectionData.NewlyRevealedItems);

                // as the board saves a puzzle in progress
                Select("classic", "p03");
                // The item's save game entry must exist before its status can be set.
                ActiveCollectionItem.EnsureSaveGameData();
                ActiveCollectionItem.SetSolvedStatus(PuzzleSolvingStatus.InProgress);
                DataManager.Instance.SaveSaveGameData();

                // After a reload, the reveals and the statuses are still there, and the unsolved
                // p04 stays visible.
                DataManager.Instance.LoadAtStartup();
                Assert.Equal(new[] { "p01", "p02", "p03", "p04" }, Visible());
                Assert.Equal(new[] { PuzzleSolvingStatus.Solved, PuzzleSolvingStatus.Solved, PuzzleSolvingStatus.InProgress, PuzzleSolvingStatus.Unsolved },
                    Visible().Select(key => { Select("classic", key); return ActiveCollectionItem.GetSolvedStatus(); }).ToArray());
                Select("modern", "");
                Assert.Equal(0, ActiveCollection.GetExperiencePoints());
                // p06 appears although nothing of "modern" was solved, so its prerequisites lie in
                // "classic".
                Assert.Equal(new[] { "p05", "p06" }, Visible());
            });
        }

        [Fact]
        public void PrerequisitesAreAListOfPuzzlesHereOrInAnotherSetAllSolvedAndANameOfMoreThanThreePartsIsAnError()
        {
            OnFreshProfile(() =>
            {
                Select("modern", "");
                Solve("p05");
                Select("classic", "");
                Solve("p01");

                // Spaces around names and empty entries are ignored. A name of three parts is read
                // as item.collection.set.
                Assert.True(Met(" p01 , p05.modern.easy ,"));
                // p05 was solved in the "easy" set only; the same key in "hard" is still unsolved.
                Assert.False(Met("p01, p05.modern.hard"));
                Assert.Throws<InvalidOperationException>(() => Met("p01.classic.easy.more"));
            });
        }

        /// <summary>
        /// Runs the body on the game's thread once the game shows its home screen, with a fresh profile before; after it,
        /// a fresh profile again and the home screen made anew from it, as the game does after it reloads its data.
        /// </summary>
        private static void OnFreshProfile(Action body)
        {
            // The data is touched only once the home screen is up, so nothing still loading
            // overwrites it.
            GameHarness.Home();
            try
            {
                GameHarness.Run(game =>
                {
                    FreshProfile();
                    body();
                });
            }
            finally
            {
                GameHarness.Run(game =>
                {
                    // The home screen is rebuilt from the fresh profile so that the next test does
                    // not see this test's puzzles and selection. Clear runs before Load.
                    FreshProfile();
                    Game.Calls.CallNow(Game.HomeScreen.Controller.Clear);
                    Game.Calls.CallNow(Game.HomeScreen.Controller.Load);
                });
            }
        }

        /// <summary>
        /// A new player: no profile, the default difficulty level, the data read again as the game starts.
        /// </summary>
        private static void FreshProfile()
        {
            DataManager.Instance.DeleteProfile();
            // Default AllData means the default difficulty. It is written before LoadAtStartup,
            // which reads it.
            ActiveDifficultyData.AllData.Write(new ActiveDifficultyData.AllData());
            DataManager.Instance.LoadAtStartup();
        }

        /// <summary>
        /// A collection of the active set and an item of it made active, with their save game entries as the home screen makes them.
        /// </summary>
        private static void Select(string collection, string item)
        {
            ActiveCollection.SetKey(collection);
            ActiveCollection.EnsureSaveGameData();
            ActiveCollectionItem.SetKey(item);
        }

        private static string[] Visible()
        {
            // Sorted by key, so the assertions do not depend on the order in which items are
            // listed.
            return ActiveCollection.GetVisibleItems().Select(item => item.Key).OrderBy(key => key).ToArray();
        }

        /// <summary>
        /// A first solve of an item of the active collection, as the solved screen awards it.
        /// </summary>
        private static void Solve(string item)
        {
            ActiveCollectionItem.SetKey(item);
            // This awards the first-solve points and leaves the item Solved, as the statuses
            // checked later show.
            Game.PuzzleSolved.Controller.AddExp(ActiveCollectionItem.GetDesignersData().PointsOnFirstSolve);
        }

        private static bool Met(string prerequisites)
        {
            // A throwaway item that carries only the prerequisite text.
            return ActiveCollection.ArePrerequisitesMet(new PuzzleItem { Prerequisites = prerequisites });
        }
    }
}
