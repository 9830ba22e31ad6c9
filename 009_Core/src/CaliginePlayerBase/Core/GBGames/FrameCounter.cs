/*
 * Keeps a rolling window of the last 100 instantaneous frame rates and publishes their mean after
 * each accepted Update call.
 */
using System.Collections.Generic;
using System.Linq;

namespace CaliginePlayerBase.Core.GBGames
{
    /// <summary>
    /// Frames per second, averaged over the last frames.
    /// </summary>
    public class FrameCounter
    {
        private const int MAXIMUM_SAMPLES = 100;
        private readonly Queue<float> _samples = new Queue<float>();

        public float AverageFramesPerSecond { get; private set; }

        public void Update(float deltaTime)
        {
            // A zero or negative frame time would divide by zero or give a negative rate, so it is
            // ignored.
            if (deltaTime <= 0)
            {
                return;
            }
            _samples.Enqueue(1.0f / deltaTime);
            if (_samples.Count > MAXIMUM_SAMPLES)
            {
                _samples.Dequeue();
            }
            AverageFramesPerSecond = _samples.Average();
        }
    }
}
