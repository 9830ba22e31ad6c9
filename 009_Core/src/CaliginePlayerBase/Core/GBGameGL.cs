/*
 * Subclass of GBGameBase6 whose override stores a BoxingViewportAdapter for the window and
 * graphics device, sized 1920 by 1080.
 */
using CaliginePlayerBase.Core.MonoGameExtension.ViewportAdapters;

namespace CaliginePlayerBase.Core
{
    public class GBGameGL : GBGameBase6
    {
		protected override void CreateBoxingViewportAdapter()
		{
            _viewportAdapter = new BoxingViewportAdapter(Window, _graphicsDeviceManager.GraphicsDevice, 1920, 1080);
		}

	}
}
