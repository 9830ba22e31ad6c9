namespace GuiCommons.Types
{
    /// <summary>
    /// What the game class runs each frame: the screen flow.
    /// </summary>
    public interface IScreenHandle
    {
        IGameScreen ActiveScreen { get; }
        void Initialize();
        void LoadContent();
        void DrawToTexture();
        void DrawInMainBatch();
        void UpdateBeforeInput();
        void ProcessInput();
        void UpdateAfterInput();
    }
}
