/*
 * Saved per-profile progress for one collection: its key, the points collected, a completion flag,
 * per-image summaries and gallery entries. The lists start empty, so a field missing from the JSON
 * still yields a usable list.
 */
using GameScriptHandler;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.SaveGameData
{
    public class CollectionSummary
    {
        #region Properties

        [JsonProperty("key")]
        public string Key { get; set; } = "";

        [JsonProperty("points_collected")]
        public int PointsCollected { get; set; }

        [JsonProperty("completed")]
        public bool Completed { get; set; }

        [JsonProperty("images")]
        public List<PuzzleItemSummary> Items { get; set; } = new();

        [JsonProperty("gallery_v2")]
        public List<string> GalleryEntries { get; set; } = new();

        #endregion
    }
}
