namespace CaliginePlayerBase.Core.GBGames
{
    /// <summary>
    /// Validates a developer license page text. Such texts come signed with a Caligine license; this program holds
    /// no license and no way to check a signature, so no text validates and the engine's own license page is shown.
    /// </summary>
    public static class TextValidator
    {
        public static bool ValidateText(string text, out string message)
        {
            message = null;
            return false;
        }
    }
}
