using System;
using System.Threading;
using Language = RalveTra;

namespace BrileDex
{
	/// <summary>
	/// Event arguments for variables trigering events
	/// </summary>
	public class ExternalVariableEventArgs : EventArgs
	{
		/// <summary>
		/// Identifier of variable triggering the event
		/// </summary>
		public string VariableName { get; set; }

		/// <summary>
		/// Value of variable triggering the event
		/// </summary>
		public Language.VariableValue Value { get; set; }

		/// <summary>
		/// Specifies if this variable is a call from a predefined location
		/// </summary>
		public bool IsMacroVariable { get; set; }

		/// <summary>
		/// Lets a handler observe cancellation of the running code; a default token is never
		/// cancelled.
		/// </summary>
		public CancellationToken CancellationToken { get; set; }
		
		/// <summary>
		/// Thread identifier of the same kind the parsers pass around as threadId.
		/// </summary>
		public string ThreadId { get; set; }
	}
}
