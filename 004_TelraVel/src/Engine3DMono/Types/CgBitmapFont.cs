/*
 * Adapts a MonoGame.Extended BitmapFont to ICgFont by forwarding line height and string
 * measurement to it. BitmapFont must be set before LineHeight or MeasureString is used.
 */
using MonoGame.Extended.BitmapFonts;
using SpriteFontPlus;

namespace Engine3DMono.Types
{
    internal class CgBitmapFont : ICgFont
    {
        public int LineHeight
        {
            get { return BitmapFont.LineHeight; }
        }

        /// <summary>
        /// FontType, MustSimulateOutline and Name are only stored in this class and are not read by
        /// it.
        /// </summary>
        public GuiCommons.EFontType FontType { get; set; }

        public bool MustSimulateOutline { get; set; }

        public BitmapFont BitmapFont { get; set; }

        public Microsoft.Xna.Framework.Graphics.SpriteFont SpriteFont
        {
            get => throw new System.NotImplementedException();
            set => throw new System.NotImplementedException();
        }

        public DynamicSpriteFont DynamicFont
        {
            get => throw new System.NotImplementedException();
            set => throw new System.NotImplementedException();
        }

        public string Name { get; set; }
        public Microsoft.Xna.Framework.Vector2 MeasureString(string word)
        {
            return BitmapFont.MeasureString(word);
        }
    }
}
