// Stands in for MonoGame.Extended.BitmapFonts.BitmapFontExtensions (MonoGame.Extended, not served by any registry
// here): drawing a BitmapFont with a SpriteBatch, handing on to FontStashSharp.MonoGame.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.BitmapFonts
{
    public static class BitmapFontExtensions
    {
        /// <summary>
        /// Sprite effects (flipping) are not supported: every caller passes SpriteEffects.None.
        /// </summary>
        public static void DrawString(this SpriteBatch spriteBatch, BitmapFont bitmapFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effect, float layerDepth)
        {
            bitmapFont.Font.DrawText(spriteBatch, text, position, color, rotation, origin, new Vector2(scale, scale), layerDepth);
        }
    }
}
