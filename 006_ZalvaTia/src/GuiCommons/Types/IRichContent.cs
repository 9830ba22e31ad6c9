/*
 * Content with a settable tooltip text color.
 */
namespace GuiCommons.Types
{
    public interface IRichContent
    {
        Color TooltipTextColor { get; set; }
    }
}
