/*
 * Draws a horizontal progress bar as two colour fills through ContentLayout.FillColor: the
 * background over the whole bar rectangle, then the value part over the bar's left share.
 * BarRectangle is the one place a subclass changes the bar's size and position, and both fills use
 * the rectangle it returns. Serialize and Deserialize write and read eight children in a fixed
 * order, and Deserialize returns the count so a subclass can append its own.
 */
using System;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Content;

namespace GuiControls.ContentV2
{
    /// <summary>
    /// A bar over the client area less the margins: its background, filled from the left Value percent in ValueColor.
    /// The colours are registered GUI colours or colours by name or hex.
    /// </summary>
    public class Progressbar100Basic : IGuestContent
    {
        public string BackgroundColor { get; set; }

        public string ValueColor { get; set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public float Value { get; set; }

        public Sides Margins { get; set; } = new Sides(0);

        public float Transparency { get; set; }

        public EHorizontalAlignment HAlign { get; set; } = EHorizontalAlignment.Center;

        public EVerticalAlignment VAlign { get; set; } = EVerticalAlignment.Middle;

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        public void Init()
        {
        }

        public void LoadContent()
        {
        }

        public void MarkAsChanged()
        {
        }

        public virtual Size Measure(Size maxSize)
        {
            // Takes the whole offered width but only the margins' total as height, so the bar's
            // height comes from the host's locked height or minimum height.
            return new Size(maxSize.Width, Margins.Top + Margins.Bottom);
        }

        /// <summary>
        /// Where the bar goes in the host's client area.
        /// </summary>
        protected virtual Rectangle BarRectangle(Rectangle rectangle)
        {
            return ContentLayout.Inner(rectangle, Margins);
        }

        public void Draw(Rectangle rectangle, float transparency)
        {
            var bar = BarRectangle(rectangle);
            // The larger of the host's and the bar's own transparency applies to both fills.
            transparency = Math.Max(transparency, Transparency);
            ContentLayout.FillColor(BackgroundColor, bar, transparency, ParentContainerViewport, TintColor);
            // Value is clamped to 0..100 and the width cut toward zero: a 200 wide bar at 37.5
            // fills 75 pixels, at 150 it fills all 200, at -5 none.
            var filled = new Rectangle(bar.X, bar.Y, (int)(bar.Width * Math.Clamp(Value, 0f, 100f) / 100f), bar.Height);
            ContentLayout.FillColor(ValueColor, filled, transparency, ParentContainerViewport, TintColor);
        }

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            // The order of the children is the format Deserialize reads back by index.
            block.Childs.Add(BackgroundColor.ToBlock());
            block.Childs.Add(ValueColor.ToBlock());
            block.Childs.Add(Value.ToBlock());
            block.Childs.Add(Margins.ToBlock());
            block.Childs.Add(Transparency.ToBlock());
            block.Childs.Add(((int)HAlign).ToBlock());
            block.Childs.Add(((int)VAlign).ToBlock());
            block.Childs.Add(TintColor.ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock saveBlock)
        {
            BackgroundColor = saveBlock.Childs[0].ToStr();
            ValueColor = saveBlock.Childs[1].ToStr();
            Value = saveBlock.Childs[2].ToFloat();
            Margins = saveBlock.Childs[3].ToSides();
            Transparency = saveBlock.Childs[4].ToFloat();
            HAlign = (EHorizontalAlignment)saveBlock.Childs[5].ToInt();
            VAlign = (EVerticalAlignment)saveBlock.Childs[6].ToInt();
            TintColor = saveBlock.Childs[7].ToColor();
            // The next free index, from which a subclass reads its own children.
            return 8;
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
