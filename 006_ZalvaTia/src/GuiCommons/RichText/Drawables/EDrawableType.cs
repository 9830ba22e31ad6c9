/*
 * Lists the kinds of laid-out rich-text pieces; the order matches the first eight members of
 * EBlockType.
 */
namespace GuiCommons.RichText.Drawables
{
    public enum EDrawableType
    {
        Text,
        Image,
        SlideShow,
        SpacerH,
        SpacerV,
        Caret,
        SpriteSheetAni,
        LineStart,
    }
}
