using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace SOLBETIX.Data.Serializable.GameDesignersData
{
	/// <summary>
	/// Data about a single puzzle image.
	/// </summary>
	public class PuzzleItem
	{
		#region Properties

		[JsonProperty("key")]
		public string Key { get; set; } = "";

		[JsonProperty("points_required")]
		public int PointsRequired { get; set; }

		[JsonProperty("title")]
		public string Title { get; set; } = "";

		[JsonProperty("author")]
		public string Author { get; set; } = "";

		/// <summary>
		/// Stays 9 when the file omits the key.
		/// </summary>
		[JsonProperty("number_of_pieces")]
		public int NumberOfPieces { get; set; } = 9;

		[JsonProperty("display_order")]
		public int DisplayOrder { get; set; } = 1;

		/// <summary>
		/// False unless the file sets it.
		/// </summary>
		[JsonProperty("gen_cuts")]
		public bool GenCuts { get; set; }

		/// <summary>
		/// The image displayed to the user on the image selection screen.
		/// </summary>
		[JsonProperty("button_image")]
		public string ButtonImage { get; set; } = "";

		/// <summary>
		/// This image is used to calculate the cuts.
		/// </summary>
		[JsonProperty("cuts_image")]
		public string CutsImage { get; set; } = "";

		/// <summary>
		/// Stays an empty string when absent. ImageFolder and Prerequisites below have no
		/// initializer, so they are null when absent.
		/// </summary>
		[JsonProperty("cuts_data")]
		public string CutsData { get; set; } = "";

		/// <summary>
		/// Full-resolution image (image without cuts) displayed on
		/// "success" screen when user finishes the puzzle.
		/// </summary>
		[JsonProperty("solved_image")]
		public string SolvedImage { get; set; } = "";

		/// <summary>
		/// Identifies the textual content displayed when the user
		/// enters the "Info And Credits" screen. This identifier is
		/// passed to the translation mechanism to locate the text.
		/// </summary>
		[JsonProperty("info_and_credit")]
		public string InfoAndCreditTextId { get; set; } = "";

		// Representing preset values that we must insert to certain locations
		// in the content of the text provided by the key above.
		[JsonProperty("info_and_credit_parts")]
		public List<InfoTextParts> InfoAndCreditTextParts { get; set; } = new();

		/// <summary>
		/// Path with the data folder where the images for this group are placed.
		/// </summary>
		[JsonProperty("image_folder")]
		public string ImageFolder { get; set; }

		/// <summary>
		/// If defined, this value represents puzzle ites that had to be
		/// solved prior to allowing access to this puzzle item by the
		/// current user.
		/// </summary>
		[JsonProperty("prerequisites")]
		public string Prerequisites { get; set; }

		[JsonProperty("board_width")]
		public int BoardWidth { get; set; }

		[JsonProperty("board_height")]
		public int BoardHeight { get; set; }

		/// <summary>
		/// Never read from or written to the designer file. It is set at run time and makes GetRows
		/// and GetColumns return the custom values.
		/// </summary>
		[JsonIgnore]
		public bool IsCustomGame { get; set; }

		/// <summary>
		/// The key contains a double underscore and must match the file exactly, or the value stays
		/// 0.
		/// </summary>
		[JsonProperty("first_victory__bonus_points")]
		public int PointsOnFirstSolve { get; set; }

		[JsonProperty("next_victories__bonus_points")]
		public int PointsOnNextSolves { get; set; }

		/// <summary>
		/// Used only when IsCustomGame is false.
		/// </summary>
		[JsonProperty("rows")]
		public int Rows { get; set; }

		[JsonProperty("cols")]
		public int Columns { get; set; }

		[JsonProperty("flatness")]
		public float Flatness { get; set; }

		/// <summary>
		/// Never serialized here. It is 0 until set at run time.
		/// </summary>
		[JsonIgnore]
		public int CustomRows { get; set; }

		[JsonIgnore]
		public int CustomColumns { get; set; }
		#endregion
		#region Methods

		/// <summary>
		/// Returns CustomRows whenever IsCustomGame is set, even when CustomRows is still 0. There
		/// is no fallback to Rows.
		/// </summary>
		public int GetRows()
        {
			if (IsCustomGame)
				return CustomRows;

			return Rows;
        }

		/// <summary>
		/// Same rule as GetRows: a custom game always gets CustomColumns, even when it is 0.
		/// </summary>
		public int GetColumns()
		{
			if (IsCustomGame)
				return CustomColumns;

			return Columns;
		}

		#endregion
	}
}
