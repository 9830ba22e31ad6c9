namespace SOLBETIX.Data.Serializable
{
    /// <summary>
    /// The values of SaveGameData.PuzzleItemSummary.StatusCode.
    /// </summary>
    public static class PuzzleSolvingStatus
    {
        public const int Unsolved = 0;
        public const int InProgress = 1;
        public const int Solved = 2;
    }
}
