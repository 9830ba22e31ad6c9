/*
 * Reads the designed difficulty levels held by DataManager.
 */
namespace SOLBETIX.Data.Queries {
    using SOLBETIX.Data.Serializable.DesignedDifficultyLevelsData;

    public static class DifficultyLevels {
        public static bool CanChangeDifficulty() {
            // Changing difficulty is allowed only when there are two or more levels.
            return DataManager.Instance.DesignedDifficultyLevelsData.DifficultyLevels.Count > 1;
        }

        public static DifficultyLevel GetDefaultDifficultyLevel() {
            // Returns null when the configured default names no existing level.
            return GetDifficultyLevel(DataManager.Instance.DesignedDifficultyLevelsData.DefaultDifficultyLevel);
        }

        public static DifficultyLevel GetDifficultyLevel(string key) {
            // Returns the first level with the key, or null if none has it.
            return DataManager.Instance.DesignedDifficultyLevelsData.DifficultyLevels.Find(x => x.Key == key);
        }
    }
}
