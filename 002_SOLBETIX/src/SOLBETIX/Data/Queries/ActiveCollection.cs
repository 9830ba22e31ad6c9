/*
 * Tracks the collection chosen inside the active collection set, pairing its designer definition
 * with its save-game summary. It answers queries about points, visible puzzles, prerequisites and
 * gallery entries. SetKey stores the key in DataManager's active selection and looks up both
 * halves, so ActiveCollectionSet must already hold its data. EnsureSaveGameData creates any
 * missing summaries up the chain, so writes have somewhere to land. Most other members use
 * SaveGameData or GameDesignersData without a null check, so they need a prior SetKey with a key
 * that resolves.
 */
namespace SOLBETIX.Data.Queries {
    using System.Collections.Generic;
    using System.Linq;
    using SOLBETIX.Data.Serializable.GameDesignersData;
    using SOLBETIX.Data.Serializable.SaveGameData;

    public static class ActiveCollection {
        // ACCESSORS SaveGameData
        public static CollectionSummary SaveGameData { get; set; }

        /// <summary>
        /// Null when no collection in ActiveCollectionSet.GameDesignersData has the key.
        /// </summary>
        public static Collection GameDesignersData { get; set; }

        public static string GetKey() {
            return DataManager.Instance.ActiveSelectionData.ActiveCollectionKey;
        }

        public static void SetKey(string collectionID) {
            DataManager.Instance.ActiveSelectionData.ActiveCollectionKey = collectionID;

            // Throws if ActiveCollectionSet.GameDesignersData is null, so
            // ActiveCollectionSet.SetKey must run first.
            GameDesignersData = ActiveCollectionSet.GameDesignersData.Collections.Find(
                x => x.Key == collectionID);

            // A collection summary is created here only when the set summary already exists;
            // without one, nothing is created and SaveGameData stays null.
            if (ActiveCollectionSet.SaveGameData != null) {
                SaveGameData = ActiveCollectionSet.SaveGameData.CollectionSummaries.Find(
                    x => x.Key == collectionID);

                // EnsureSaveGameData searches again by GetKey, which now equals collectionID, and
                // appends a new empty summary.
                if (SaveGameData == null) {
                    EnsureSaveGameData();
                }
            }
            else {
                SaveGameData = null;
            }
        }

        /// <summary>
        /// Returns 0 instead of throwing when no save summary exists.
        /// </summary>
        public static int GetExperiencePoints() {
            if (SaveGameData == null) {
                return 0;
            }

            return SaveGameData.PointsCollected;
        }

        public static string[] GetsInDisplayOrder() {
            // OrderBy is a stable sort, so items with equal DisplayOrder keep their list order.
            // Only the keys are returned.
            return GameDesignersData.PuzzleItems.OrderBy(x => x.DisplayOrder).Select(x => x.Key).ToArray();
        }

        public static void EnsureSaveGameData() {
            // Creates the set summary first if it is missing, so the Find below has a list to
            // search. A second call finds the existing entry and adds no duplicate.
            ActiveCollectionSet.EnsureSaveGameData();

            var standaloneKey = GetKey();
            SaveGameData = ActiveCollectionSet.SaveGameData.CollectionSummaries.Find(
                x => x.Key == standaloneKey);

            if (SaveGameData == null)
            {
                SaveGameData = new CollectionSummary {
                    Key = GetKey(),
                    Items = new List<PuzzleItemSummary>(),
                };

                ActiveCollectionSet.SaveGameData.CollectionSummaries.Add(SaveGameData);
            }
        }

        public static int GetVisibleItemsCount() {
            var pointsCollected = SaveGameData.PointsCollected;
            // An item counts when the collected points reach its PointsRequired and its
            // prerequisites are solved. For example, with 40 points, items needing 0 or 40 qualify
            // and an item needing 41 does not. Throws if SaveGameData is null.
            return GameDesignersData.PuzzleItems.Count(x => x.PointsRequired <= pointsCollected && ArePrerequisitesMet(x));
        }

        /// No wrappers (read only)
        public static List<PuzzleItem> GetVisibleItems() {
            var pointsCollected = SaveGameData.PointsCollected;
            return GameDesignersData.PuzzleItems.FindAll(x => x.PointsRequired <= pointsCollected && ArePrerequisitesMet(x));
        }

        /// <summary>
        /// Every listed prerequisite must be solved. Short references fall back to the active set
        /// and collection keys, which are read once before the loop.
        /// </summary>
        public static bool ArePrerequisitesMet(PuzzleItem puzzleItem) {
            // Don't have prerequisites
            if (string.IsNullOrEmpty(puzzleItem.Prerequisites)) {
                return true;
            }

            var defaultCollectionSet = ActiveCollectionSet.GetKey();
            var defaultCollection = GetKey();

            // A comma separated list of prerequisites
            var prerequisites = puzzleItem.Prerequisites.Split(',');
            for (var i = 0; i < prerequisites.Length; ++i) {
                // Only spaces are trimmed, so a tab stays part of the key; an entry made only of
                // whitespace is still skipped below.
                var trimmedPrerequisite = prerequisites[i].Trim(' ');
                if (string.IsNullOrWhiteSpace(trimmedPrerequisite)) {
                    continue;
                }

                if (!ArePrerequisitesMet(defaultCollectionSet, defaultCollection, trimmedPrerequisite)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A reference has one to three dot-separated parts: puzzle, puzzle.collection, or
        /// puzzle.collection.set. For example, "p3.c2" checks puzzle p3 in collection c2 of the
        /// active set. Four or more parts throw InvalidOperationException.
        /// </summary>
        static bool ArePrerequisitesMet(string defaultCollectionSet, string defaultCollection, string prerequisite) {
            var parts = prerequisite.Split('.');
            if (parts.Length == 0) {
                return true;
            }

            string puzzleKey;
            string collectionKey;
            string collectionSet;
            if (parts.Length == 1) {
                puzzleKey = parts[0];
                collectionKey = defaultCollection;
                collectionSet = defaultCollectionSet;
            }
            else if (parts.Length == 2) {
                puzzleKey = parts[0];
                collectionKey = parts[1];
                collectionSet = defaultCollectionSet;
            }
            else if (parts.Length == 3) {
                puzzleKey = parts[0];
                collectionKey = parts[1];
                collectionSet = parts[2];
            }
            else {
                throw new System.InvalidOperationException();
            }

            // A set, collection or puzzle that has no save entry counts as unsolved.
            return Anywhere.IsSolved(collectionSet, collectionKey, puzzleKey);
        }

        public static void AddExperiencePoints(int points) {
            // Throws if SaveGameData is null; EnsureSaveGameData creates it when it may be
            // missing.
            SaveGameData.PointsCollected += points;
        }

        /// <summary> Collection gallery items count </summary>
        public static int GetGalleryItemsCount() {
            return SaveGameData.GalleryEntries.Count;
        }

        public static string GetGalleryItemKeyFromIndex(int index) {
            // Indexes follow insertion order, because AddItemToGallery only appends. An index
            // outside 0..count-1 throws ArgumentOutOfRangeException.
            return SaveGameData.GalleryEntries[index];
        }

        public static void AddItemToGallery(string itemKey) {
            var list = SaveGameData.GalleryEntries;
            // Skips keys already present, so each item appears at most once; the check is a linear
            // scan.
            if (!list.Contains(itemKey)) {
                list.Add(itemKey);
            }
        }
    }
}
