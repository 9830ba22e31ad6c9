using System.IO;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Graphics;

namespace Engine3DMono.Types
{
    /// <summary>
    /// A texture as the content managers hold it: a MonoGame Texture2D and the kind of file it came from.
    /// </summary>
    internal class CgTextureProxy
    {
        private Texture2D _texture;

        public CgTextureProxy(Texture2D texture)
        {
            _texture = texture;
        }

        /// <summary>
        /// Kept beside the texture because a Texture2D does not record what kind of file it was
        /// read from.
        /// </summary>
        public ETextureType TextureType { get; set; }

        /// <summary>
        /// Reads an image (PNG, JPG, BMP, GIF; a WebP arrives already decoded by the platform decoder).
        /// </summary>
        public static CgTextureProxy FromStream(GraphicsDevice device, Stream stream, ETextureType textureType, string name)
        {
            // Texture2D.FromStream needs a GraphicsDevice, so this can only run once one exists.
            var texture = Texture2D.FromStream(device, stream);
            texture.Name = name;
            return new CgTextureProxy(texture)
            {
                TextureType = textureType
            };
        }

        /// <summary>
        /// Returns null after Dispose.
        /// </summary>
        public Texture2D GetRenderTexture()
        {
            return _texture;
        }

        /// <summary>
        /// The size of the texture, as a rectangle at 0, 0.
        /// </summary>
        public Rectangle GetTextureDetails()
        {
            // Must not be called after Dispose, since _texture is null then.
            return new Rectangle(0, 0, _texture.Width, _texture.Height);
        }

        public void Dispose()
        {
            // The null check and the reset below make a second Dispose do nothing.
            _texture?.Dispose();
            _texture = null;
        }
    }
}
