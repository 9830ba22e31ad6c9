/*
 * Stores one puzzle's in-progress state for each profile, collection set, collection and item. The
 * item name is the file name, and the other three, joined with "/", form its location for
 * SaveAndLoad. The file holds a binary Int64 play time followed by a length-prefixed string, so
 * Read must consume the fields in the same order that Write wrote them.
 */
using GameScriptHandler.Modules;
using Newtonsoft.Json;
using System.IO;
using System.Text;

namespace SOLBETIX.Data.Serializable.PuzzleData
{
    public class AllData
    {
        #region Properties

        [JsonProperty("play_time")]
        public long PlayTime { get; set; }

        [JsonProperty("json_data")]
        public string JsonData { get; set; } = "";

        #endregion Properties

        #region Methods

        public static AllData Read(string activeProfile, string activeCollectionSet, string activeCollection, string activeItem)
        {
            var exists = SaveAndLoad.LoadStream(activeItem, activeProfile + "/" + activeCollectionSet + "/" + activeCollection, out MemoryStream ms);
            // When no file is stored, a fresh instance is returned, with zero play time and an
            // empty JSON string.
            if (!exists)
                return new AllData();

            ms.Position = 0;
            var result = new AllData();
            using (BinaryReader reader = new BinaryReader(ms))
            {
                result.PlayTime = reader.ReadInt64();
                // ReadString expects the length prefix that BinaryWriter.Write(string) emits.
                result.JsonData = reader.ReadString();
            }

            return result;
        }

        public static void Write(AllData data, string activeProfile, string activeCollectionSet, string activeCollection, string activeItem)
        {
            var ms = new MemoryStream();
            // leaveOpen keeps ms usable after disposal flushes the writer; the stream is then
            // rewound so SaveStream reads from its start.
            using (BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8, leaveOpen: true))
            {
                writer.Write(data.PlayTime);
                writer.Write(data.JsonData);
            }

            ms.Position = 0;
            SaveAndLoad.SaveStream(activeItem, activeProfile + "/" + activeCollectionSet + "/" + activeCollection, ms);
        }

        public static void Delete(string activeProfile, string activeCollectionSet, string activeCollection, string activeItem)
        {
            SaveAndLoad.DeleteFile(activeItem, activeProfile + "/" + activeCollectionSet + "/" + activeCollection);
        }

        /// <summary>
        /// Only checks whether the file exists, without reading it.
        /// </summary>
        public static bool HasData(string activeProfile, string activeCollectionSet, string activeCollection, string activeItem)
        {
            return SaveAndLoad.Exists(activeItem, activeProfile + "/" + activeCollectionSet + "/" + activeCollection);
        }

        #endregion Methods
    }
}
