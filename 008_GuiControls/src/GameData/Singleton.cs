namespace GameData
{
    /// <summary>
    /// Holds the game data the whole engine shares.
    /// </summary>
    public sealed class Singleton
    {
        public static Singleton Instance { get; } = new Singleton();

        private Singleton()
        {
        }

        public AllGameData GameData { get; } = new AllGameData();
    }
}
