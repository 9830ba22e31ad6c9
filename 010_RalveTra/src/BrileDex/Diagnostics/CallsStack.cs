/*
 * Keeps one call log for each script thread and routes every logging call to the log of the thread
 * it names. The first call for a thread creates its log, and LogThreadStopped drops it. The
 * dictionary is concurrent, so threads can log at the same time.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace BrileDex.Diagnostics
{
    /// <summary>
    /// Keeps the log of the calls made by the scripts, one stack for each thread.
    /// </summary>
    public sealed class CallsStack
    {
        #region Singleton

        /// <summary>
        /// Built once, when the class is first used; the private constructor stops any second
        /// instance.
        /// </summary>
        private static readonly CallsStack _instance = new CallsStack();

        public static CallsStack Instance { get { return _instance; } }

        private CallsStack()
        {
        }

        #endregion

        #region Variables

        /// <summary>
        /// Maps a thread's name to its log.
        /// </summary>
        private readonly ConcurrentDictionary<string, ThreadsCallsStack> _stacks = new ConcurrentDictionary<string, ThreadsCallsStack>();

        #endregion

        public string NameOfMainThread { get; set; }

        #region Interface

        public ThreadsCallsStack GetThreadsCallsStack(string threadId)
        {
            // A null id falls back to NameOfMainThread, and to the empty string when that is null
            // too. GetOrAdd builds a log for an id on its first use.
            return _stacks.GetOrAdd(threadId ?? NameOfMainThread ?? string.Empty, _ => new ThreadsCallsStack());
        }

        public string Log(string message, CancellationToken ct, string threadId)
        {
            // Returns the string the thread's log hands back for the new entry.
            return GetThreadsCallsStack(threadId).Log(message);
        }

        public void LogCompleted(string logId, CancellationToken ct, string threadId)
        {
            GetThreadsCallsStack(threadId).LogCompleted(logId);
        }

        public void LogCompletedAndUpdate(string logId, string updatedMessage, CancellationToken ct, string threadId)
        {
            GetThreadsCallsStack(threadId).LogCompletedAndUpdate(logId, updatedMessage);
        }

        public void LogCatchedError(string logId, string extraMessage, CancellationToken ct, string threadId)
        {
            GetThreadsCallsStack(threadId).LogCatchedError(logId, extraMessage);
        }

        public void LogCanceled(string logId, CancellationToken ct, string threadId)
        {
            GetThreadsCallsStack(threadId).LogCanceled(logId);
        }

        public void LogRuntimeError(string logId, CancellationToken ct, string threadId)
        {
            GetThreadsCallsStack(threadId).LogRuntimeError(logId);
        }

        public void LogThreadStopped(string threadId)
        {
            // Removes the log stored under the exact id given. A later call for the same thread
            // starts a fresh, empty log.
            _stacks.TryRemove(threadId, out _);
        }

        #endregion
    }
}
