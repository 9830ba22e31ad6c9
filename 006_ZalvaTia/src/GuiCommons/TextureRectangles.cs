/*
 * Keeps one process-wide registry that maps a texture name to its source asset and the rectangle
 * within that asset. RegisterTexture fills the registry, and GetRectangle and GetSourceAsset both
 * read it through Get, which throws for a name that is not registered. IsRegistered lets a caller
 * test a name first.
 */
using System;
using System.Collections.Concurrent;
using GuiCommons.Types;

namespace GuiCommons
{
    /// <summary>
    /// Named parts of texture sheets (GUI textures, plain colours, icons); names are matched case-insensitively.
    /// </summary>
    public sealed class TextureRectangles
    {
        public static TextureRectangles Instance { get; } = new TextureRectangles();

        /// <summary>
        /// A concurrent dictionary makes registering and reading safe from several threads, and the
        /// case-insensitive comparer makes "Button" and "BUTTON" the same entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, (string Asset, Rectangle Rectangle)> _textures =
            new ConcurrentDictionary<string, (string, Rectangle)>(StringComparer.OrdinalIgnoreCase);

        private TextureRectangles()
        {
        }

        /// <summary>
        /// Registering a name again replaces its entry, so the last registration wins.
        /// </summary>
        public void RegisterTexture(string assetName, string textureName, int left, int top, int width, int height)
        {
            _textures[textureName] = (assetName, new Rectangle(left, top, width, height));
        }

        /// <summary>
        /// Checks for null first, so a null name gives false and does not throw.
        /// </summary>
        public bool IsRegistered(string textureName)
        {
            return textureName != null && _textures.ContainsKey(textureName);
        }

        public Rectangle GetRectangle(string textureName)
        {
            return Get(textureName).Rectangle;
        }

        public string GetSourceAsset(string textureName)
        {
            return Get(textureName).Asset;
        }

        /// <summary>
        /// Throws ArgumentException for a null or unknown name instead of returning an empty
        /// rectangle.
        /// </summary>
        private (string Asset, Rectangle Rectangle) Get(string textureName)
        {
            if (textureName == null || !_textures.TryGetValue(textureName, out var texture))
            {
                throw new ArgumentException($"Unknown GUI texture: \"{textureName}\"!");
            }
            return texture;
        }
    }
}
