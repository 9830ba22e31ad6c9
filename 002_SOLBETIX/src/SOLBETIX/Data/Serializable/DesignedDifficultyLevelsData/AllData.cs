using Engine3DProxy.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace SOLBETIX.Data.Serializable.DesignedDifficultyLevelsData
{
    /// <summary>
    /// Root of the difficulty levels data file. Keys missing from the file keep the initializer
    /// values: an empty list and an empty string.
    /// </summary>
    public class AllData
    {
        #region Properties

        /// <summary>
        /// A list of available difficulty levels.
        /// </summary>
        [JsonProperty("difficulty_levels")]
        public List<DifficultyLevel> DifficultyLevels { get; set; } = new();

        // The default user difficulty.
        [JsonProperty("default_difficulty_level")]
        public string DefaultDifficultyLevel { get; set; } = "";

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads the difficulty levels data file from the
        /// data folder and converts it to an instance of
        /// the AllData class.
        /// </summary>
        /// <returns>
        /// An instance of the AllData class, obtained with
        /// deserialization of the JSON-formatted data file.
        /// </returns>
        public static AllData Read()
        {
            using Stream stream = FileHelper.DoReadFileStream(Path.Combine(SysConfig.Main.DataFolder, Configuration.Files.DIFFICULTY_LEVELS_DATA_FILE));
            // Setting Position needs a seekable stream. It makes deserialization start at the
            // first byte, whatever the helper left the position at.
            stream.Position = 0;
            using (StreamReader sr = new StreamReader(stream))
            using (JsonReader rR = new JsonTextReader(sr))
            {
                // A default serializer is used, so only the JsonProperty names are matched and no
                // custom settings apply.
                JsonSerializer serializer = new();
                return serializer.Deserialize<AllData>(rR);
            }
        }

        #endregion Methods
    }
}
