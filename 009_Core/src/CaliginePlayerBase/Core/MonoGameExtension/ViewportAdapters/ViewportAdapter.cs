using Microsoft.Xna.Framework;

namespace CaliginePlayerBase.Core.MonoGameExtension.ViewportAdapters
{
    /// <summary>
    /// Maps the game's virtual screen onto the window's back buffer.
    /// </summary>
    public abstract class ViewportAdapter
    {
        public abstract Matrix GetScaleMatrix();

        public abstract void Reset();
    }
}
