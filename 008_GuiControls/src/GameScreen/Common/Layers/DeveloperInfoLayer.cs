using GuiCommons.Types;

namespace GameScreen.Common.Layers
{
    public class DeveloperInfoLayer : BaseLayer
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public DeveloperInfoLayer() : base()
        {

        }

        /// <summary>
        /// Default class constructor.
        /// </summary>
        /// <param name="parentScreen">A reference to the owner game screen.</param>
        public DeveloperInfoLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            // Adds nothing to BaseLayer beyond this name; the parameterless constructor sets none.
            _name = "Developer";
        }
    }
}
