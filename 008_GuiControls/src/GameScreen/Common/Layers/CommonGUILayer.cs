using GuiCommons.Serialization;
using GuiCommons.Types;
using GameControls.Common.Factory;

namespace GameScreen.Common.Layers
{
    public class CommonGUILayer : BaseLayer
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public CommonGUILayer()
        {}

        /// <summary>
        /// Only this constructor sets the layer name; the parameterless one leaves it unset.
        /// </summary>
        public CommonGUILayer(IGameScreen parentScreen) : base(parentScreen)
        {
            _name = "CommonGUI";
        }
    }
}
