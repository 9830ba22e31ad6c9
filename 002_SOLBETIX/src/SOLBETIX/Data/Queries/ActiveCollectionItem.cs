/*
 * Tracks the puzzle item chosen inside the active collection, its save-game summary and the timing
 * of its latest completion, and keeps a best-times list for it. SetKey reads from
 * ActiveCollection, so ActiveCollection.SetKey must have run first. EnsureSaveGameData builds the
 * save chain from the set down to the item. The index set by RecordRecord lasts until
 * ResetRecordIndex or the next RecordRecord, so later code can find where the newest time landed.
 */
namespace SOLBETIX.Data.Queries {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using SOLBETIX.Data.Serializable.GameDesignersData;
    using SOLBETIX.Data.Serializable.SaveGameData;

    [SuppressMessage(
        "Major Code Smell", "S2743:Static fields should not be used in generic types", Justification = "Procedural by nature")]
    public static class ActiveCollectionItem {
        // ACCESSORS SaveGameData
        public static PuzzleItemSummary SaveGameData { get; set; } = null;
        public static PuzzleItem GameDesignersData { get; set; } = null;

        /// <summary>
        /// -1 when the latest time did not make the list, when none has been recorded, or after a
        /// reset.
        /// </summary>
        private static int ActiveItemRecordIndex { get; set; } = -1;
        private static DateTime ActiveItemCompletionTime { get; set; } = DateTime.MinValue;
        private static long ActiveItemPlayDuration { get; set; } = 0;

        /// <summary>
        /// 24 hours in 100-nanosecond ticks: 24 * 3600 seconds times 10,000,000 ticks per second
        /// gives 864,000,000,000.
        /// </summary>
        public const long MAX_TICKS_TRACKED = 864000000000L; // 24 * 3600 * 1000 * 1000 * 10;

        /// <summary>
        /// The number of best times kept per item.
        /// </summary>
        public const int RECORDS_HISTORY_LENGHT = 7;

        public static string GetKey() {
            return DataManager.Instance.ActiveSelectionData.ActiveItemKey;
        }

        public static void SetKey(string key) {
            // A null or empty key clears the selection and both data references, and leaves
            // ActiveCollection untouched.
            if (string.IsNullOrEmpty(key)) {
                DataManager.Instance.ActiveSelectionData.ActiveItemKey = "";
                SaveGameData = null;
                GameDesignersData = null;
                return;
            }

            DataManager.Instance.ActiveSelectionData.ActiveItemKey = key;
            // Throws if ActiveCollection.GameDesignersData is null; stays null when no item has
            // the key.
            GameDesignersData = ActiveCollection.GameDesignersData.PuzzleItems.Find(x => x.Key == key);

            if (ActiveCollection.SaveGameData != null) {
                SaveGameData = ActiveCollection.SaveGameData.Items.Find(x => x.Key == key);

                if (SaveGameData == null) {
                    EnsureSaveGameData();
                }
            }
            else {
                SaveGameData = null;
            }
        }

        /// <summary>
        /// Only stores the two values. RecordRecord takes its own arguments and does not read them.
        /// </summary>
        public static void SetTime(long ticks, DateTime completionTime) {
            ActiveItemPlayDuration = ticks;
            ActiveItemCompletionTime = completionTime;
        }

        public static long GetPlayTime() {
            return ActiveItemPlayDuration;
        }

        public static DateTime GetCompletionTime() {
            return ActiveItemCompletionTime;
        }

        public static PuzzleItem GetDesignersData() {
            return GameDesignersData;
        }

        public static void EnsureSaveGameData() {
            // Makes sure the set and collection summaries exist before the item summary is
            // searched for or added. Repeated calls add no duplicates.
            ActiveCollection.EnsureSaveGameData();

            var standaloneKey = GetKey();
            SaveGameData = ActiveCollection.SaveGameData.Items.Find(x => x.Key == standaloneKey);

            if (SaveGameData == null) {
                SaveGameData = new PuzzleItemSummary {
                    Key = GetKey(),
                    Groups = 0,
                    SolvedOnce = false,
                    StatusCode = 0,
                };

                ActiveCollection.SaveGameData.Items.Add(SaveGameData);
            }
        }

        public static int GetSolvedStatus() {
            // Returns 0 when there is no summary, while the getters and setters below throw in
            // that case.
            return SaveGameData == null ? 0 : SaveGameData.StatusCode;
        }

        public static void SetSolvedStatus(int status) {
            SaveGameData.StatusCode = status;
        }

        public static int GetGroupsRemaining() {
            return SaveGameData.Groups;
        }

        public static void SetGroupsRemaining(int groups) {
            SaveGameData.Groups = groups;
        }

        public static bool GetIsSolvedOnce() {
            return SaveGameData.SolvedOnce;
        }

        public static void SetIsSolvedOnce(bool solvedOnce) {
            SaveGameData.SolvedOnce = solvedOnce;
        }

        // Returns true if the time qualifies for top 7
        public static bool RecordRecord(long ticks, DateTime completionTime) {
            // Times above 24 hours are rejected before SaveGameData is read; a time exactly at the
            // limit is still recorded.
            if (ticks > MAX_TICKS_TRACKED) {
                return false;
            }

            var records = SaveGameData.Records;

            var entry = new PuzzleItemRecord {Duration = ticks, Date = completionTime};
            records.Add(entry);

            // Keeps the seven shortest durations, and among equal durations the newer date ranks
            // first, so a new time that ties an old one goes ahead of it. For example, with seven
            // stored records and a new time slower than all of them, the new entry sorts eighth
            // and is dropped.
            var top = records
                      .OrderBy(t => t.Duration)
                      .ThenByDescending(t => t.Date)
                      .Take(RECORDS_HISTORY_LENGHT);

            SaveGameData.Records = top.ToList();

            // True when the new entry survived the cut.
            var result = SaveGameData.Records.Contains(entry);
            if (result) {
                // Gives the first position that matches both date and duration.
                ActiveItemRecordIndex = SaveGameData.Records.FindIndex(
                    x => x.Date == completionTime && x.Duration == ticks);
            }
            else {
                ActiveItemRecordIndex = -1;
            }

            return result;
        }

        public static List<PuzzleItemRecord> GetRecords() {
            // Returns at most seven records, as a new list.
            return SaveGameData.Records.Take(RECORDS_HISTORY_LENGHT).ToList();
        }

        public static int GetRecordIndex() {
            return ActiveItemRecordIndex;
        }

        public static void ResetRecordIndex() {
            ActiveItemRecordIndex = -1;
        }
    }
}
