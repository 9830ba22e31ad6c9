using GuiCommons.LinkableAction;

namespace GameData.SoundsBench
{
    /// <summary>
    /// One sound of a bench: what to play on which channel, its delays (in milliseconds of game time)
    /// and where it is in its life: waiting, started, ended, to be disposed.
    /// </summary>
    public class SoundData
    {
        public string Channel { get; set; }
        public string CM { get; set; }
        public string ResoureId { get; set; }

        public float VolumeSetDirectly { get; set; }
        public bool LoopForever { get; set; }

        public int DelayBeforeStart { get; set; }
        public double DelayBeforeStartLeft { get; set; }

        public string LinkedActionOnStop { get; set; }
        public LinkedAction LinkedActionOnStopAlt { get; set; }
        public int DelayAfterStop { get; set; }
        public double DelayAfterStopLeft { get; set; }

        public bool IsStarted { get; set; }
        public bool IsEnded { get; set; }
        public bool IsDisposable { get; set; }
        public bool IsPausedDirectly { get; set; }
        public bool IsStoppedDirectly { get; set; }

        /// <summary>
        /// Counts the delays down by this frame's game time: the delay before the start while the sound waits
        /// to start (and is not paused), the delay after the stop once it has ended.
        /// </summary>
        public void Update()
        {
            double elapsed = GuiCommons.Singleton.Instance.UserInputState.GameTime.ElapsedGameTime.TotalMilliseconds;

            if (!IsStarted && !IsPausedDirectly && DelayBeforeStartLeft > 0)
            {
                DelayBeforeStartLeft -= elapsed;
            }

            if (IsEnded && DelayAfterStopLeft > 0)
            {
                DelayAfterStopLeft -= elapsed;
            }
        }
    }
}
