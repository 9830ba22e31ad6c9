/*
 * Draws a list of line segments given in a fixed chart coordinate space, scaled to fit the client
 * area inside the margins. Draw converts each segment to screen space, tests the mouse against it
 * with a point-to-segment distance, and hands the ends to DrawLine relative to the viewport.
 * Serialize and Deserialize share a flat layout of five header values followed by eight values per
 * line, and Deserialize returns how many children it read. Subclasses add lines through the
 * protected list.
 */
using System;
using System.Collections.Generic;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// Lines (a bar chart's bars) given in chart coordinates, PreferedWidth x PreferedHeight from the top left,
    /// scaled into the client area less the margins; the line under the mouse is drawn in its hover colour.
    /// </summary>
    public class ChartContentOld : IGuestContent
    {
        /// <summary>
        /// One segment in chart coordinates, with its own colours, thickness and transparency.
        /// </summary>
        protected class ChartLine
        {
            public int X1;
            public int Y1;
            public int X2;
            public int Y2;
            public Color Color;
            public float Thickness;
            public float Transparency;
            public Color HoverColor;
        }

        protected readonly List<ChartLine> _lines = new List<ChartLine>();

        public int PreferedWidth { get; set; }

        public int PreferedHeight { get; set; }

        public Sides Margins { get; set; } = new Sides(0);

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        public void ClearLinesData()
        {
            _lines.Clear();
        }

        public void Init()
        {
        }

        public void MarkAsChanged()
        {
        }

        public Size Measure(Size maxSize)
        {
            // Reports the preferred chart size plus margins and ignores maxSize; the layout picks
            // the real rectangle, which Draw then scales into.
            return new Size(PreferedWidth + Margins.Left + Margins.Right, PreferedHeight + Margins.Top + Margins.Bottom);
        }

        public void Draw(Rectangle rectangle, float transparency)
        {
            var inner = ContentLayout.Inner(rectangle, Margins);
            var viewport = ParentContainerViewport;
            // Separate factors per axis, so the chart stretches to the inner area without keeping
            // its proportions: a 200 by 100 chart in a 400 by 100 inner area doubles x only,
            // putting X1 = 50 at inner.X + 100.
            float scaleX = 1f * inner.Width / PreferedWidth, scaleY = 1f * inner.Height / PreferedHeight;
            var mouse = GuiCommons.Singleton.Instance.UserInputState.MouseState;
            foreach (var line in _lines)
            {
                // on the unslid client area, as the rectangle given
                float x1 = inner.X + line.X1 * scaleX, y1 = inner.Y + line.Y1 * scaleY;
                float x2 = inner.X + line.X2 * scaleX, y2 = inner.Y + line.Y2 * scaleY;
                // The mouse is shifted back by the viewport's slide to match the unslid
                // coordinates; a line counts as hovered within half its thickness, but never
                // within less than 2 pixels, so thin lines stay easy to hit.
                bool hovered = Distance(mouse.X - viewport.XSlide, mouse.Y - viewport.YSlide, x1, y1, x2, y2) <= Math.Max(line.Thickness / 2, 2f);
                // DrawLine adds the viewport's top left and slides to the ends
                Engine3DProxy.Helpers.Drawing.General.DrawLine(
                    (int)x1 - viewport.Viewport.X, (int)y1 - viewport.Viewport.Y, (int)x2 - viewport.Viewport.X, (int)y2 - viewport.Viewport.Y,
                    hovered ? line.HoverColor : line.Color, line.Thickness, Math.Max(transparency, line.Transparency), inner, viewport);
            }
        }

        /// <summary>
        /// How far the point is from the segment.
        /// </summary>
        private static float Distance(float x, float y, float x1, float y1, float x2, float y2)
        {
            float dx = x2 - x1, dy = y2 - y1;
            float lengthSquared = dx * dx + dy * dy;
            // Projects the point onto the segment: t is the clamped position along it, 0 at the
            // first end and 1 at the second, and a zero-length segment uses its single point. For
            // (0,0)-(10,0) and the point (15,3), t = 150/100 = 1.5 is clamped to 1, the nearest
            // point is (10,0) and the distance is sqrt(25 + 9), about 5.83.
            float t = lengthSquared == 0 ? 0 : Math.Clamp(((x - x1) * dx + (y - y1) * dy) / lengthSquared, 0f, 1f);
            float nx = x1 + t * dx - x, ny = y1 + t * dy - y;
            return (float)Math.Sqrt(nx * nx + ny * ny);
        }

        public SaveBlock Serialize()
        {
            var block = new SaveBlock();
            block.Childs.Add(PreferedWidth.ToBlock());
            block.Childs.Add(PreferedHeight.ToBlock());
            block.Childs.Add(Margins.ToBlock());
            block.Childs.Add(TintColor.ToBlock());
            // The count precedes the lines so Deserialize knows how many groups of eight follow.
            block.Childs.Add(_lines.Count.ToBlock());
            foreach (var line in _lines)
            {
                block.Childs.Add(line.X1.ToBlock());
                block.Childs.Add(line.Y1.ToBlock());
                block.Childs.Add(line.X2.ToBlock());
                block.Childs.Add(line.Y2.ToBlock());
                block.Childs.Add(line.Color.ToBlock());
                block.Childs.Add(line.Thickness.ToBlock());
                block.Childs.Add(line.Transparency.ToBlock());
                block.Childs.Add(line.HoverColor.ToBlock());
            }
            return block;
        }

        public int Deserialize(SaveBlock saveBlock)
        {
            var c = saveBlock.Childs;
            PreferedWidth = c[0].ToInt();
            PreferedHeight = c[1].ToInt();
            Margins = c[2].ToSides();
            TintColor = c[3].ToColor();
            int count = c[4].ToInt();
            // Existing lines are discarded first, so deserializing replaces the chart rather than
            // appending to it.
            _lines.Clear();
            for (int i = 0, at = 5; i < count; i++, at += 8)
            {
                _lines.Add(new ChartLine
                {
                    X1 = c[at].ToInt(),
                    Y1 = c[at + 1].ToInt(),
                    X2 = c[at + 2].ToInt(),
                    Y2 = c[at + 3].ToInt(),
                    Color = c[at + 4].ToColor(),
                    Thickness = c[at + 5].ToFloat(),
                    Transparency = c[at + 6].ToFloat(),
                    HoverColor = c[at + 7].ToColor()
                });
            }
            // Children consumed: the five header values plus eight per line, for example 29 for
            // three lines.
            return 5 + 8 * count;
        }

        public void RestoreReferences()
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
