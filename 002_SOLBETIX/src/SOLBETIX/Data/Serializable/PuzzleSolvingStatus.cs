namespace SOLBETIX.Data.Serializable
{
    /// <summary>
    /// The values of SaveGameData.PuzzleItemSummary.StatusCode.
    /// </summary>
    public enum PuzzleSolvingStatus
    {
        Unsolved = 0,
        InProgress = 1,
        Solved = 2,
    }
}
