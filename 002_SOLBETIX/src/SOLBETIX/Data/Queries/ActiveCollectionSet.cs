/*
 * Tracks the active collection set. SetKey stores the key in DataManager's active selection and
 * looks up the matching save summary and designer definition, either of which is null when
 * missing. EnsureSaveGameData creates and registers an empty summary for the active key when none
 * exists; ActiveCollection and ActiveCollectionItem call it before writing progress.
 */
namespace SOLBETIX.Data.Queries {
    using System.Collections.Generic;
    using SOLBETIX.Data.Serializable.GameDesignersData;
    using SOLBETIX.Data.Serializable.SaveGameData;

    public static class ActiveCollectionSet {
        public static CollectionSetSummary SaveGameData { get; set; }
        public static CollectionSet GameDesignersData { get; set; }

        public static string GetKey() {
            return DataManager.Instance.ActiveSelectionData.ActiveCollectionSetKey;
        }

        public static void SetKey(string collectionsetID) {
            DataManager.Instance.ActiveSelectionData.ActiveCollectionSetKey = collectionsetID;

            // Matches against the stored key, which equals collectionsetID after the assignment
            // above.
            SaveGameData = DataManager.Instance.SaveGameData.CollectionSetSummaries.Find(
                x => x.Key == DataManager.Instance.ActiveSelectionData.ActiveCollectionSetKey);

            GameDesignersData = DataManager.Instance.GameDesignersData.CollectionSets.Find(
                x => x.Key == DataManager.Instance.ActiveSelectionData.ActiveCollectionSetKey);
        }

        public static void EnsureSaveGameData() {
            SaveGameData = DataManager.Instance.SaveGameData.CollectionSetSummaries.Find(
                x => x.Key == DataManager.Instance.ActiveSelectionData.ActiveCollectionSetKey);

            // A second call finds the entry added here, so this creates at most one summary per
            // key.
            if (SaveGameData == null) {
                SaveGameData = new CollectionSetSummary {
                    Key = DataManager.Instance.ActiveSelectionData.ActiveCollectionSetKey,
                    CollectionSummaries = new List<CollectionSummary>(),
                };

                DataManager.Instance.SaveGameData.CollectionSetSummaries.Add(SaveGameData);
            }
        }
    }
}
