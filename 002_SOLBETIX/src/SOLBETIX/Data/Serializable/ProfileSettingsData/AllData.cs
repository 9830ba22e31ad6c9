using GameScriptHandler;
using GameScriptHandler.Modules;
using Newtonsoft.Json;
using System.IO;
using System.Text;

namespace SOLBETIX.Data.Serializable.ProfileSettingsData
{
    /// <summary>
    /// Represents all settings stored in single persistent file.
    /// 
    /// This file will store the following information (however this is also
    /// configured by the GameDesigner):
    /// 
    ///     - whether sound effects are allowed
    ///     - volume level of sound effects
    ///     - whether music effects are allowed
    ///     - volume level of music effects
    ///     - puzzle preview, highlight and background options
    /// 
    /// The settings file is a JSON-formatted file.
    /// </summary>
    public class AllData
    {
        #region Static Properties

        /// <summary>
        /// Default settings, used when no
        /// settings file exists yet.
        /// </summary>
        static public class Defaults
        {
            /// <summary>
            /// These values are used only when no settings file exists. A file that exists but
            /// lacks a key gets the property initializer below instead.
            /// </summary>
            static public bool SoundEffectsMuted { get; set; } = false;
            static public int SoundEffectsVolume { get; set; } = 33;

            static public bool MusicMuted { get; set; } = false;
            static public int MusicVolume { get; set; } = 33;

            static public bool PuzzlePreviewOn { get; set; } = true;
            static public bool PuzzleHighlightOn { get; set; } = true;
            static public int PuzzlePreviewTransparency { get; set; } = 60;

            static public bool DarkBackground { get; set; } = false;
            static public bool HideTimer { get; set; } = false;

            /// <summary>
            /// The setters are public, so these values can change before Read builds the default
            /// instance.
            /// </summary>
            static public bool AllowCustomDifficulty { get; set; } = false;
        }
		#endregion

		#region Fields

        /// <summary>
        /// Read, Write and Delete take no profile argument, so all callers share this one settings
        /// file.
        /// </summary>
        const string FILE_NAME = "settings";
        #endregion

        #region Properties

        /// <summary>
        /// These key strings are what existing files contain. Renaming one makes old files lose
        /// that value and fall back to the initializer.
        /// </summary>
        [JsonProperty("sounf_fx_muted")]
        public bool SoundEffectsMuted { get; set; }

        /// <summary>
        /// The initializer matches Defaults.SoundEffectsVolume. Change both together, or a file
        /// without this key and a missing file will give different volumes.
        /// </summary>
        [JsonProperty("sounf_fx_volume")]
        public int SoundEffectsVolume { get; set; } = 33;

        [JsonProperty("music_muted")]
        public bool MusicMuted { get; set; }

        [JsonProperty("music_volume")]
        public int MusicVolume { get; set; } = 33;

        [JsonProperty("puzzle_preview")]
        public bool PuzzlePreviewOn { get; set; } = true;

        [JsonProperty("puzzle_highlight")]
        public bool PuzzleHighlightOn { get; set; } = true;

        [JsonProperty("puzzle_preview_transparency")]
        public int PuzzlePreviewTransparency { get; set; } = 60;

        [JsonProperty("dark_background")]
        public bool DarkBackground { get; set; }

        /// <summary>
        /// The key spelling must stay as stored for existing files to keep this value.
        /// </summary>
        [JsonProperty("hide_tImer")]
        public bool HideTimer { get; set; }

        [JsonProperty("custom_difficulties")]
        public bool AllowCustomDifficulty { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Used to read AllData from the settings file.
        /// If the file does not exist, an instance filled
        /// with the default settings is returned.
        /// </summary>
        /// <returns>
        /// An instance of the AllData class, with settings already populated.
        /// </returns>
        public static AllData Read()
        {
            // ms is usable only when this returns true.
            var exists = SaveAndLoad.LoadStream(FILE_NAME, "", out MemoryStream ms);
            if (!exists)
                return new AllData
                {
                    AllowCustomDifficulty = Defaults.AllowCustomDifficulty,
                    DarkBackground = Defaults.DarkBackground,
                    HideTimer = Defaults.HideTimer,
                    MusicMuted = Defaults.MusicMuted,
                    MusicVolume = Defaults.MusicVolume,
                    PuzzleHighlightOn = Defaults.PuzzleHighlightOn,
                    PuzzlePreviewOn = Defaults.PuzzlePreviewOn,
                    PuzzlePreviewTransparency = Defaults.PuzzlePreviewTransparency,
                    SoundEffectsMuted = Defaults.SoundEffectsMuted,
                    SoundEffectsVolume = Defaults.SoundEffectsVolume,
                };

            // Rewinds to the start before reading.
            ms.Position = 0;
            using StreamReader sr = new StreamReader(ms);
            using JsonReader rR = new JsonTextReader(sr);
            JsonSerializer serializer = new();
            return serializer.Deserialize<AllData>(rR);
        }

        /// <summary>
        /// Writes the data structure stored by this class to
        /// the settings file.
        /// </summary>
        public static void Write(AllData data)
        {
            // leaveOpen keeps ms alive after the writers are disposed. Disposing them flushes the
            // JSON into ms before the rewind below.
            var ms = new MemoryStream();
            // Encoding.UTF8 writes a byte order mark. StreamReader in Read detects and skips it by
            // default.
            using (var streamWriter = new StreamWriter(ms, Encoding.UTF8, 1024, leaveOpen: true))
            using (JsonWriter sw = new JsonTextWriter(streamWriter))
            {
                sw.Formatting = Formatting.Indented;
                var serializer = new JsonSerializer();
                serializer.Serialize(sw, data);
            }

            // Rewinds so SaveStream gets the whole content, not an empty tail.
            ms.Position = 0;
            SaveAndLoad.SaveStream(FILE_NAME, "", ms);
        }

        /// <summary>
        /// Deletes the settings file. On the next read, the
        /// default settings will be used.
        /// </summary>
        public static void Delete()
        {
            // Because Read falls back to Defaults, deleting the file resets every setting on the
            // next read.
            SaveAndLoad.DeleteFile(FILE_NAME, "");
        }
        #endregion
    }
}
