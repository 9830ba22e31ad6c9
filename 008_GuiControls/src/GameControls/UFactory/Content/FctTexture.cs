/*
 * Creates texture contents that are already loaded; the flyer variant adds a ratio width and a
 * height taken from the engine's texture size.
 */
using GuiCommons.Types;
using GuiControls.Content;

namespace GameControls.UFactory.Content
{
    public static class FctTexture
    {
        public static TextureContent ForBackground(string contentManager, string textureId)
        {
            var content = new TextureContent(contentManager) { TextureId = textureId };
            content.LoadContent();
            return content;
        }

        /// <summary>
        /// A texture filling the flyer's width.
        /// </summary>
        public static TextureContent ForFlyer(string contentManager, string textureId, int width)
        {
            var content = ForBackground(contentManager, textureId);
            var details = Engine3DProxy.Singleton.Instance.GetTextureDetails(contentManager, textureId);
            content.RatioWidth = width;
            // Height keeps the aspect in integer math: 200x100 at width 300 gives 300 * 100 / 200
            // = 150; zero width gives 0, avoiding division by zero.
            content.RatioHeight = details.Width == 0 ? 0 : width * details.Height / details.Width;
            return content;
        }
    }
}
