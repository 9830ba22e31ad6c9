// Stands in for MonoGame.Extended.BitmapFonts.BitmapFontReader (MonoGame.Extended, not served by any registry here):
// what ContentManager.Load<BitmapFont> runs. The asset holds the BMFont description (text or XML) as one string;
// its pages are loaded through the same content manager, from the asset's folder, under the file names the
// description gives. The description goes to FontStashSharp's BMFont support.
using FontStashSharp;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended.BitmapFonts
{
    public class BitmapFontReader : ContentTypeReader<BitmapFont>
    {
        protected override BitmapFont Read(ContentReader reader, BitmapFont existingInstance)
        {
            var description = reader.ReadString();
            // the asset name may use either separator
            var folder = reader.AssetName.Substring(0, reader.AssetName.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            var font = StaticSpriteFont.FromBMFont(description,
                page => new TextureWithOffset(reader.ContentManager.Load<Texture2D>(folder + page)));
            return new BitmapFont(font);
        }
    }
}
