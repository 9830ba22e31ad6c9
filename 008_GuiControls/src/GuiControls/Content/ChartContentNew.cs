using GuiCommons.LinkableAction;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// The chart the scripts fill, a line (bar) at a time.
    /// </summary>
    public class ChartContentNew : ChartContentOld
    {
        /// <summary>
        /// Adds a line from (x1, y1) to (x2, y2) in chart coordinates. The link and the tooltip are not kept: the chart has neither.
        /// </summary>
        public void AddLinesData(int x1, int y1, int x2, int y2, Color barColor, float barThickness, float barTransparency, Color hoverColor,
            string linkedAction, LinkedAction linkedActionAlt, string tooltipText, bool hasTooltipTextColor, Color tooltipTextColor)
        {
            _lines.Add(new ChartLine
            {
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                Color = barColor,
                Thickness = barThickness,
                Transparency = barTransparency,
                HoverColor = hoverColor
            });
        }
    }
}
