/*
 * Issues the SpriteBatch draw calls behind the drawing helpers. Sprites are drawn with the tint
 * scaled by one minus transparency, and nothing is drawn when the texture is null. Lines stretch
 * and rotate a texture from their start point under a scissor rectangle. That rectangle maps the
 * container viewport from the 1920x1080 layout onto the current scissor area, and the previous
 * rectangle is restored after the draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GuiCommons;

namespace Engine3DMono.Helpers.Drawing
{
    internal static class TruePainter
    {

        public static void DrawSprite(Microsoft.Xna.Framework.Graphics.Texture2D texture,
            Microsoft.Xna.Framework.Rectangle destinationRectangle,
            Microsoft.Xna.Framework.Rectangle sourceRectangle,
            Microsoft.Xna.Framework.Color tintColor,
            float transparency,
            float rotationRadians,
            int rotationCenterX,
            int rotationCenterY,
            SpriteEffects spriteEffects,
            float layerDepth)
        {
            var spriteBatch = Engine3DMono.Singleton.Instance.SpriteBatch;
            var rotationCenter = new Vector2(rotationCenterX, rotationCenterY);

            // A null texture draws nothing and raises no error.
            if (texture == null)
            {
                return;
            }
            // Multiplying an XNA Color by a float scales every channel, alpha included, so
            // transparency 0.25 draws at 75 percent. rotationCenter is the origin in source
            // texture pixels.
            spriteBatch.Draw(texture, destinationRectangle, sourceRectangle,
                tintColor * (1f - transparency),
                rotationRadians, 
                rotationCenter, 
                spriteEffects, layerDepth);
        }

        /// <summary>
        /// Same draw with no rotation, no effects and layer depth 0.
        /// </summary>
        public static void DrawSprite(Microsoft.Xna.Framework.Graphics.Texture2D texture,
           Microsoft.Xna.Framework.Rectangle destinationRectangle,
           Microsoft.Xna.Framework.Rectangle sourceRectangle,
           Microsoft.Xna.Framework.Color tintColor,
           float transparency)
        {
            DrawSprite(texture, destinationRectangle, sourceRectangle,
                tintColor, transparency, 0f, 0, 0, SpriteEffects.None, 0f);
        }

        public static void DrawLine(Microsoft.Xna.Framework.Graphics.Texture2D texture,
            int X1,
            int Y1,
            int X2,
            int Y2,
            Color color, float thickness, float transparency,
            GuiCommons.Types.Rectangle destinationRectangle,
            GuiCommons.Types.ContainerViewport containerViewport
            )
        {

            var pos1 = new Vector2(X1, Y1);
            var pos2 = new Vector2(X2, Y2);

            // For (0,0) to (3,4), the length is 5 and the angle is atan2(4,3), about 0.93 radians.
            var length = Vector2.Distance(pos1, pos2);
            var angle = (float)System.Math.Atan2(pos2.Y - pos1.Y, pos2.X - pos1.X);

            DrawLine(texture, X1, Y1, length, angle, color, thickness, transparency, destinationRectangle, containerViewport);
        }


        public static void DrawLine(Microsoft.Xna.Framework.Graphics.Texture2D   texture,
            int X,
            int Y, 
            float length, 
            float angle,
            Color color, float thickness, float transparency,
            GuiCommons.Types.Rectangle destinationRectangle,
            GuiCommons.Types.ContainerViewport containerViewport) {

            var spriteBatch = Engine3DMono.Singleton.Instance.SpriteBatch;

            // The scissor applies to this draw only if the batch sends each Draw to the device at
            // once, as Immediate sort mode does, because it is restored right after the call.
            var currentRectangle = SetNewScissorRectangle(containerViewport);

            spriteBatch.Draw(
                texture,
                new Vector2(X, Y),
                null,
                color * (1.0F - transparency),
                angle,
                new Vector2(0, 0.5f),
                new Vector2(length, thickness),
                 SpriteEffects.None, 0);

            RestoreScissorRectangle(currentRectangle);
        }

        /// <summary>
        /// Treats the current scissor size as the screen and fits the 1920x1080 layout into it
        /// using the smaller of the two ratios, centring the leftover space as bars. Example: a
        /// 1280x1024 scissor gives ratios 0.667 and 0.948, so the ratio is 0.667 with a 152-pixel
        /// top bar, and viewport (100,100,400,200) becomes (66,218,266,133). This holds only when
        /// the current scissor spans the whole drawing area.
        /// </summary>
        private static Rectangle SetNewScissorRectangle(GuiCommons.Types.ContainerViewport containerViewport)
        {
            var spriteBatch = Engine3DMono.Singleton.Instance.SpriteBatch;
            var currentRect = spriteBatch.GraphicsDevice.ScissorRectangle;
            var wr = (double)(1f * spriteBatch.GraphicsDevice.ScissorRectangle.Width / 1920f);
            var hr = (double)(1f * spriteBatch.GraphicsDevice.ScissorRectangle.Height / 1080f);
            double outerLeft, outerTop;
            double resultRatio;
            if (wr > hr)
            {
                resultRatio = hr;
                outerLeft = spriteBatch.GraphicsDevice.ScissorRectangle.Width - resultRatio * 1920d;
                outerLeft /= 2;
                outerTop = 0;
            }
            else
            {
                resultRatio = wr;
                outerLeft = 0;
                outerTop = spriteBatch.GraphicsDevice.ScissorRectangle.Height - resultRatio * 1080d;
                outerTop /= 2;
            }
            var newRect = new Rectangle(
                    (int)(resultRatio * containerViewport.Viewport.Left + outerLeft),
                    (int)(resultRatio * containerViewport.Viewport.Top + outerTop),
                    (int)(resultRatio * containerViewport.Viewport.Width),
                    (int)(resultRatio * containerViewport.Viewport.Height));
            spriteBatch.GraphicsDevice.ScissorRectangle = newRect;
            // Returns the previously active rectangle so RestoreScissorRectangle can put it back.
            return currentRect;
        }

       

        private static void RestoreScissorRectangle(Microsoft.Xna.Framework.Rectangle currentRect)
        {
            var spriteBatch = Engine3DMono.Singleton.Instance.SpriteBatch;
            spriteBatch.GraphicsDevice.ScissorRectangle = currentRect;
        }


    }
}
