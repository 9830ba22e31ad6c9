/*
 * Draws a horizontal bar whose coloured parts lie end to end from the left, each part's width in
 * proportion to its value over MaxValue. Parts are keyed by colour, so SetValue updates a part in
 * place and keeps its position. PartRectangles turns the running total into rectangles; drawing,
 * tooltip lookup and the tooltip anchor control all use it, so they agree on where each part lies.
 * Serialization stores four header values and then three per part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Controls;

namespace GuiControls.Content
{
    /// <summary>
    /// A bar out of MaxValue: over the background, one coloured part after another for each value set, each with its tooltip.
    /// </summary>
    public class ProgressbarContent : IGuestContent
    {
        /// <summary>
        /// One coloured segment; Color is both its key in SetValue and what is drawn.
        /// </summary>
        private class Part
        {
            public string Color;
            public int Value;
            public TextContent Tooltip;
        }

        private readonly List<Part> _parts = new List<Part>();

        /// <summary>
        /// A registered GUI colour, or a colour by name or hex.
        /// </summary>
        public string BackgroundColor { get; set; }

        public Sides Margins { get; set; } = new Sides(0);

        public int MaxValue { get; set; } = 100;

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Sets the value of the part drawn in this colour, adding the part when there is none.
        /// </summary>
        public void SetValue(string color, int value, TextContent tooltip)
        {
            // A second call with the same colour updates that part and keeps its place in the
            // drawing order.
            var part = _parts.FirstOrDefault(x => x.Color == color);
            if (part == null)
            {
                part = new Part { Color = color };
                _parts.Add(part);
            }
            part.Value = value;
            part.Tooltip = tooltip;
        }

        public int GetTotal()
        {
            // Sums the raw values, which may exceed MaxValue; GetXForValue caps only what is
            // drawn.
            return _parts.Sum(x => x.Value);
        }

        /// <summary>
        /// How far from the bar's left a value reaches.
        /// </summary>
        public int GetXForValue(Rectangle clientRectangle, int value)
        {
            var inner = ContentLayout.Inner(clientRectangle, Margins);
            // Values above MaxValue are capped, and the product is computed in long to avoid int
            // overflow; a MaxValue of zero or less gives no width. For example, an inner width of
            // 200, MaxValue 100, value 30 and a left margin of 5 return 5 + 60 = 65.
            return Margins.Left + (MaxValue <= 0 ? 0 : (int)(1L * inner.Width * Math.Min(value, MaxValue) / MaxValue));
        }

        private IEnumerable<(Part Part, Rectangle Rectangle)> PartRectangles(Rectangle clientRectangle)
        {
            var inner = ContentLayout.Inner(clientRectangle, Margins);
            int done = 0;
            foreach (var part in _parts)
            {
                // Margins.Left is taken off because GetXForValue adds it and inner.X already
                // includes it. Each part spans from the running total before it to the total after
                // it: values 30 and 50 of 100 on a 200-wide bar give 0 to 60 and 60 to 160, and
                // once the total reaches MaxValue, later parts get zero width.
                int left = GetXForValue(clientRectangle, done) - Margins.Left;
                done += part.Value;
                int right = GetXForValue(clientRectangle, done) - Margins.Left;
                yield return (part, new Rectangle(inner.X + left, inner.Y, right - left, inner.Height));
            }
        }

        private Part PartAt(Rectangle clientRectangle, int x, int y, ContainerViewport viewport, out Rectangle rectangle)
        {
            // A null viewport means no slide correction; GetTooltiped passes null, while
            // GetTooltip passes the real viewport.
            int slideX = viewport?.XSlide ?? 0, slideY = viewport?.YSlide ?? 0;
            foreach (var (part, partRectangle) in PartRectangles(clientRectangle))
            {
                // Parts are tested in order, and the first rectangle containing the point wins.
                if (partRectangle.Contains(x - slideX, y - slideY))
                {
                    rectangle = partRectangle;
                    return part;
                }
            }
            rectangle = Rectangle.Empty;
            return null;
        }

        /// <summary>
        /// The tooltip of the part under the mouse, null over no part or a part without one.
        /// </summary>
        public IGuestContent GetTooltip(Rectangle clientRectangle, int x, int y, ContainerViewport viewport)
        {
            return PartAt(clientRectangle, x, y, viewport, out _)?.Tooltip;
        }

        /// <summary>
        /// A control standing over the part under the mouse, for its tooltip to point at; null over no part with a tooltip.
        /// </summary>
        public IFrameControl GetTooltiped(Rectangle clientRectangle, int x, int y)
        {
            var part = PartAt(clientRectangle, x, y, null, out var rectangle);
            if (part?.Tooltip == null)
            {
                return null;
            }
            // A fresh control anchored and locked to the part's rectangle, giving the tooltip an
            // area to point at.
            var control = new SimpleControl();
            control.Anchor(rectangle.X, rectangle.Y, EAnchorType.TopLeft);
            control.LockWidth(rectangle.Width);
            control.LockHeight(rectangle.Height);
            control.Init();
            return control;
        }

        public void Init()
        {
        }

        public void MarkAsChanged()
        {
        }

        public Size Measure(Size maxSize)
        {
            // Takes the full offered width but only the margins as height, leaving the bar's
            // thickness to the layout.
            return new Size(maxSize.Width, Margins.Top + Margins.Bottom);
        }

        public void Draw(Rectangle rectangle, float transparency)
        {
            // The background covers the whole inner area, so the unfilled rest of the bar shows
            // it; the parts are drawn on top in order.
            ContentLayout.FillColor(BackgroundColor, ContentLayout.Inner(rectangle, Margins), transparency, ParentContainerViewport, TintColor);
            foreach (var (part, partRectangle) in PartRectangles(rectangle))
            {
                ContentLayout.FillColor(part.Color, partRectangle, transparency, ParentContainerViewport, TintColor);
            }
        }

        public SaveBlock Serialize()
        {
            var block = new SaveBlock();
            block.Childs.Add(BackgroundColor.ToBlock());
            block.Childs.Add(Margins.ToBlock());
            block.Childs.Add(MaxValue.ToBlock());
            // The count lets Deserialize read the following triples of colour, value and tooltip.
            block.Childs.Add(_parts.Count.ToBlock());
            foreach (var part in _parts)
            {
                block.Childs.Add(part.Color.ToBlock());
                block.Childs.Add(part.Value.ToBlock());
                block.Childs.Add(part.Tooltip.ToBlock());
            }
            return block;
        }

        public int Deserialize(SaveBlock saveBlock)
        {
            BackgroundColor = saveBlock.Childs[0].ToStr();
            Margins = saveBlock.Childs[1].ToSides();
            MaxValue = saveBlock.Childs[2].ToInt();
            int count = saveBlock.Childs[3].ToInt();
            // Existing parts are dropped first, so loading replaces them rather than adding to
            // them.
            _parts.Clear();
            for (int i = 0; i < count; i++)
            {
                _parts.Add(new Part
                {
                    Color = saveBlock.Childs[4 + 3 * i].ToStr(),
                    Value = saveBlock.Childs[5 + 3 * i].ToInt(),
                    Tooltip = saveBlock.Childs[6 + 3 * i].ToIBlockSerializable<TextContent>()
                });
            }
            // Children consumed: four header values plus three per part.
            return 4 + 3 * count;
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
