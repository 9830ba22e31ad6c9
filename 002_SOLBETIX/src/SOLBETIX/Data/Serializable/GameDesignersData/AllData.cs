using Engine3DProxy.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace SOLBETIX.Data.Serializable.GameDesignersData
{
    /// <summary>
    /// Root of one game designer's data file. Keys missing from the file leave empty strings and an
    /// empty list.
    /// </summary>
    public class AllData
    {
        #region Properties

        /// <summary>
        /// Empty when the file has no such key.
        /// </summary>
        [JsonProperty("default_active_collection_set")]
        public string DefaultActiveCollectionSet { get; set; } = "";

        [JsonProperty("default_active_collection")]
        public string DefaultActiveCollection { get; set; } = "";

        /// <summary>
        /// Each set carries its own collections, so the whole tree is read in one pass.
        /// </summary>
        [JsonProperty("collection_sets")]
        public List<CollectionSet> CollectionSets { get; set; } = new();

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads the given game designer's data file from
        /// the data folder and converts it to an instance
        /// of the AllData class.
        /// </summary>
        /// <returns>
        /// An instance of the AllData class, obtained with
        /// deserialization of the JSON-formatted data file.
        /// </returns>
        public static AllData Read(string gameDesiginerDataFile)
        {
            // Path.Combine ignores the data folder when the given file name is rooted, so an
            // absolute name is read as it stands.
            using (Stream stream = FileHelper.DoReadFileStream(Path.Combine(SysConfig.Main.DataFolder, gameDesiginerDataFile)))
            {
                // Rewinds to the start so the reader sees the whole file.
                stream.Position = 0;
                using (StreamReader sr = new StreamReader(stream))
                using (JsonReader rR = new JsonTextReader(sr))
                {
                    JsonSerializer serializer = new();
                    return serializer.Deserialize<AllData>(rR);
                }
            }
        }

		#endregion
	}
}
