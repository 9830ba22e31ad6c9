using System;

namespace GameData
{
    /// <summary>
    /// The game's dice.
    /// </summary>
    public class RandomNumberGenerator
    {
        private readonly Random _random = new Random();

        /// <summary>
        /// Picks one of count participants: 0 to count - 1.
        /// </summary>
        public int PickOne(int count)
        {
            return _random.Next(count);
        }

        /// <summary>
        /// True with the given chance of success (0: never, 1: always).
        /// </summary>
        public bool WinLoose(float chancesOfSuccess)
        {
            return _random.NextDouble() < chancesOfSuccess;
        }
    }
}
