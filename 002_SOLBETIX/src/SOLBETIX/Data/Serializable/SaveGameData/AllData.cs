using Engine3DProxy.Helpers;
using GameScriptHandler.Modules;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SOLBETIX.Data.Serializable.SaveGameData
{
    /// <summary>
    /// Represents all save-game data stored in single persistent file.
    /// 
    /// This file will store the following information (however this is also
    /// configured by the GameDesigner):
    /// 
    ///     - sets of puzzle images and their status/information
    /// 
    /// The "savegame.sav" file is a JSON-formatted file.
    /// </summary>
    public class AllData
    {
        #region Fields

        /// <summary>
        /// One save file per profile, because every call passes activeProfile as the folder.
        /// </summary>
        private const string FILE_NAME = "savegame.sav";

        #endregion

        #region Properties

        /// <summary>
        /// A list of 1) sets of puzzle images and 2) their status/information.
        /// Each set of puzzle images has it's own SetKey. This key is defined
        /// by the GameDesigner in the GameDesignersData.json file. But (almost
        /// for sure), it will be a unique string identifying a folder within
        /// data folder, which contains the group of images.
        /// </summary>
        [JsonProperty("collection_sets")]
        public List<CollectionSetSummary> CollectionSetSummaries { get; set; } = new();

        #endregion

        #region Constructors

        // Default constructor.
        public AllData()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Used to read AllData from the save-game file (savegame.sav).
        /// If the file does not exist, an empty instance is returned.
        /// </summary>
        /// <param name="activeProfile">
        /// </param>
        /// <returns>
        /// An instance of the AllData class, with settings already populated.
        /// </returns>
        public static AllData Read(string activeProfile)
        {
            var exists = SaveAndLoad.LoadStream(FILE_NAME, activeProfile, out MemoryStream ms);
            // A missing file gives an empty list of collection sets.
            if (!exists)
                return new AllData();

            // Rewinds to the start before reading.
            ms.Position = 0;
            using StreamReader sr = new StreamReader(ms);
            using JsonReader reader = new JsonTextReader(sr);
            JsonSerializer serializer = new();
            return serializer.Deserialize<AllData>(reader);
        }

        /// <summary>
        /// Writes the data structure stored by this class to
        /// the save-game file (savegame.sav).
        /// </summary>
        public static void Write(AllData data, string activeProfile)
        {
            // Uses the same writer setup as the settings file: leaveOpen keeps ms alive, and
            // disposal flushes before the rewind.
            var ms = new MemoryStream();
            using (var streamWriter = new StreamWriter(ms, Encoding.UTF8, 1024, leaveOpen: true))
            using (JsonWriter sw = new JsonTextWriter(streamWriter))
            {
                sw.Formatting = Formatting.Indented;
                var serializer = new JsonSerializer();
                serializer.Serialize(sw, data);
            }

            // Without this rewind SaveStream would see an empty stream.
            ms.Position = 0;
            SaveAndLoad.SaveStream(FILE_NAME, activeProfile, ms);
        }

        /// <summary>
        /// Removes the save-game file.
        /// </summary>
        public static void Delete(string activeProfile)
        {
            // After deletion, Read returns an empty instance for this profile.
            SaveAndLoad.DeleteFile(FILE_NAME, activeProfile);
        }
        #endregion
    }
}
