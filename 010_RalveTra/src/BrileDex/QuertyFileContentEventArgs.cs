using System;
using System.Threading;
using BrileDex.Exceptions;
using RalveTra;

namespace BrileDex
{
	/// <summary>
	/// Event arguments for queries on &lt;use&gt; directives
	/// </summary>
	public class QuertyFileContentEventArgs : EventArgs
	{
		public string ScriptId { get; set; }

		/// <summary>
		/// Value to be filled by the caller with the file content of the required file
		/// </summary>
		public string ScriptContent { get; set; }

		/// <summary>
		/// Carries the parse's cancellation and thread id to the handler that supplies the content.
		/// </summary>
		public CancellationToken CancellationToken { get; set; }
		
		public string ThreadId { get; set; }
	}
}
