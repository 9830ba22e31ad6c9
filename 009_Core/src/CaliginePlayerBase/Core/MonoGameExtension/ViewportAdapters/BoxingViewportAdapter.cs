/*
 * Fits a fixed-size virtual screen into the back buffer at the largest uniform scale, centres it
 * as the device's viewport, and gives the matrix that stretches virtual coordinates onto that
 * viewport. GetScaleMatrix reads the device's current viewport, so it matches the box only while
 * that viewport is the one Reset set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CaliginePlayerBase.Core.MonoGameExtension.ViewportAdapters
{
    /// <summary>
    /// Letterboxing: the virtual screen keeps its proportions, scaled to fit the back buffer and centred, with bars
    /// on the sides or above and below. Reset sets the graphics device's viewport to the boxed area.
    /// </summary>
    public class BoxingViewportAdapter : ViewportAdapter
    {
        private readonly GraphicsDevice _graphicsDevice;
        private readonly GraphicsDeviceManager _graphicsDeviceManager;

        public BoxingViewportAdapter(GameWindow window, GraphicsDevice graphicsDevice, int virtualWidth, int virtualHeight)
        {
            _graphicsDevice = graphicsDevice;
            VirtualWidth = virtualWidth;
            VirtualHeight = virtualHeight;
            Reset();
        }

        public BoxingViewportAdapter(GameWindow window, GraphicsDeviceManager graphicsDeviceManager, int virtualWidth, int virtualHeight)
            : this(window, graphicsDeviceManager.GraphicsDevice, virtualWidth, virtualHeight)
        {
            // Reset already ran inside the chained constructor while this field was still null, so
            // that first call used the device passed through.
            _graphicsDeviceManager = graphicsDeviceManager;
        }

        public int VirtualWidth { get; }

        public int VirtualHeight { get; }

        private GraphicsDevice Device => _graphicsDeviceManager?.GraphicsDevice ?? _graphicsDevice;

        public override Matrix GetScaleMatrix()
        {
            var viewport = Device.Viewport;
            return Matrix.CreateScale(1f * viewport.Width / VirtualWidth, 1f * viewport.Height / VirtualHeight, 1f);
        }

        public override void Reset()
        {
            var parameters = Device.PresentationParameters;
            int backBufferWidth = parameters.BackBufferWidth, backBufferHeight = parameters.BackBufferHeight;
            // For a 1920x1200 back buffer and a 1280x720 virtual screen the factors are 1.5 and
            // 1.67; the smaller, 1.5, gives a 1920x1080 viewport at (0,60).
            float scale = Math.Min(1f * backBufferWidth / VirtualWidth, 1f * backBufferHeight / VirtualHeight);
            int width = (int)(VirtualWidth * scale + 0.5f), height = (int)(VirtualHeight * scale + 0.5f);
            Device.Viewport = new Viewport((backBufferWidth - width) / 2, (backBufferHeight - height) / 2, width, height);
        }
    }
}
