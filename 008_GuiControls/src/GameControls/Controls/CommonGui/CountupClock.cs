/*
 * A clock control that accumulates elapsed game PlayTime into a passed span while counting a
 * remaining span down by the same amount. It displays the passed time but decides expiry from the
 * remaining time. StartTimer sets the PlayTime base and PauseTimer clears it. While running,
 * UpdateBeforeInput advances both spans and then either checks expiry directly (Invisible) or
 * rebuilds the text through FormatTime (Blind, Regular), which also latches expiry. It reuses
 * CountdownClock's style enum, and its saved layout matches CountdownClock's child for child.
 */
namespace GameControls.Controls.CommonGui
{
    using System;

    using GuiCommons.Exceptions;
    using GuiCommons.LinkableAction;
    using GuiCommons.Messaging;
    using GuiCommons.Serialization;
    using GuiCommons.Serialization.Extensions;
    using GuiCommons.Types;

    using GuiControls.Content;
    using GuiControls.Controls;

    public class CountupClock : HighlightableDiscrete
    {
        public override SaveBlock Serialize()
        {
            // Five children follow the base block's children in a fixed order that Deserialize
            // reads back by offset, so both methods must change together.
            var saveBlock = base.Serialize();
            saveBlock.Childs.Add(IsExpired.ToBlock());
            saveBlock.Childs.Add(TimeSpanLeft.ToBlock());
            saveBlock.Childs.Add(((int)ClockStyle).ToBlock());
            saveBlock.Childs.Add(_timeLastStarted.ToBlock());
            saveBlock.Childs.Add(TimeSpanPassed.ToBlock());
            return saveBlock;
        }
        public override int Deserialize(SaveBlock block)
        {
            var i = base.Deserialize(block);

            IsExpired = block.Childs[i + 0].ToBool();
            TimeSpanLeft = block.Childs[i + 1].ToInt();
            ClockStyle = (CountdownClock.EClockStyle) block.Childs[i + 2].ToInt();
            _timeLastStarted = block.Childs[i + 3].ToInt();
            TimeSpanPassed = block.Childs[i + 4].ToInt();

            // Returns the first unread child index so that a subclass can read its own data after
            // these five.
            return i + 4 + 1;
        }

        /// <summary>
        /// A value of -1 means paused; otherwise it holds the PlayTime of the last start or update.
        /// It is saved, so a clock running at save time keeps running after loading.
        /// </summary>
        private int _timeLastStarted = -1;
        public void StartTimer()
        {
            _timeLastStarted = GameData.Singleton.Instance.GameData.PlayTime;
        }
        public void PauseTimer()
        {
            _timeLastStarted = -1;
        }
        public bool IsPaused()
        {
            return _timeLastStarted == -1;
        }
        /// <summary>
        /// Always false; the setter ignores its value.
        /// </summary>
        public override bool HasAction { get { return false; } set { } }
        public bool IsExpired { get; set; }
        public CountdownClock.EClockStyle ClockStyle { get; set; } = CountdownClock.EClockStyle.Regular;
        public int TimeSpanPassed { get; set; }
        /// <summary>
        /// This must be set before starting; expiry is reached only when it falls below zero,
        /// however large TimeSpanPassed grows.
        /// </summary>
        public int TimeSpanLeft { get; set; }

        public CountupClock()
        {

        }

        public override void UpdateBeforeInput()
        {
            if (_timeLastStarted < 0)
            {
                base.UpdateBeforeInput();
                return;
            }
            var newTime = GameData.Singleton.Instance.GameData.PlayTime;
            var offset = newTime - _timeLastStarted;
            // Resetting the base to now means each update counts only the interval since the
            // previous one. For example, PlayTime 2000 then 2033 moves 33 from TimeSpanLeft to
            // TimeSpanPassed.
            _timeLastStarted = GameData.Singleton.Instance.GameData.PlayTime;
            TimeSpanLeft -= offset;
            TimeSpanPassed += offset;
            switch (ClockStyle)
            {
                case CountdownClock.EClockStyle.Invisible:
                    // Nothing is displayed in this style, so expiry is tested here instead of
                    // inside FormatTime.
                    CheckExpired(TimeSpanLeft);
                    break;
                case CountdownClock.EClockStyle.Blind:
                    ((TextContent)Content).Text = FormatTime(TimeSpanPassed, TimeSpanLeft, ClockStyle);
                    break;
                case CountdownClock.EClockStyle.Regular:
                    ((TextContent)Content).Text = FormatTime(TimeSpanPassed, TimeSpanLeft, ClockStyle);
                    break;
                // Thrown for any value that matches no member, for example an unknown int loaded
                // by Deserialize.
                default: throw UnknowEnumMemberException.Create(ClockStyle);
            }
            base.UpdateBeforeInput();
        }

