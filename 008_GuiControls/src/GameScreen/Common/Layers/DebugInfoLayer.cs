using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;

namespace GameScreen.Common.Layers
{
    public class DebugInfoLayer : BaseLayer
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public DebugInfoLayer()
        {
        }

        /// <summary>
        /// Default class constructor.
        /// </summary>
        /// <param name="parentScreen">A reference to the owner game screen.</param>
        public DebugInfoLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            // Adds nothing to BaseLayer beyond this name; the parameterless constructor sets no
            // name.
            _name = "Debug";
        }
    }
}
