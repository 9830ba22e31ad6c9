using CaliginePlayerBase.Core.MonoGameExtension;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CaliginePlayerBase.Core.GBGames
{
    /// <summary>
    /// The hook for full-screen shader effects. The game ships no effect, so there is nothing to load or draw.
    /// </summary>
    public class EffectProxy
    {
        public ContentManager Content { get; set; }
        public Camera2D Camera { get; set; }
        public GraphicsDevice GraphicsDevice { get; set; }
        public SpriteBatch SpriteBatch { get; set; }

        public void Load()
        {
        }

        public void Draw(GameTime gameTime)
        {
        }
    }
}
