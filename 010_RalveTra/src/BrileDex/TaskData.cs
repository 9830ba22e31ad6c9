/*
 * Event arguments for task start and completion, plus a holder for a running task; the start event
 * carries the task's cancellation source and reference data.
 */
using RalveTra.CCTypes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrileDex
{
	public class TaskStartedEventArgs : EventArgs
	{
		public string TaskId { get; set; }

		public CancellationTokenSource TokenSource { get; set; }

		public TaskReferenceData TaskRefData { get; set; }
	}

	public class TaskCompletedEventArgs : EventArgs
	{
		public string TaskId { get; set; }
	}

	public class TaskReferenceData
	{
		public Task<RalveTra.VariableValue> Task { get; set; } = null;

		public bool RememberTaskResult { get; set; } = true;
	}
}
