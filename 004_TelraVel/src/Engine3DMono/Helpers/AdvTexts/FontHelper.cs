/*
 * Makes text drawable with a given font. For sprite fonts, each character missing from the font's
 * character set is replaced by Q1 when the font contains Q1, and by Q2 otherwise. Other font types
 * get the text back unchanged. The string overload looks the font up by name through the singleton
 * content manager and returns the text untouched when no font is found.
 */
using System;
using System.Text;
using GuiCommons;
using SpriteFontPlus;
using Engine3DMono;

namespace Engine3DMono.Helpers.AdvTexts
{
    public static class FontHelper
    {
        private const char Q1 = '�';
        private const char Q2 = '?';
        public static string ToValidString(string text, string fontName)
        {
            var font = Singleton.Instance.ContentManager.GetFont(fontName);
            if (font == null) {
                return text;
            }

            return ToValidString(text, font);
        }

        internal static string ToValidString(string text, Engine3DMono.Types.ICgFont font)
        {
            switch (font.FontType)
            {
                case EFontType.SpriteFont:
                    
                    var sb = new StringBuilder(string.Empty);
                    foreach (var c in text)
                    {
                        // Carriage return, newline and tab are always kept, even when the font has
                        // no glyphs for them.
                        if (c == '\r' || c == '\n' || c == '\t')
                        {
                            sb.Append(c);
                            continue;
                        }
                        // Example: if the set holds 'a' but neither 'é' nor Q1, then "aé" becomes
                        // "a?".
                        if (font.SpriteFont.Characters.Contains(c))
                        {
                            sb.Append(c);
                        }
                        else if (font.SpriteFont.Characters.Contains(Q1))
                        {
                            sb.Append(Q1);
                        }
                        else 
                        {
                            sb.Append(Q2);
                        }

                    }
                    return sb.ToString();

                case EFontType.ContentFont:
                    return text;
                case EFontType.DynamicFont:
                    return text;
                default:
                    throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(font.FontType);
            }
        }
    }
}
