/*
 * Declares the font contract the content layer returns from GetFont, exposing measurement, line
 * height and three backing font slots (bitmap, sprite and dynamic), plus enums that name sound and
 * texture source kinds.
 */
using GuiCommons;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.BitmapFonts;
using SpriteFontPlus;

namespace Engine3DMono.Types
{
    internal interface ICgFont
    {
        int LineHeight { get;  }
        Vector2 MeasureString(string word);
        string Name { get; set; }
        EFontType FontType { get; set; }
        bool MustSimulateOutline { get; set; }
        BitmapFont BitmapFont { get; set; }
        SpriteFont SpriteFont { get; set; }
        DynamicSpriteFont DynamicFont { get; set; }
    }


    enum ESoundType
    {
        MonogameSound,
        NVorbisWaveStream
    }

    enum ETextureType
    {
        StaticTexture2D,
        StaticWebP,
        AnimatedWebP
    }

}
