/*
 * One saved result for a puzzle item: a duration and a date, which stays DateTime.MinValue when
 * the JSON has none.
 */
using Newtonsoft.Json;
using System;

namespace SOLBETIX.Data.Serializable.SaveGameData
{
    public class PuzzleItemRecord
    {
        #region Properties

        [JsonProperty("duration")]
        public long Duration { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; } = DateTime.MinValue;

		#endregion
	}
}
