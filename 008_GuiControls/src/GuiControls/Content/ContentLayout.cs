using System;
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// Placing a content of a given size inside a rectangle, by margins and alignment; filling a rectangle with a colour.
    /// </summary>
    internal static class ContentLayout
    {
        public static Rectangle Inner(Rectangle rectangle, Sides margins)
        {
            return new Rectangle(rectangle.X + margins.Left, rectangle.Y + margins.Top,
                Math.Max(0, rectangle.Width - margins.Left - margins.Right), Math.Max(0, rectangle.Height - margins.Top - margins.Bottom));
        }

        public static Rectangle Align(Rectangle area, int width, int height, EHorizontalAlignment hAlign, EVerticalAlignment vAlign)
        {
            int x = hAlign == EHorizontalAlignment.Center ? area.X + (area.Width - width) / 2
                : hAlign == EHorizontalAlignment.Right ? area.Right - width : area.X;
            int y = vAlign == EVerticalAlignment.Middle ? area.Y + (area.Height - height) / 2
                : vAlign == EVerticalAlignment.Bottom ? area.Bottom - height : area.Y;
            return new Rectangle(x, y, width, height);
        }

        /// <summary>
        /// The largest size of the given proportions that fits the area.
        /// </summary>
        public static Size Fit(int areaWidth, int areaHeight, int ratioWidth, int ratioHeight)
        {
            if (ratioWidth <= 0 || ratioHeight <= 0)
            {
                return new Size(areaWidth, areaHeight);
            }
            double scale = Math.Min(1.0 * areaWidth / ratioWidth, 1.0 * areaHeight / ratioHeight);
            return new Size((int)(ratioWidth * scale), (int)(ratioHeight * scale));
        }

        /// <summary>
        /// Fills the target with a registered GUI colour (tinted), or a colour by name or hex; nothing for no colour.
        /// </summary>
        public static void FillColor(string color, Rectangle target, float transparency, ContainerViewport viewport, Color tint)
        {
            if (string.IsNullOrEmpty(color))
            {
                return;
            }
            if (TextureRectangles.Instance.IsRegistered(color))
            {
                Face.DrawBuildInColor(color, transparency, target, viewport, tint);
            }
            else
            {
                Face.DrawTrueColor(color.ConvertFromHexOrName(), transparency, target, viewport);
            }
        }
    }
}
