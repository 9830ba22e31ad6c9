/*
 * Saves the active collection set and collection keys for each profile as JSON under the name
 * "active". The item key and the newly revealed items are JsonIgnore'd, so they live only in
 * memory and are empty after a Read. Read returns an empty selection when nothing loads, and
 * Delete removes the profile's file.
 */
namespace SOLBETIX.Data.Serializable.ActiveSelectionData {
    using System;
    using System.IO;
    using System.Text;
    using GameScriptHandler.Modules;
    using Newtonsoft.Json;

    public class AllData {
        private const string FILE_NAME = "active";

        [JsonProperty("active_collection_set")]
        public string ActiveCollectionSetKey { get; set; } = "";

        [JsonProperty("active_collection")]
        public string ActiveCollectionKey { get; set; } = "";

        [JsonIgnore]
        public string ActiveItemKey { get; set; } = "";

        [JsonIgnore]
        public string[] NewlyRevealedItems { get; set; } = Array.Empty<string>();

        public static AllData Read(string activeProfile) {
            if (SaveAndLoad.LoadStream(FILE_NAME, activeProfile, out var stream) == false) {
                return new AllData();
            }

            stream.Position = 0;
            using (var sr = new StreamReader(stream))
            using (var reader = new JsonTextReader(sr)) {
                var serializer1 = new JsonSerializer();
                // Unlike the difficulty reader, this applies no defaults. Empty content yields
                // null, and properties absent from the file keep their empty-string initializers.
                return serializer1.Deserialize<AllData>(reader);
            }
        }

        public static void Write(AllData data, string activeProfile) {
            var stream = new MemoryStream();
            // With leaveOpen set to true, the MemoryStream stays open after the writer flushes and
            // disposes.
            using (var sr = new StreamWriter(stream, Encoding.UTF8, 1024, true))
            using (var writer = new JsonTextWriter(sr)) {
                writer.Formatting = Formatting.Indented;
                var serializer2 = new JsonSerializer();
                serializer2.Serialize(writer, data);
            }

            // Rewinds so SaveStream reads the data from the first byte.
            stream.Position = 0;
            SaveAndLoad.SaveStream(FILE_NAME, activeProfile, stream);
        }

        public static void Delete(string activeProfile) {
            SaveAndLoad.DeleteFile(FILE_NAME, activeProfile);
        }
    }
}
