/*
 * Checks that the count-up clock adds the frame's elapsed game time on each update, stops adding
 * while paused, fires an event once, and formats its text.
 */
using System;
using System.Collections.Generic;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.LinkableAction;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The game timer (011): a text content counting the game time the input state hands each frame.
    /// </summary>
    [Collection("Engine")]
    public class CountUpClockTests
    {
        [Fact]
        public void ClockCountsGameTimeUnlessPausedFiresItsEventOnceAndShowsTheTimeInItsFormat()
        {
            var fired = new List<string>();
            // The format's placeholders take hours, minutes, seconds, and milliseconds, in that
            // order.
            var clock = new ClockContent.CountUpClock.Content { TextFormat = "{0}h {1:D2}:{2:D2}.{3:000}" };
            clock.AddEvent(TimeSpan.FromSeconds(1).Ticks, LinkedAction.FromAction((caller, id, parameters) => fired.Add(id), "one second"));
            // Every update adds these 400 ms, read from the shared input state.
            Singleton.Instance.UserInputState.GameTime = new GameTime { ElapsedGameTime = TimeSpan.FromMilliseconds(400) };

            clock.UpdateContent();
            clock.UpdateContent();
            // Two updates at 400 ms each make 800 ms.
            Assert.Equal("0h 00:00.800", clock.Text);

            clock.SetPaused(true);
            clock.UpdateContent();
            // A paused update adds nothing, so the one-second event has not been reached.
            Assert.Equal(TimeSpan.FromMilliseconds(800).Ticks, clock.TotalTicks);
            Assert.Empty(fired);

            clock.SetPaused(false);
            clock.UpdateContent();
            clock.UpdateContent();
            clock.UpdateContent();
            // Three more updates make 800 + 1200 = 2000 ms.
            Assert.Equal("0h 00:02.000", clock.Text);
            // The event fires once, when the total first passes one second, and does not fire
            // again on the updates after that.
            Assert.Equal(new[] { "one second" }, fired);
        }
    }
}
