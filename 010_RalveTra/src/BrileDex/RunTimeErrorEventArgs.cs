namespace BrileDex
{
	/// <summary>
	/// Event arguments for runtime errors; the event does not supply a position
	/// </summary>
	public class RunTimeErrorEventArgs
	{
		/// <summary>
		/// Message describing the runtime error
		/// </summary>
		public string Message { get; set; }
		/// <summary>
		/// Scope that's encountering the error
		/// </summary>
		public string Caller { get; set; }
	}
}
