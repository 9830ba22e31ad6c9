using GuiCommons.Serialization;

namespace GuiCommons.Types
{
    /// <summary>
    /// Anything a screen runs each frame: layers and controls.
    /// </summary>
    public interface IGuiItem : IBlockSerializable
    {
        string Name { get; set; }
        bool Visible { get; set; }
        void Init();
        void LoadContent();
        void Draw();
        void DrawToTexture();
        void UpdateBeforeInput();
        void ProcessInput();
        void UpdateAfterInput();
        void RegisterSinks();
        void UnregisterSinks();
    }
}
