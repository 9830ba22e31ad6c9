using GuiCommons.Types;

namespace GameScreen.Common.Layers
{
    /// <summary>
    /// A sprites layer for effects.
    /// </summary>
    public class SpritesFXLayer : SpritesLayer
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public SpritesFXLayer()
        {
        }

        public SpritesFXLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            // Only the name differs from SpritesLayer. Sprites whose Layer is "SpritesFX" are
            // drawn and updated here.
            _name = "SpritesFX";
        }
    }
}
