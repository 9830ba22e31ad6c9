using GuiCommons.Types;

namespace GuiCommons
{
    /// <summary>
    /// The built-in GUI textures and colours the drawing asks for by name: parts of the sheets registered in TextureRectangles.
    /// </summary>
    public static class GuiTextureRectangles
    {
        public static string GetBuiltInGuiTextureAssetName(string guiTexture)
        {
            return TextureRectangles.Instance.GetSourceAsset(guiTexture);
        }

        public static Rectangle GetBuiltInGuiTextureRectangle(string guiTexture)
        {
            return TextureRectangles.Instance.GetRectangle(guiTexture);
        }

        public static string GetBuiltInColorAssetName(string guiColor)
        {
            return TextureRectangles.Instance.GetSourceAsset(guiColor);
        }

        public static Rectangle GetBuiltInColorRectangle(string guiColor)
        {
            return TextureRectangles.Instance.GetRectangle(guiColor);
        }
    }
}
