using Engine3DMono.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Engine3DMono
{
    /// <summary>
    /// The engine's shared state on the MonoGame side: the sprite batch everything draws with and the content managers.
    /// </summary>
    public class Singleton
    {
        /// <summary>
        /// Built once, when the type is first used; the private constructor keeps this the only
        /// instance.
        /// </summary>
        public static Singleton Instance { get; } = new Singleton();

        private Singleton()
        {
        }

        /// <summary>
        /// Null until the engine's proxy Singleton sets it.
        /// </summary>
        public SpriteBatch SpriteBatch { get; set; }

        public MyContentManager ContentManager { get; } = new MyContentManager();
    }
}
