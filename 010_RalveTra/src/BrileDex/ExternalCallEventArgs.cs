using System;
using System.Collections.Generic;
using System.Threading;
using Language = RalveTra;

namespace BrileDex
{
	/// <summary>
	/// Event arguments for calls triggering events
	/// </summary>
	public class ExternalCallEventArgs : EventArgs
	{
		/// <summary>
		/// Result of the external call; stays null unless something sets it.
		/// </summary>
		public RalveTra.VariableValue ReturnValue { get; set; }
		
		public string Signarure { get; set; }
		/// <summary>
		/// Parameters values passed within the call according to BrileDex types
		/// </summary>
		public List<Language.FunctionCallParameter> Parameters { get; set; } = new List<Language.FunctionCallParameter>();

		/// <summary>
		/// Parameters values passed within the call back according to BrileDex types
		/// </summary>
		public List<Language.VariableValue> ParametersAfterCall { get; set; }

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
