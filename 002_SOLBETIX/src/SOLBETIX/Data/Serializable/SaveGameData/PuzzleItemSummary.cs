using Newtonsoft.Json;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.SaveGameData
{
    /// <summary>
    /// Information about a single puzzle image for the user.
    /// </summary>
    public class PuzzleItemSummary
    {
        #region Properties

        // The unique identifier for this puzzle image: "house"
        // Matches the PuzzleItem.Key property from the
        // GameDesigner.
        [JsonProperty("key")]
        public string Key { get; set; } = "";

        /// <summary>
        /// Status of a single puzzle image for a single user.
        /// </summary>
        [JsonProperty("status")]
        public int StatusCode { get; set; } = 1;

        /// <summary>
        /// 0 when the key is absent.
        /// </summary>
        [JsonProperty("groups")]
        public int Groups { get; set; }

        [JsonProperty("solved_once")]
        public bool SolvedOnce { get; set; }

        [JsonProperty("records")]
        public List<PuzzleItemRecord> Records { get; set; } = new();

        /// <summary>
        /// Unlike PuzzleItem, the custom flag and sizes are stored here, so they are persisted per
        /// profile.
        /// </summary>
        [JsonProperty("custom_game")]
        public bool IsCustomGame { get; set; }

        /// <summary>
        /// The JSON key is "total_groups", not "custom_total_groups".
        /// </summary>
        [JsonProperty("total_groups")]
        public int CustomTotalGroups { get; set; }

        [JsonProperty("custom_rows")]
        public int CustomRows { get; set; }

        [JsonProperty("custom_columns")]
        public int CustomColumns { get; set; }

        #endregion Properties
    }
}
