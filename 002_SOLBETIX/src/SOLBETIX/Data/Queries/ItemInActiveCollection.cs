/*
 * Finds a puzzle's designer data by key in the active collection and returns null when no puzzle
 * matches; throws if no active collection data is loaded.
 */
namespace SOLBETIX.Data.Queries {
    using SOLBETIX.Data.Serializable.GameDesignersData;


    public static class ItemInActiveCollection {
        public static PuzzleItem GetDesignersData(string itemKey) {
            return ActiveCollection.GameDesignersData.PuzzleItems.Find(x => x.Key == itemKey);
        }
    }
}
