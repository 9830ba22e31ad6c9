using Newtonsoft.Json;

namespace SOLBETIX.Data.Serializable.DesignedDifficultyLevelsData
{
    /// <summary>
    /// An available difficulty level, from perspective
    /// of the GameDesigner.
    /// </summary>
    public class DifficultyLevel
    {
        #region Properties

        /// <summary>
        /// This is the unique identifier of this difficulty level.
        /// This is not the folder name. There can be more
        /// difficulty level pointing to the same folder.
        /// This is also not the title that appears to the
        /// user.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; } = "";

        /// <summary>
        /// Path to the folder in the Data folder where the
        /// image sets for this difficulty level are stored.
        /// </summary>
        [JsonProperty("folder")]
        public string Folder { get; set; } = "";

        /// <summary>
        /// Path (file name) to the icon image for
        /// this difficulty ievel.
        /// </summary>
        [JsonProperty("icon")]
        public string Icon { get; set; } = "";

        /// <summary>
        /// This is the text appearing in the list
        /// box from which user chooses difficulty
        /// levels.
        /// </summary>
        [JsonProperty("titleId")]
        public string TitleId { get; set; } = "";

        /// <summary>
        /// Description for this difficulty level.
        /// </summary>
        [JsonProperty("descriptionId")]
        public string DescriptionId { get; set; } = "";

        /// <summary>
        /// Specify the file in the "Data" folder, where the data file
        /// (that belong to folder above) is stored.
        /// </summary>
        [JsonProperty("dataFile")]
        public string DataFile { get; set; } = "";

        /// <summary>
        /// Tested, maximal number of puzzle pieces.
        /// </summary>
        [JsonProperty("maxPieces")]
        public int MaxPieces { get; set; }

        /// <summary>
        /// Tested, minimal number of puzzle pieces.
        /// </summary>
        [JsonProperty("minPieces")]
        public int MinPieces { get; set; }

        /// <summary>
        /// Tested, average number of puzzle
        /// pieces for this difficulty level.
        /// </summary>
        [JsonProperty("avgPieces")]
        public int AvgPieces { get; set; }

        #endregion Properties
    }
}
