/*
 * Draws one registered GUI texture, scaled by Scale and placed in the client area by margins and
 * alignment. IconSize supplies the drawn size to both Measure and Draw and gives zero for a name
 * that is not registered, so an unknown icon measures as just its margins and draws nothing.
 * Serialization writes six values and returns that count, so a subclass can append its own values
 * after them.
 */
using GuiCommons;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// A registered GUI texture (an icon such as "Icon:Info"), drawn at its size times Scale, aligned in the client area.
    /// </summary>
    public class IconContent : IGuestContent
    {
        public string Icon { get; set; }

        public float Scale { get; set; } = 1f;

        public Sides Margins { get; set; } = new Sides(0);

        public EHorizontalAlignment HAlign { get; set; } = EHorizontalAlignment.Center;

        public EVerticalAlignment VAlign { get; set; } = EVerticalAlignment.Middle;

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        public void Init()
        {
        }

        public void MarkAsChanged()
        {
        }

        /// <summary>
        /// Source pixel size times Scale, truncated: a 25 by 25 icon at scale 0.9 gives 22 by 22.
        /// </summary>
        protected Size IconSize()
        {
            if (!TextureRectangles.Instance.IsRegistered(Icon))
            {
                return new Size(0, 0);
            }
            var source = TextureRectangles.Instance.GetRectangle(Icon);
            return new Size((int)(source.Width * Scale), (int)(source.Height * Scale));
        }

        public virtual Size Measure(Size maxSize)
        {
            var size = IconSize();
            return new Size(size.Width + Margins.Left + Margins.Right, size.Height + Margins.Top + Margins.Bottom);
        }

        public virtual void Draw(Rectangle rectangle, float transparency)
        {
            var size = IconSize();
            // Skips drawing when the scaled width is zero, which covers unregistered icons and
            // scales small enough to truncate to nothing.
            if (size.Width == 0)
            {
                return;
            }
            // The margins shrink the rectangle first, and the icon is then placed in what remains
            // by HAlign and VAlign.
            var target = ContentLayout.Align(ContentLayout.Inner(rectangle, Margins), size.Width, size.Height, HAlign, VAlign);
            Engine3DProxy.Helpers.Drawing.Face.DrawBuiltInGuiTexture(Icon, transparency, target, ParentContainerViewport, TintColor);
        }

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            block.Childs.Add(Icon.ToBlock());
            block.Childs.Add(Scale.ToBlock());
            block.Childs.Add(Margins.ToBlock());
            // Alignments are stored as their integer values and cast back on load.
            block.Childs.Add(((int)HAlign).ToBlock());
            block.Childs.Add(((int)VAlign).ToBlock());
            block.Childs.Add(TintColor.ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock saveBlock)
        {
            Icon = saveBlock.Childs[0].ToStr();
            Scale = saveBlock.Childs[1].ToFloat();
            Margins = saveBlock.Childs[2].ToSides();
            HAlign = (EHorizontalAlignment)saveBlock.Childs[3].ToInt();
            VAlign = (EVerticalAlignment)saveBlock.Childs[4].ToInt();
            TintColor = saveBlock.Childs[5].ToColor();
            // Count of children read; MultiIconContent reads its extra value at this index.
            return 6;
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
