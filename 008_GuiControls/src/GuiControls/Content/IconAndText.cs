using GuiControls.ContentV2;

namespace GuiControls.Content
{
    /// <summary>
    /// An icon with a text on its right.
    /// </summary>
    public class IconAndText : LR
    {
        public IconContent Icon
        {
            get => (IconContent)A;
            set => A = value;
        }

        public TextContent Text
        {
            get => (TextContent)B;
            set => B = value;
        }
    }
}