        public override void Draw()
        {
            // Invisible clocks draw nothing but still count and can expire.
            if (ClockStyle == CountdownClock.EClockStyle.Invisible)
            {
                return;
            }
            base.Draw();
        }

        private void CheckExpired(int millisecondsPassed)
        {

            // IsExpired latches, so the linked action and LinkedActionAlt fire at most once.
            if ((millisecondsPassed < 0) && !IsExpired)
            {
                IsExpired = true;
                Pipeline.Instance.FireLinkedAction(this, EventArgs.Empty);
                GuiCommons.LinkableAction.LinkedAction.Evaluate(LinkedActionAlt);
            }
        }


        /// <summary>
        /// The time shown comes from millisecondsPassed, but the expiry test uses millisecondsLeft.
        /// After the remaining time goes negative, the first call latches IsExpired, calls
        /// FireClick and returns an empty string; later calls return "00:00".
        /// </summary>
        public string FormatTime(int millisecondsPassed, int millisecondsLeft, CountdownClock.EClockStyle clockStyle)
        {
            if (millisecondsLeft < 0)
            {
                if (!IsExpired)
                {
                    IsExpired = true;
                    FireClick();
                    return string.Empty;
                }
                return "00:00";
            }
            var s = string.Empty;


            var cache1 = millisecondsPassed;

            switch (clockStyle)
            {
                case CountdownClock.EClockStyle.Invisible: s = string.Empty; break;
                case CountdownClock.EClockStyle.Blind:
                    // The digits are masked, while the separator still blinks on the elapsed time:
                    // a colon in the last 499 ms of each second, and a space otherwise.
                    s = (millisecondsPassed%1000 > 500) ? "??:??" : "?? ??";
                    break;
                case CountdownClock.EClockStyle.Regular:

                    // The elapsed time is split into units. For example, 3,725,400 ms gives ms
                    // 400, sec 5, min 2 and hrs 1, so it shows "~ 1 hours".
                    var ms = cache1%1000;
                    var cache2 = cache1 - ms;
                    var sec = (cache2%60000)/1000;
                    var cache3 = cache2 - sec*1000;
                    var min = (cache3%3600000)/60000;
                    var cache4 = cache3 - min*60000;
                    var hrs = (cache4%86400000)/3600000;
                    var days = (cache4 - hrs*3600000)/86400000;

                    if (days > 0)
                    {
                        // Once at least a day has passed, the value is rounded to the nearer day:
                        // 1 day 13 hours shows "~ 2 days".
                        s = hrs > 12
                            ? string.Format("~ {0} days", days + 1)
                            : string.Format("~ {0} days", days);
                    }
                    else if (hrs > 0)
                    {
                        // Hours round up past 30 minutes. For example, 1 hour 31 minutes shows "~
                        // 2 hours".
                        s = min > 30
                            ? string.Format("~ {0} hours", hrs + 1)
                            : string.Format("~ {0} hours", hrs);
                    }
                    else
                    {
                        // Under an hour, a colon appears when more than 500 ms of the second have
                        // gone, with the seconds rounded up; otherwise a space appears with the
                        // seconds truncated.
                        s = ms > 500
                            ? string.Format("{0:D2}:{1:D2}", min, sec + 1)
                            : string.Format("{0:D2} {1:D2}", min, sec);
                    }
                    break;
                default: throw UnknowEnumMemberException.Create(clockStyle);
            }

            return s;
        }
    }
}
