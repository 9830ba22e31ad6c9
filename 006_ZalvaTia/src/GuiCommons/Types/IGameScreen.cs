/*
 * A game screen made of layers named by code, with initialisation, content loading, two draw
 * passes, and a frame update split before and after input.
 */
using GuiCommons.Types.LayerTypes;

namespace GuiCommons.Types
{
    public interface IGameScreen
    {
        void Initialize();
        void LoadContent();
        void DrawToTexture();
        void DrawInMainBatch();
        void UpdateBeforeInput();
        void ProcessInput();
        void UpdateAfterInput();
        IScreenLayer GetLayerByCode(string layerCode);
        string[] GetAllLayerCodes();
        void CallScript(string linkedAction);
        ICursorAndTooltipLayer GetCursorAndTooltipLayer();
        /// <summary>
        /// capabilities is a flags value, so one layer may combine several kinds.
        /// </summary>
        void AddLayer(ELayerCapability capabilities, string layerCode, int inputOrder);
        void RemoveAllLayers();
    }
}
