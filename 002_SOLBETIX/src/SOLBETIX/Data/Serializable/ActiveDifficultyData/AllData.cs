/*
 * Saves the chosen difficulty key as indented JSON through SaveAndLoad under the name "diff",
 * passing an empty profile argument. Read falls back to the supplied default when nothing loads or
 * the stored key is empty. ActiveDifficultyFolder is not serialized, so the caller must fill it in
 * after reading.
 */
namespace SOLBETIX.Data.Serializable.ActiveDifficultyData {
    using System.IO;
    using System.Text;
    using GameScriptHandler.Modules;
    using Newtonsoft.Json;

    public class AllData {
        private const string FILE_NAME = "diff";

        [JsonProperty("active_difficulty_level")]
        public string ActiveDifficultyKey { get; set; } = "";

        [JsonIgnore]
        public string ActiveDifficultyFolder { get; set; } = "";

        // Active difficulty is a global configuration and not per profile


        public static AllData Read(string defaultDifficultyLevel) {
            if (SaveAndLoad.LoadStream(FILE_NAME, "", out var stream) == false) {
                return new AllData {ActiveDifficultyKey = defaultDifficultyLevel};
            }

            // Reads from the start, whatever position LoadStream left the stream at.
            stream.Position = 0;
            using (var sr = new StreamReader(stream))
            using (var reader = new JsonTextReader(sr)) {
                var serializer1 = new JsonSerializer();
                var result = serializer1.Deserialize<AllData>(reader);

                // A missing or empty key in the file is replaced by the default. A null result, as
                // Json.NET gives for empty content, is returned unchanged.
                if (result != null && string.IsNullOrEmpty(result.ActiveDifficultyKey)) {
                    return new AllData {ActiveDifficultyKey = defaultDifficultyLevel};
                }

                return result;
            }
        }

        public static void Write(AllData data) {
            var stream = new MemoryStream();
            // With leaveOpen set to true, disposing the writer flushes the JSON into the
            // MemoryStream but does not close it, so the stream can still be saved.
            using (var sr = new StreamWriter(stream, Encoding.UTF8, 1024, true))
            using (var writer = new JsonTextWriter(sr)) {
                writer.Formatting = Formatting.Indented;
                var serializer2 = new JsonSerializer();
                serializer2.Serialize(writer, data);
            }

            // Rewinds so SaveStream reads the data from the first byte.
            stream.Position = 0;
            // Active difficulty is a global configuration and not per profile
            SaveAndLoad.SaveStream(FILE_NAME, "", stream);
        }
    }
}
