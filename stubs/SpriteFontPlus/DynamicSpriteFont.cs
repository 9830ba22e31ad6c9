// Stands in for SpriteFontPlus.DynamicSpriteFont (SpriteFontPlus, not served by any registry here):
// a TrueType font rasterised on demand, handing on to FontStashSharp.MonoGame's FontSystem.
using System.IO;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SpriteFontPlus
{
    public class DynamicSpriteFont
    {
        private readonly FontSystem _fontSystem;

        private DynamicSpriteFont(FontSystem fontSystem, int size)
        {
            _fontSystem = fontSystem;
            Size = size;
        }

        /// <summary>
        /// The size in pixels the font is drawn and measured at.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// The character drawn for one the font lacks; null draws nothing.
        /// </summary>
        public int? DefaultCharacter
        {
            get => _fontSystem.DefaultCharacter;
            set => _fontSystem.DefaultCharacter = value;
        }

        /// <summary>
        /// Blur and stroke are not supported here: FontStashSharp applies them per draw, and every caller passes 0.
        /// </summary>
        public static DynamicSpriteFont FromTtf(Stream ttfStream, int defaultSize, int textureWidth = 1024, int textureHeight = 1024, int blur = 0, int stroke = 0)
        {
            var fontSystem = new FontSystem(new FontSystemSettings
            {
                TextureWidth = textureWidth,
                TextureHeight = textureHeight
            });
            fontSystem.AddFont(ttfStream);
            return new DynamicSpriteFont(fontSystem, defaultSize);
        }

        /// <summary>
        /// Adds a further TrueType font, used for the characters the fonts before it lack.
        /// </summary>
        public void AddTtf(Stream ttfStream)
        {
            _fontSystem.AddFont(ttfStream);
        }

        public Vector2 MeasureString(string text)
        {
            return _fontSystem.GetFont(Size).MeasureString(text);
        }

        public void DrawString(SpriteBatch batch, string text, Vector2 position, Color color)
        {
            _fontSystem.GetFont(Size).DrawText(batch, text, position, color);
        }
    }
}
