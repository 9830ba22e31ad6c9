/*
 * Reports whether a puzzle is solved, by walking the save data's set, collection and item
 * summaries by key without using the active selection.
 */
namespace SOLBETIX.Data.Queries {
    public static class Anywhere {
        /// <summary>
        /// Returns false as soon as a level has no entry, and true only when the item's SolvedOnce
        /// flag is set.
        /// </summary>
        public static bool IsSolved(string collectionSet, string collection, string item) {
            var collectionSetEntry = DataManager.Instance.SaveGameData.CollectionSetSummaries.Find(
                x => x.Key == collectionSet);

            if (collectionSetEntry == null) {
                return false;
            }

            var collectionEntry = collectionSetEntry.CollectionSummaries.Find(
                x => x.Key == collection);

            if (collectionEntry == null) {
                return false;
            }

            var itemEntry = collectionEntry.Items.Find(
                x => x.Key == item);

            if (itemEntry == null) {
                return false;
            }

            return itemEntry.SolvedOnce;
        }
    }
}
