namespace GuiCommons.Types
{
    /// <summary>
    /// The data a game's BrileDex handler extension keeps for the engine.
    /// </summary>
    public interface IExtensionData
    {
    }
}
