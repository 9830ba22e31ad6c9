using CaliginePlayerBase.Core.MonoGameExtension.ViewportAdapters;
using Microsoft.Xna.Framework;

namespace CaliginePlayerBase.Core.MonoGameExtension
{
    /// <summary>
    /// The view of the virtual screen: the whole of it, scaled by the viewport adapter.
    /// </summary>
    public class Camera2D
    {
        private readonly ViewportAdapter _viewportAdapter;

        public Camera2D(ViewportAdapter viewportAdapter)
        {
            _viewportAdapter = viewportAdapter;
        }

        public Matrix GetViewMatrix()
        {
            return _viewportAdapter.GetScaleMatrix();
        }
    }
}
