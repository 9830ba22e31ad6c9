namespace BrileDex
{
	/// <summary>
	/// Event arguments for parsing errors
	/// </summary>
	public class ParseTimeErrorEventArgs
	{
		/// <summary>
		/// Message describing the parsing error
		/// </summary>
		public string Message { get; set; }
		/// <summary>
		/// Approximate position on parsed code that's encountering the error
		/// </summary>
		public int Position { get; set; }
		/// <summary>
		/// Scope that's encountering the error
		/// </summary>
		public string Caller { get; set; }
	}
}
