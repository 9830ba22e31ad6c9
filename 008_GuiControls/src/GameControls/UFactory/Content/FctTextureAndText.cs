/*
 * Pairs a freshly loaded background texture as A with a tip or flyer text as B in a TB, and sets
 * AbsoluteSet to the texture height. The two methods differ only in which FctText style they use.
 */
using GuiCommons.Types;
using GuiControls.ContentV2;

namespace GameControls.UFactory.Content
{
    /// <summary>
    /// A texture of a given height over a text.
    /// </summary>
    public static class FctTextureAndText
    {
        public static TB ForTip(string text, Color color, string contentManager, string textureId, int textureHeight)
        {
            return new TB { A = FctTexture.ForBackground(contentManager, textureId), B = FctText.ForTip(text, color), AbsoluteSet = textureHeight };
        }

        public static TB ForFlyerVMiddle(string text, string font, Color color, string contentManager, string textureId, int textureHeight)
        {
            return new TB { A = FctTexture.ForBackground(contentManager, textureId), B = FctText.ForFlyer(text, font, color), AbsoluteSet = textureHeight };
        }
    }
}
