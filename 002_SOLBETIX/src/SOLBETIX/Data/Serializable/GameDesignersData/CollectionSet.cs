/*
 * Deserialized JSON node that groups collections under a key, with a display order of 1 and an
 * empty collection list when the JSON leaves those fields out.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.GameDesignersData
{
	/// <summary>
	/// A group of puzzle collections.
	/// </summary>
	public class CollectionSet
	{
		#region Properties

		[JsonProperty("key")]
		public string Key { get; set; } = "";

		[JsonProperty("display_order")]
		public int DisplayOrder { get; set; } = 1;

		[JsonProperty("collections")]
		public List<Collection> Collections { get; set; } = new();

		#endregion
	}
}
