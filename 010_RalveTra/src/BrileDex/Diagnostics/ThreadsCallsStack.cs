/*
 * Keeps a tree of nested log messages in which the most recently opened, still-open message is the
 * current parent. Log adds a child under the current parent and makes it current. The completion
 * methods check the id, adjust the message and call LogMessage.Close, which moves the current
 * parent back up one level, so opens and closes must nest like a call stack. The debug properties
 * walk from the current parent back to the root to show the open chain with its earlier siblings.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BrileDex.Diagnostics
{
    /// <summary>
    /// One node of the log tree. The root node created by ThreadsCallsStack keeps Level -1, so its
    /// children get level 0 and the debug walks stop at it.
    /// </summary>
    internal class LogMessage
    {
        #region Constants

        private const bool CLEAR_CHILDS_ON_COMPLETE = true;

        #endregion

        #region Variables

        public LogMessage Parent;
        public List<LogMessage> Childs = new List<LogMessage>();
        public string LogId = Guid.NewGuid().ToString();
        public string Message = String.Empty;
        public int Level = -1;
        private bool _isClosed;

        #endregion

        #region Interface

        /// <summary>
        /// Fails if the node is already closed or any child is still open, which enforces the stack
        /// order. The node's children are then dropped while the node itself stays in its parent's
        /// list, and the current parent becomes this node's parent.
        /// </summary>
        public void Close(ThreadsCallsStack threadsCallsStack)
        {
            if (_isClosed)
                throw new Exception("Log message already closed!");
            for (int i = 0; i < Childs.Count; i++)
            {
                if (!Childs[i]._isClosed)
                    throw new Exception("At least one child log message is still open!");
            }
            _isClosed = true;
            Childs = new List<LogMessage>();
            threadsCallsStack.SetCurrentParent(this.Parent);
        }

        #endregion
    }

    public sealed class ThreadsCallsStack
    {
        internal void SetCurrentParent(LogMessage currentParent)
        {
            _currentParent = currentParent;
        }

        #region Variables

        private LogMessage _currentParent = new LogMessage();

        #endregion

        internal ThreadsCallsStack()
        {
        }

        #region Interface

        /// <summary>
        /// Returns the new node's generated id, which must later be passed to one of the completion
        /// methods while this node is still current.
        /// </summary>
        public string Log(string message)
        {
            LogMessage lm = new LogMessage()
            {
                Message = message,
                Parent = _currentParent,
                Level = _currentParent.Level + 1
            };
            _currentParent.Childs.Add(lm);
            _currentParent = lm;
            return lm.LogId;
        }

        public void LogCompletedAndUpdate(string logId, string updatedMessage)
        {
            if (_currentParent.LogId != logId)
                throw new NotImplementedException("You are attempting to close another log, different than the current one!");
            _currentParent.Message = updatedMessage;
            _currentParent.Close(this);
        }

        /// <summary>
        /// Unwinds every open log above logId and then logId itself, appending extraMessage to each
        /// before closing it; the node that becomes current afterwards also gets extraMessage.
        /// Example: with open chain A, B, C and A's id, C, B and A are each extended and closed,
        /// then A's parent is extended. An id not on the chain unwinds past the root, and the next
        /// check reads a null current parent.
        /// </summary>
        public void LogCatchedError(string logId, string extraMessage)
        {
            while (_currentParent.LogId != logId)
            {
                _currentParent.Message += extraMessage;
                _currentParent.Close(this);
            }
            _currentParent.Message += extraMessage;
            _currentParent.Close(this);
            _currentParent.Message += extraMessage;
        }

        public void LogCanceled(string logId)
        {
            if (_currentParent.LogId != logId)
                throw new NotImplementedException("You are attempting to close another log, different than the current one!");
            _currentParent.Message += " (Canceled)";
            _currentParent.Close(this);
        }

        public void LogRuntimeError(string logId)
        {
            if (_currentParent.LogId != logId)
                throw new NotImplementedException("You are attempting to close another log, different than the current one!");
            _currentParent.Message += " (RuntimeError)";
            _currentParent.Close(this);
        }

        public void LogCompleted(string logId)
        {
            if (_currentParent.LogId != logId)
                throw new NotImplementedException("You are attempting to close another log, different than the current one!");
            _currentParent.Close(this);
        }

        #endregion

        public string Debug { get { return this.GetDebug(); } }

        public string ReversedOrder { get { return this.GetDebug_ReversedOrder(); } }

        public string DebugClosed { get { return this.GetDebugClosed(); } }

        /// <summary>
        /// Lists the open chain from the current node up to the top level. Each node is followed by
        /// its parent's other children in reverse order, labelled level.index; the node itself is
        /// skipped among them because it was the last one added. Example: closed A then open
        /// current B under the root print "0. B" then "0.0 A".
        /// </summary>
        public string GetDebug_ReversedOrder()
        {
            string c;
            LogMessage lm = this._currentParent;
            StringBuilder sb = new StringBuilder();
            while (lm != null && lm.Level >= 0)
            {
                c = "".PadLeft(2 * lm.Level) + lm.Level.ToString() + ". " + lm.Message;
                sb.AppendLine(c);

                if (lm.Parent.Childs.Count != 1)
                {
                    for (int i = lm.Parent.Childs.Count - 2; i >= 0; i--)
                    {
                        c = "".PadLeft(2 * lm.Parent.Childs[i].Level) + lm.Parent.Childs[i].Level.ToString() + "." + i.ToString() + " " + lm.Parent.Childs[i].Message;
                        sb.AppendLine(c);
                    }
                }
                lm = lm.Parent;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same walk as GetDebug_ReversedOrder, but each line is prefixed with the node's LogId,
        /// and the collected lines are reversed so the output reads from the top level down to the
        /// current node.
        /// </summary>
        public string GetDebug()
        {
            StringBuilder sbDebug = new StringBuilder();
            string c;
            List<string> lsLines = new List<string>();
            LogMessage lm = this._currentParent;
            while (lm != null && lm.Level >= 0)
            {
                c = lm.LogId + "".PadLeft(2 * lm.Level) + lm.Level.ToString() + ". " + lm.Message;
                lsLines.Add(c);

                if (lm.Parent.Childs.Count != 1)
                {
                    for (int i = lm.Parent.Childs.Count - 2; i >= 0; i--)
                    {
                        c = lm.Parent.Childs[i].LogId + "".PadLeft(2 * lm.Parent.Childs[i].Level) + lm.Parent.Childs[i].Level.ToString() + "." + i.ToString() + " " + lm.Parent.Childs[i].Message;
                        lsLines.Add(c);
                    }
                }
                lm = lm.Parent;
            }

            for (int j = lsLines.Count - 1; j >= 0; j--)
            {
                sbDebug.AppendLine(lsLines[j]);
            }
            return sbDebug.ToString();
        }


        /// <summary>
        /// First descends along first children. Because Close clears a closed node's children, this
        /// goes at most one level below the current node. The walk then collects lines as
        /// GetDebug_ReversedOrder does, without ids, and reverses them.
        /// </summary>
        public string GetDebugClosed()
        {
            StringBuilder sbDebugClosed = new StringBuilder();
            string c;
            List<string> lsLines = new List<string>();
            LogMessage lm = this._currentParent;
            while (lm.Childs?.Count > 0)
            {
                lm = lm.Childs[0];
            }

            while (lm != null && lm.Level >= 0)
            {
                c = "".PadLeft(2 * lm.Level) + lm.Level.ToString() + ". " + lm.Message;
                lsLines.Add(c);

                if (lm.Parent.Childs.Count != 1)
                {
                    for (int i = lm.Parent.Childs.Count - 2; i >= 0; i--)
                    {
                        c = "".PadLeft(2 * lm.Parent.Childs[i].Level) + lm.Parent.Childs[i].Level.ToString() + "." + i.ToString() + " " + lm.Parent.Childs[i].Message;
                        lsLines.Add(c);
                    }
                }
                lm = lm.Parent;
            }

            for (int j = lsLines.Count - 1; j >= 0; j--)
            {
                sbDebugClosed.AppendLine(lsLines[j]);
            }
            return sbDebugClosed.ToString();
        }
    }
}
