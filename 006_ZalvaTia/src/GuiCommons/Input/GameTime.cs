/*
 * Holds the frame timing that UserInputState carries with each frame's input.
 */
using System;

namespace GuiCommons.Input
{
    public class GameTime
    {
        public TimeSpan ElapsedGameTime { get; set; }
        public TimeSpan TotalGameTime { get; set; }
        public bool IsRunningSlowly { get; set; }
    }
}
