/*
 * Places a named built-in GUI texture inside a target rectangle at its own scaled size instead of
 * stretching it to fit. The texture is aligned horizontally and vertically within the space left
 * after the margins.
 */
using Engine3DMono.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Graphics;

namespace Engine3DMono.Helpers
{
    public static class DrawingHelper
    {
        public static void DrawBuiltInGuiTexture(string builtInGuiTexture, float transparency,
            Rectangle targetRectangle, EHorizontalAlignment horizontalAlign, EVerticalAlignment verticalAlign, Sides margins, double scale,
            ContainerViewport containerViewport, Color tintColor)
        {
            var assetName = GuiTextureRectangles.GetBuiltInGuiTextureAssetName(builtInGuiTexture);
            Texture2D texture = Singleton.Instance.ContentManager.GetGuiTexture(assetName);

            Rectangle sourceRectangle = GuiTextureRectangles.GetBuiltInGuiTextureRectangle(builtInGuiTexture);
            // Only the size is scaled, and it is truncated to whole pixels, so a 15x15 region at
            // scale 0.5 becomes 7x7. The unscaled region is still what gets sampled, so it is
            // drawn shrunk or enlarged into this size.
            Rectangle scaledSourceRectangle = new Rectangle(sourceRectangle.X, sourceRectangle.Y,(int)(sourceRectangle.Width * scale),(int)(sourceRectangle.Height * scale));
            Microsoft.Xna.Framework.Vector2 leftTop = new Microsoft.Xna.Framework.Vector2();

            // An alignment value not handled in these switches leaves that coordinate at 0.
            switch(horizontalAlign)
            {
                case EHorizontalAlignment.Left:
                    leftTop.X = targetRectangle.X + margins.Left;
                    break;
                case EHorizontalAlignment.Right:
                    leftTop.X = targetRectangle.X + targetRectangle.Width - scaledSourceRectangle.Width - margins.Right;
                    break;
                case EHorizontalAlignment.Center:
                    // Centering splits the width left after both margins. With target X=0 and
                    // width 100, margins of 10 and 20 and a scaled width of 20, Center gives 10 +
                    // (100-20-10-20)/2 = 35, while Right gives 100-20-20 = 60. The division is
                    // integer, so an odd leftover loses half a pixel.
                    leftTop.X = targetRectangle.X + margins.Left + (targetRectangle.Width - scaledSourceRectangle.Width - margins.Left - margins.Right) / 2;
                    break;
            }
            switch (verticalAlign)
            {
                case EVerticalAlignment.Top:
                    leftTop.Y = targetRectangle.Y + margins.Top;
                    break;
                case EVerticalAlignment.Bottom:
                    leftTop.Y = targetRectangle.Y + targetRectangle.Height - scaledSourceRectangle.Height - margins.Bottom;
                    break;
                case EVerticalAlignment.Middle:
                    leftTop.Y = targetRectangle.Y + margins.Top + (targetRectangle.Height - scaledSourceRectangle.Height - margins.Top - margins.Bottom) / 2;
                    break;
            }
            Rectangle scaledTargetRectangle = new Rectangle((int)leftTop.X, (int)leftTop.Y,scaledSourceRectangle.Width,scaledSourceRectangle.Height);

            Drawing.General.DrawSprite(texture,transparency, scaledTargetRectangle, sourceRectangle, containerViewport, tintColor);

        }

    }
}
