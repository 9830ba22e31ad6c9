using Newtonsoft.Json;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.SaveGameData
{
    /// <summary>
    /// Information about a set of images for a single profile.
    /// </summary>
    public class CollectionSetSummary
    {
        #region Properties

        /// <summary>
        /// Empty when the file omits the key.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; } = "";

        /// <summary>
        /// An empty list, not null, when the key is absent.
        /// </summary>
        [JsonProperty("collections")]
        public List<CollectionSummary> CollectionSummaries { get; set; } = new();

        #endregion
    }
}
