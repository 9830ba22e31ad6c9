/*
 * A text display that counts elapsed game time upward and fires scheduled actions once the count
 * reaches given thresholds. Each UpdateContent call, unless paused or stopped, adds the frame's
 * elapsed ticks to TotalTicks, rebuilds the text and runs every due event once, removing it
 * afterwards. Measure also rebuilds the text, so layout uses the current value.
 */
namespace ClockContent.CountUpClock
{
    public class Content : GuiControls.Content.TextContent
    {
        private class ClockEvent
        {
            public long MinTicks { get; set; }
            public string LinkedAction { get; set; }
            public GuiCommons.LinkableAction.LinkedAction LinkedActionAlt { get; set; }
        }

        /// <summary>
        /// The arguments are the hours, minutes, seconds and milliseconds of TotalTicks; for
        /// 37,230,450,000 ticks (1 h 2 min 3.045 s) the default gives "01:02:03 45". Days are not
        /// part of the text.
        /// </summary>
        public string TextFormat { get; set; } = "{0:D2}:{1:D2}:{2:D2} {3:D2}";

        private bool _paused = false;
        private bool _stopped = false;

        public long TotalTicks { get; set; }

        readonly System.Collections.Generic.List<ClockEvent> _events = new System.Collections.Generic.List<ClockEvent>();

        public void Stop()
        {
            // No member here clears this flag, so stopping is final while pausing can be undone.
            _stopped = true;
        }

        public void SetPaused(bool paused)
        {
            _paused = paused;
        }


        /// <summary>
        /// An event fires when TotalTicks reaches MinTicks; this overload stores a script name that
        /// is run on the active screen.
        /// </summary>
        public void AddEvent(long minTicks, string linkedAction)
        {
            var nc = new ClockEvent()
            {
                MinTicks = minTicks,
                LinkedAction = linkedAction,
            };

            _events.Add(nc);
        }

        public void AddEvent(long minTicks, GuiCommons.LinkableAction.LinkedAction linkedActionAlt)
        {
            var nc = new ClockEvent()
            {
                MinTicks = minTicks,
                LinkedActionAlt = linkedActionAlt,
            };

            _events.Add(nc);
        }

        public void ClearEvents()
        {
            _events.Clear();
        }

        public void UpdateText()
        {

            var ts = new System.TimeSpan(TotalTicks);

            this.Text = string.Format(this.TextFormat, ts.Hours, ts.Minutes,ts.Seconds, ts.Milliseconds);
        }

        public override GuiCommons.Types.Size Measure(GuiCommons.Types.Size maxSize)
        {
            // Rebuilt here as well, so the measured size matches the current time and format.
            UpdateText();

            return base.Measure(maxSize);
        }

        public override void UpdateContent()
        {
            if(!_paused && !_stopped)
            {
                TotalTicks += GuiCommons.Singleton.Instance.UserInputState.GameTime.ElapsedGameTime.Ticks;
                UpdateText();

                

                var removeList = new System.Collections.Generic.List<ClockEvent>();
                // Due events are collected first and removed after the loop, since removing inside
                // this indexed loop would shift later entries and skip one.
                for (int i = 0; i < _events.Count; i++)
                {
                    if (_events[i].MinTicks <= TotalTicks)
                    {
                        var e = _events[i];

                        // Both the linked action and the script are passed on, so an event added
                        // through either overload is handled by the same loop.
                        GuiCommons.LinkableAction.LinkedAction.Evaluate(e.LinkedActionAlt);

                        if(!string.IsNullOrEmpty(e.LinkedAction))
                        {
                            GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.CallScript(e.LinkedAction);
                        }
                        removeList.Add(e);
                    }    
                }

                int rle = removeList.Count;
                for (int i = 0; i < rle; i++)
                {
                    _events.Remove(removeList[i]);
                }
            }
        }
    }
}
