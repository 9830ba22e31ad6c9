using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.GameDesignersData
{
	/// <summary>
	/// A dynamic part of the "Info and Credits" text of a puzzle item:
	/// a text template with tags such as {0}, {1}, {2} and the named
	/// parameters that are inserted into it.
	/// </summary>
	public class InfoTextParts
	{
		#region Properties

		/// <summary>
		/// Empty when the file omits the key.
		/// </summary>
		[JsonProperty("key")]
		public string Key { get; set; } = "";

		/// <summary>
		/// The placeholders in this text are filled from the values in Parameters.
		/// </summary>
		[JsonProperty("text_template")]
		public string TextTemplate { get; set; } = "";

		/// <summary>
		/// Keys and values are both read as strings. An empty dictionary remains when the key is
		/// absent.
		/// </summary>
		[JsonProperty("parameters")]
		public Dictionary<string, string> Parameters { get; set; } = new();

        #endregion Properties
    }
}
