/*
 * Adapts an XNA SpriteFont to ICgFont by forwarding line height and string measurement to it.
 * SpriteFont must be set before LineHeight or MeasureString is used.
 */
using MonoGame.Extended.BitmapFonts;
using SpriteFontPlus;

namespace Engine3DMono.Types
{
    internal class CgSpriteFont : ICgFont
    {
        public int LineHeight
        {
            // Line height maps to the font's LineSpacing, the vertical distance from one line of
            // text to the next.
            get { return SpriteFont.LineSpacing; }
        }

        public GuiCommons.EFontType FontType { get; set; }

        public bool MustSimulateOutline { get; set; }

        public BitmapFont BitmapFont
        {
            get => throw new System.NotImplementedException();
            set => throw new System.NotImplementedException();
        }

        public Microsoft.Xna.Framework.Graphics.SpriteFont SpriteFont { get; set; }

        public DynamicSpriteFont DynamicFont
        {
            get => throw new System.NotImplementedException();
            set => throw new System.NotImplementedException();
        }

        public string Name { get; set; }
        /// <summary>
        /// The result holds the measured width and height of the string in pixels.
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 MeasureString(string word)
        {
            return SpriteFont.MeasureString(word);
        }
    }
}
