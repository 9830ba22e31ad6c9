using GuiCommons.Types;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CaliginePlayerBase.Core.GBGames
{
    /// <summary>
    /// The hook for 3D content drawn with the GUI. The game ships no 3D content, so there is nothing to load, update or draw.
    /// </summary>
    public static class ExtensionFor3D
    {
        public static void LoadComponent(ContentManager content)
        {
        }

        public static void Update(GameTime gameTime)
        {
        }

        public static void DrawTexture(GameTime gameTime, GraphicsDevice graphicsDevice, GraphicsDeviceManager graphicsDeviceManager,
            GameWindow window, SpriteBatch spriteBatch, IScreenHandle activeScreen, RasterizerState rasterizerState)
        {
        }

        public static void DrawModel()
        {
        }
    }
}
