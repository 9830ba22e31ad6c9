using GameScriptHandler.Modules;
using SOLBETIX.Data.Queries;

namespace SOLBETIX.Data
{
    /// <summary>
    /// Holds the game's data while it runs: the game designer's data (difficulty
    /// levels, collections of puzzles) read from the data files, and the player's
    /// data (settings, save game, active selection, the puzzle being solved) kept
    /// through SaveAndLoad.
    /// </summary>
    public class DataManager
    {
        #region Fields

        /// <summary>
        /// The one profile of the game: the subfolder of the
        /// save games folder that holds the player's files.
        /// </summary>
        private const string PROFILE = "profile";

        #endregion

        #region Properties

        public static DataManager Instance { get; } = new DataManager();

        public Serializable.ProfileSettingsData.AllData ProfileSettingsData { get; private set; }

        public Serializable.DesignedDifficultyLevelsData.AllData DesignedDifficultyLevelsData { get; private set; }

        public Serializable.GameDesignersData.AllData GameDesignersData { get; private set; }

        public Serializable.SaveGameData.AllData SaveGameData { get; private set; }

        public Serializable.ActiveSelectionData.AllData ActiveSelectionData { get; private set; }

        public Serializable.PuzzleData.AllData PuzzleData { get; private set; } = new Serializable.PuzzleData.AllData();

        #endregion

        #region Constructors

        private DataManager()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the settings, the difficulty levels, the game designer's data
        /// of the active difficulty level and the profile's save game and active
        /// selection; selects the active collection set and collection (the
        /// default ones when the saved selection is not in this data file).
        /// </summary>
        public void LoadAtStartup()
        {
            ProfileSettingsData = Serializable.ProfileSettingsData.AllData.Read();
            DesignedDifficultyLevelsData = Serializable.DesignedDifficultyLevelsData.AllData.Read();

            var activeDifficulty = Serializable.ActiveDifficultyData.AllData.Read(DesignedDifficultyLevelsData.DefaultDifficultyLevel);
            var difficultyLevel = DifficultyLevels.GetDifficultyLevel(activeDifficulty.ActiveDifficultyKey);
            GameDesignersData = Serializable.GameDesignersData.AllData.Read(difficultyLevel.DataFile);

            SaveGameData = Serializable.SaveGameData.AllData.Read(PROFILE);
            ActiveSelectionData = Serializable.ActiveSelectionData.AllData.Read(PROFILE);
            PuzzleData = new Serializable.PuzzleData.AllData();

            var collectionSet = GameDesignersData.CollectionSets.Find(x => x.Key == ActiveSelectionData.ActiveCollectionSetKey);
            if ((collectionSet == null) || (collectionSet.Collections.Find(x => x.Key == ActiveSelectionData.ActiveCollectionKey) == null))
            {
                ActiveSelectionData.ActiveCollectionSetKey = GameDesignersData.DefaultActiveCollectionSet;
                ActiveSelectionData.ActiveCollectionKey = GameDesignersData.DefaultActiveCollection;
            }

            ActiveCollectionSet.SetKey(ActiveSelectionData.ActiveCollectionSetKey);
            ActiveCollection.SetKey(ActiveSelectionData.ActiveCollectionKey);
        }

        /// <summary>
        /// Writes the settings and the active selection.
        /// </summary>
        public void SaveProfile()
        {
            Serializable.ProfileSettingsData.AllData.Write(ProfileSettingsData);
            Serializable.ActiveSelectionData.AllData.Write(ActiveSelectionData, PROFILE);
        }

        public void SaveSaveGameData()
        {
            Serializable.SaveGameData.AllData.Write(SaveGameData, PROFILE);
        }

        /// <summary>
        /// Deletes the settings and the profile's folder (active selection,
        /// save game and the puzzles in progress). The data in memory stays
        /// until the next LoadAtStartup.
        /// </summary>
        public void DeleteProfile()
        {
            Serializable.ProfileSettingsData.AllData.Delete();
            SaveAndLoad.DeleteFolder(PROFILE);
        }

        /// <summary>
        /// Reads the saved state of the active puzzle item.
        /// </summary>
        public void LoadPuzzleSolvingData()
        {
            PuzzleData = Serializable.PuzzleData.AllData.Read(PROFILE, ActiveCollectionSet.GetKey(), ActiveCollection.GetKey(), ActiveCollectionItem.GetKey());
        }

        public void SetPuzzleSolvingData(string jsonData, long ticks)
        {
            PuzzleData = new Serializable.PuzzleData.AllData
            {
                JsonData = jsonData,
                PlayTime = ticks,
            };
        }

        /// <summary>
        /// Writes the state of the active puzzle item.
        /// </summary>
        public void SavePuzzleSolvingData()
        {
            Serializable.PuzzleData.AllData.Write(PuzzleData, PROFILE, ActiveCollectionSet.GetKey(), ActiveCollection.GetKey(), ActiveCollectionItem.GetKey());
        }

        /// <summary>
        /// Deletes the saved state of the active puzzle item.
        /// </summary>
        public void DeletePuzzleSolvingData()
        {
            Serializable.PuzzleData.AllData.Delete(PROFILE, ActiveCollectionSet.GetKey(), ActiveCollection.GetKey(), ActiveCollectionItem.GetKey());
            PuzzleData = new Serializable.PuzzleData.AllData();
        }

        #endregion
    }
}
