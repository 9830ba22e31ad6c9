/*
 * Manages off-screen render targets on the shared graphics device and draws lines into them with
 * the singleton sprite batch. A target is created, made active with SetActiveRenderTarget, drawn
 * to between BeginDrawOnRenderTarget and EndDrawOnRenderTarget, and released with
 * DisposeRenderTarget. Targets are passed around as object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine3DMono;
using GuiCommons;

namespace Engine3DMono.Helpers.Drawing
{
    public static class RenderTarget
    {
        /// <summary>
        /// The target has no mipmaps and takes the back buffer's surface and depth-stencil formats.
        /// </summary>
        public static object CreateRenderTarget(int width, int height)
        {
            return new RenderTarget2D(Engine3DMono.StreamReaders.Readers.GDevice, width, height, false,
                Engine3DMono.StreamReaders.Readers.GDevice.PresentationParameters.BackBufferFormat,
                Engine3DMono.StreamReaders.Readers.GDevice.PresentationParameters.DepthStencilFormat);
        }

        public static object SetActiveRenderTarget(object renderTarget)
        {

            // A non-null target is bound, given a depth-enabled state and cleared to transparent,
            // so its earlier contents are lost. Null binds the back buffer again. The method
            // always returns null.
            if (renderTarget != null)
            {
                Engine3DMono.StreamReaders.Readers.GDevice.SetRenderTarget((RenderTarget2D)renderTarget);
                Engine3DMono.StreamReaders.Readers.GDevice.DepthStencilState = new DepthStencilState() { DepthBufferEnable = true };
                Engine3DMono.StreamReaders.Readers.GDevice.Clear(Color.Transparent);
            }
            else
            {

                Engine3DMono.StreamReaders.Readers.GDevice.SetRenderTarget(null);
            }

            return null;
        }

        public static void DisposeRenderTarget(object renderTarget)
        {
            ((RenderTarget2D)renderTarget).Dispose();
        }

        public static void BeginDrawOnRenderTarget()
        {
            // Colour blends by source alpha, while alpha adds the source to the destination scaled
            // by one minus source alpha. Translucent layers drawn on a transparent target
            // therefore build up coverage. Immediate mode with scissor testing lets per-draw
            // scissor changes take effect.
            var stencilRasterizer = new RasterizerState { ScissorTestEnable = true };
            var spriteBatch = Singleton.Instance.SpriteBatch;
            var blendState1 = new BlendState()
            {
                ColorSourceBlend = Blend.SourceAlpha,
                ColorDestinationBlend = Blend.InverseSourceAlpha,
                AlphaSourceBlend = Blend.One,
                AlphaDestinationBlend = Blend.InverseSourceAlpha
            };

            spriteBatch.Begin(SpriteSortMode.Immediate, blendState1, null, null, stencilRasterizer);
        }

        public static void EndDrawOnRenderTarget()
        {
            Singleton.Instance.SpriteBatch.End();
        }


        /// <summary>
        /// Stretches the pixel texture along the segment, with length as the x scale and thickness
        /// as the y scale; origin (0,0.5) centres the thickness on the line. Nothing is clipped,
        /// and the call must fall between Begin and End.
        /// </summary>
        public static void DrawLine(int X1,
            int Y1,
            int X2,
            int Y2,
            GuiCommons.Types.Color tintColor,
            float thickness,
            float transparency)
        {
            var texture = Singleton.Instance.ContentManager.GetPixelTexture();
            var tc = new Color(tintColor.R, tintColor.G, tintColor.B, tintColor.A);

            Vector2 edge = new Vector2(X2, Y2) - new Vector2(X1, Y1);
            float length = edge.Length();
            float angle = (float)System.Math.Atan2(edge.Y, edge.X);
            Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch = Singleton.Instance.SpriteBatch;

            spriteBatch.Draw(texture, new Vector2(X1, Y1), null, tc * (1.0F - transparency), angle, new Vector2(0, 0.5f), new Vector2(length, thickness), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0);
        }

    }
}
