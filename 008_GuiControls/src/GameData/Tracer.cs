/*
 * Collects traced messages in a queue, plus an FPS value, and builds a cached display text from
 * them when it is read. Trace, ClearTrace and the FPS setter only set dirty flags. Reading
 * TextLines rebuilds just the stale part and puts the FPS text before the messages. Formats, tag
 * names and colors come from the debugger section of SysConfig. A rebuild keeps only the newest
 * ten messages and lists them newest first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GuiCommons.Exceptions;
using GuiCommons.Types;

namespace GameData
{
    public class Tracer
    {
        /// <summary>
        /// The queue is trimmed to this size only when the text is rebuilt, so it can grow larger
        /// between reads of TextLines.
        /// </summary>
        private const int MAX_LINES_COUNT = 10;

        private Queue<TraceLine> _lines = new Queue<TraceLine>();
        private float _fps;
        /// <summary>
        /// Both flags start true so the first read builds both parts.
        /// </summary>
        private bool _text_messages_Changed = true;
        private bool _text_fps_Changed = true;
        private string _fullText = string.Empty;
        private string _fullText_fps = string.Empty;
        private string _fullText_messages = string.Empty;
        

        public string TracerFont { get; set; } = string.Empty;

        public float TracerTransparency { get; set; } = 0.65f;

        public string TracerBackground { get; set; } = string.Empty;

        public Color TracerTextColor { get; set; } = Color.White;
        public Color TracerBackgroundTint { get; set; } = Color.White;
        
        public float FPS {
            get { return _fps; }
            set {
                _fps = value;
                // Every set marks the FPS text stale, even when the value is unchanged.
                _text_fps_Changed = true;
            }
        }

        private class TraceLine
        {

            /// <summary>
            /// The counter is static, so indexes are shared across all Tracer instances and
            /// ClearTrace does not reset them.
            /// </summary>
            private static int _lastIndex;
            /// <summary>
            /// Leaves Index at 0 and does not advance the shared counter.
            /// </summary>
            public TraceLine() { }
            public TraceLine(string line, EMessageType messageType) {
                Line = line;
                MessageType = messageType;
                Index = GetNextIndex();
            }

            public string Line { get; set; }
            public int Index { get; set; }
            public EMessageType MessageType { get; set; }

            private static int GetNextIndex() {
                _lastIndex++;
                // Indexes run from 1 to 999 and then wrap: after 999 the next one is 0, then 1,
                // and so on.
                if(_lastIndex > 999) {
                    _lastIndex = 0;
                }
                return _lastIndex;
            }

        }

        /// <summary>
        /// The aliases share values (Noise 0, Verbose 1, Diag 3, Error 8), so the switches below
        /// give them the same tag and color as their targets.
        /// </summary>
        public enum EMessageType
        {
            DebugWrite = 0,
            Info = 1,
            Trace = 2,
            DebugInfo = 3,
            Warning = 4,
            Cheat = 5,
            Log = 6,
            HandledErrorInfo = 7,
            ErrorInfo = 8,
            Noise = DebugWrite,
            Diag = DebugInfo,
            Verbose = Info,
            Error = ErrorInfo,
        }

        /// <summary>
        /// Changing this does not mark the FPS text stale; it only affects the text after FPS is
        /// next set.
        /// </summary>
        public bool IsRunningSlowly { get; set; }

        public bool PanelVisible { get; set; }

        public string TextLines {
            get {
                // Any pending rebuild runs inside this getter, so a bad message type throws here
                // rather than in Trace.
                UpdateText();
                return _fullText;
            }
        }

        public void ClearTrace() {
            // The old queue is replaced instead of cleared; indexes keep counting.
            _lines = new Queue<TraceLine>();
            _text_messages_Changed = true;
        }

        public void Trace(string line, EMessageType messageType) {
            // These messages are never queued, so their tag cases below are not reached through
            // queued lines.
            if (messageType == EMessageType.HandledErrorInfo) {
                return;
            }

            _lines.Enqueue(new TraceLine(line, messageType));
            _text_messages_Changed = true;
        }

        /// <summary>
        /// Any value outside the enum, for example an integer cast in Trace, throws when the text
        /// is rebuilt.
        /// </summary>
        private string GetTagColor(EMessageType messageType) {
            switch (messageType) {
                case EMessageType.DebugWrite:
                    return SysConfig.Specialized.Debugger.Color4DebugWrite;

                case EMessageType.Info:
                    return SysConfig.Specialized.Debugger.Color4Info;

                case EMessageType.Trace:
                    return SysConfig.Specialized.Debugger.Color4Trace;

                case EMessageType.DebugInfo:
                    return SysConfig.Specialized.Debugger.Color4DebugInfo;

                case EMessageType.Warning:
                    return SysConfig.Specialized.Debugger.Color4Warning;

                case EMessageType.Cheat:
                    return SysConfig.Specialized.Debugger.Color4Cheat;

                case EMessageType.Log:
                    return SysConfig.Specialized.Debugger.Color4Log;

                case EMessageType.HandledErrorInfo:
                    return SysConfig.Specialized.Debugger.Color4HandledErrorInfo;

                case EMessageType.ErrorInfo:
                    return SysConfig.Specialized.Debugger.Color4ErrorInfo;

                default:
                    throw UnknowEnumMemberException.Create(messageType);
            }
        }

        private string GetTagName(EMessageType messageType) {
            switch (messageType) {
                case EMessageType.DebugWrite:
                    return SysConfig.Specialized.Debugger.Name4DebugWrite;

                case EMessageType.Info:
                    return SysConfig.Specialized.Debugger.Name4Info;

                case EMessageType.Trace:
                    return SysConfig.Specialized.Debugger.Name4Trace;

                case EMessageType.DebugInfo:
                    return SysConfig.Specialized.Debugger.Name4DebugInfo;

                case EMessageType.Warning:
                    return SysConfig.Specialized.Debugger.Name4Warning;

                case EMessageType.Cheat:
                    return SysConfig.Specialized.Debugger.Name4Cheat;

                case EMessageType.Log:
                    return SysConfig.Specialized.Debugger.Name4Log;

                case EMessageType.HandledErrorInfo:
                    return SysConfig.Specialized.Debugger.Name4HandledErrorInfo;

                case EMessageType.ErrorInfo:
                    return SysConfig.Specialized.Debugger.Name4ErrorInfo;

                default:
                    throw UnknowEnumMemberException.Create(messageType);
            }
        }

        private void UpdateText_FPS() {
            if (!_text_fps_Changed) {
                return;
            }


            // The slow format is used only when both conditions hold. For example, 45 fps without
            // the slow flag, or 59.5 fps with it, both use the normal format.
            if(_fps <= 59 && IsRunningSlowly) {
                _fullText_fps = string.Format(SysConfig.Specialized.Debugger.FpsIfRunningSlowly, _fps);
            }
            else {
                _fullText_fps = string.Format(SysConfig.Specialized.Debugger.FpsIfRunningNormally, _fps);
            }

            _text_fps_Changed = false;
        }

        private void UpdateText_Messages() {
            if (!_text_messages_Changed) {
                return;
            }

            StringBuilder sb = new StringBuilder(string.Empty);
            string numberColor = SysConfig.Specialized.Debugger.LineNumberColor;
            string lineTemplate;

            // Trimming permanently discards the oldest messages from the queue.
            while (_lines.Count > MAX_LINES_COUNT) {
                _lines.Dequeue();
            }

            TraceLine[] lines = _lines.ToArray();

            const string truncateMess = "... (truncated)";
            const int maxLineLength = 800;

            // Iterating backwards puts the newest message first.
            for (int i = lines.Length - 1; i >= 0; i--) {

                string line = lines[i].Line;

                // Null, empty and short lines pass through unchanged. Example: a 1000-character
                // line is cut to 800 characters plus the 15-character marker, giving 815.
                if (string.IsNullOrEmpty(line) || line.Length <= maxLineLength) {
                    lineTemplate = SysConfig.Specialized.Debugger.LineTemplate;
                    EMessageType messageType = lines[i].MessageType;
                    string messageName = GetTagName(messageType);
                    string color = GetTagColor(messageType);

                    // The template must use these positions: {0} name, {1} color, {2} index, {3}
                    // number color, {4} text.
                    sb.AppendFormat(lineTemplate, messageName, color, lines[i].Index, numberColor, line);
                }
                else {
                    lineTemplate = SysConfig.Specialized.Debugger.LineTemplate;
                    EMessageType messageType = lines[i].MessageType;
                    string messageName = GetTagName(messageType);
                    string color = GetTagColor(messageType);
                    string truncatedLine = line.Substring(0, maxLineLength) + truncateMess;

                    sb.AppendFormat(lineTemplate, messageName, color, lines[i].Index, numberColor, truncatedLine);
                }
            }

            _fullText_messages = sb.ToString();
            _text_messages_Changed = false;
        }

        private void UpdateText() {
            // Each part method also checks its own flag, so an unchanged part reuses its cached
            // text.
            if (_text_fps_Changed || _text_messages_Changed) {
                UpdateText_FPS();
                UpdateText_Messages();
                _fullText = _fullText_fps + _fullText_messages;
            }
        }
    }
}
