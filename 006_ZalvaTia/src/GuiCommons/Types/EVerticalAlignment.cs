/*
 * Vertical alignment; every alias equals Top, Middle or Bottom, and the zero default is Top.
 */
namespace GuiCommons.Types
{
    public enum EVerticalAlignment
    {
        Top,
        Middle,
        Bottom,

        Default = Top,
        Center = Middle,
        CENTER = Middle,
        center = Middle,
        MIDDLE = Middle,
        VA_CENTER = Middle,
        BOTTOM = Bottom,
    }
}
