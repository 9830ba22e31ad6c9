using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.GameDesignersData
{
	/// <summary>
	/// Corresspnds to a single distinct set of
	/// puzzle images. Defines one group of puzzle
	/// images (one set of images).
	/// </summary>
	public class Collection
	{
		#region Properties

		/// <summary>
		/// The unique name of the set/collection. 
		/// </summary>
		[JsonProperty("key")]
		public string Key { get; set; } = "";

		/// <summary>
		/// Stays 1 when the file omits the key, so several entries can share the same order value.
		/// </summary>
		[JsonProperty("display_order")]
		public int DisplayOrder { get; set; } = 1;

		/// <summary>
		/// True unless the file says false, so an omitted key means the collection is unlocked.
		/// </summary>
		[JsonProperty("starts_unlocked")]
		public bool StartsUnlocked { get; set; } = true;

		/// <summary>
		/// False unless the file sets it.
		/// </summary>
		[JsonProperty("always_hidden")]
		public bool AlwaysHidden { get; set; }

		/// <summary>
		/// A detailed list of puzzle images available in this set/collection.
		/// </summary>
		[JsonProperty("images")]
		public List<PuzzleItem> PuzzleItems { get; set; } = new();

		#endregion
	}
}
