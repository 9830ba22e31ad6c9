using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// A texture of a content manager, stretched over the whole client area less the margins.
    /// </summary>
    public class TextureContentStretch : TextureContent
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public TextureContentStretch()
        {
        }

        public TextureContentStretch(string contentManager) : base(contentManager)
        {
        }

        public override Size Measure(Size maxSize)
        {
            return maxSize;
        }

        public override void Draw(Rectangle rectangle, float transparency)
        {
            DrawTexture(ContentLayout.Inner(rectangle, Margins), transparency);
        }
    }
}
