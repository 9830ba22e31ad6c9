using System;
using System.Collections.Concurrent;

namespace GuiCommons.Messaging
{
    /// <summary>
    /// Routes the GUI's events: to sinks registered under an id (a GUID string, so that it survives saving),
    /// and to the one handler each of the screen-wide events (tooltip available, linked action, external call) has.
    /// </summary>
    public sealed class Pipeline
    {
        public static Pipeline Instance { get; } = new Pipeline();

        private readonly ConcurrentDictionary<string, Msg> _sinks = new ConcurrentDictionary<string, Msg>();
        private readonly Msg _tooltipAvailable = new Msg();
        private readonly Msg _linkedAction = new Msg();
        private readonly Msg _makeExternalCall = new Msg();

        private Pipeline()
        {
        }

        public void RegisterSink(string id, EventHandler<EventArgs> handler)
        {
            var msg = new Msg { ReceiverId = id };
            msg.SetHandler(handler);
            _sinks[id] = msg;
        }

        public void UnregisterSink(string id)
        {
            if (id != null)
            {
                _sinks.TryRemove(id, out _);
            }
        }

        /// <summary>
        /// Fires the sink registered under the id; nothing happens when none is.
        /// </summary>
        public void FireTo(string id, object sender, EventArgs e, string extra)
        {
            if (id != null && _sinks.TryGetValue(id, out var msg))
            {
                msg.Fire(sender, e);
            }
        }

        public void RegisterTooltipAvailableSink(EventHandler<EventArgs> handler)
        {
            _tooltipAvailable.SetHandler(handler);
        }

        public void FireTooltipAvailable(object sender, EventArgs e)
        {
            _tooltipAvailable.Fire(sender, e);
        }

        public void RegisterLinkedActionSink(EventHandler<EventArgs> handler)
        {
            _linkedAction.SetHandler(handler);
        }

        public void FireLinkedAction(object sender, EventArgs e)
        {
            _linkedAction.Fire(sender, e);
        }

        public void RegisterMakeExternalCallSink(EventHandler<MakeExternalCallEventArgs> handler)
        {
            _makeExternalCall.SetHandler((sender, e) => handler(sender, (MakeExternalCallEventArgs)e));
        }

        public void FirerMakeExternalCall(object sender, MakeExternalCallEventArgs e)
        {
            _makeExternalCall.Fire(sender, e);
        }
    }
}
