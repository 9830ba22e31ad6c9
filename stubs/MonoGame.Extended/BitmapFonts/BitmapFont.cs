// Stands in for MonoGame.Extended.BitmapFonts.BitmapFont (MonoGame.Extended, not served by any registry here):
// an AngelCode BMFont, handing on to FontStashSharp.MonoGame's BMFont support (StaticSpriteFont).
using FontStashSharp;
using Microsoft.Xna.Framework;

namespace MonoGame.Extended.BitmapFonts
{
    public class BitmapFont
    {
        public BitmapFont(StaticSpriteFont font)
        {
            Font = font;
        }

        public StaticSpriteFont Font { get; }

        public int LineHeight => Font.LineHeight;

        public Vector2 MeasureString(string text)
        {
            return Font.MeasureString(text);
        }
    }
}
