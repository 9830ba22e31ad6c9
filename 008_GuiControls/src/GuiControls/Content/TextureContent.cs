/*
 * Draws one texture of a named content manager into the host's client area. Measure and Draw take
 * the same steps: the margins come off, ContentLayout.Fit sizes a box of the Ratio proportions
 * inside what is left, and Draw then places that box by HAlign and VAlign before DrawTexture hands
 * it to the engine with the whole texture as source. LoadContent asks the engine to load the
 * texture by the ContentManager and TextureId pair, and SourceRectangle reads the texture's size
 * from the engine by the same pair.
 */
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// A texture of a content manager, drawn as large as fits the host's client area in the proportions
    /// RatioWidth:RatioHeight (the texture's own when none are given), aligned inside it.
    /// </summary>
    public class TextureContent : IGuestContent
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public TextureContent()
        {
        }

        /// <summary>
        /// Sets only the manager; TextureId is set afterwards through its property.
        /// </summary>
        public TextureContent(string contentManager)
        {
            ContentManager = contentManager;
        }

        public string ContentManager { get; set; }

        public string TextureId { get; set; }

        public Sides Margins { get; set; } = new Sides(0);

        public float Transparency { get; set; }

        public Color TintColor { get; set; } = Color.White;

        /// <summary>
        /// With RatioHeight, overrides the texture's own proportions, but only when both are above
        /// zero.
        /// </summary>
        public int RatioWidth { get; set; }

        public int RatioHeight { get; set; }

        public EHorizontalAlignment HAlign { get; set; } = EHorizontalAlignment.Center;

        public EVerticalAlignment VAlign { get; set; } = EVerticalAlignment.Middle;

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public bool IsDisposed { get; private set; }

        public void Init()
        {
        }

        public void LoadContent()
        {
            Engine3DProxy.Singleton.Instance.LoadTexture(ContentManager, TextureId);
        }

        public void MarkAsChanged()
        {
        }

        protected Rectangle SourceRectangle()
        {
            // Asked from the engine on every call; the source is always the whole texture from its
            // top left.
            var details = Engine3DProxy.Singleton.Instance.GetTextureDetails(ContentManager, TextureId);
            return new Rectangle(0, 0, details.Width, details.Height);
        }

        /// <summary>
        /// The proportions the texture is drawn in.
        /// </summary>
        protected Size Ratio()
        {
            // RatioWidth 16 with RatioHeight 9 draws in 16:9 whatever the texture's size;
            // RatioWidth 16 with RatioHeight 0 falls back to the texture's own width and height.
            if (RatioWidth > 0 && RatioHeight > 0)
            {
                return new Size(RatioWidth, RatioHeight);
            }
            var source = SourceRectangle();
            return new Size(source.Width, source.Height);
        }

        public virtual Size Measure(Size maxSize)
        {
            var ratio = Ratio();
            // The margins are taken off before fitting and added back after, so the host receives
            // a size that includes them.
            var fit = ContentLayout.Fit(maxSize.Width - Margins.Left - Margins.Right, maxSize.Height - Margins.Top - Margins.Bottom, ratio.Width, ratio.Height);
            return new Size(fit.Width + Margins.Left + Margins.Right, fit.Height + Margins.Top + Margins.Bottom);
        }

        public virtual void Draw(Rectangle rectangle, float transparency)
        {
            // Draw fits again inside the rectangle it is actually given rather than reusing what
            // Measure found.
            var inner = ContentLayout.Inner(rectangle, Margins);
            var ratio = Ratio();
            var fit = ContentLayout.Fit(inner.Width, inner.Height, ratio.Width, ratio.Height);
            DrawTexture(ContentLayout.Align(inner, fit.Width, fit.Height, HAlign, VAlign), transparency);
        }

        protected void DrawTexture(Rectangle target, float transparency)
        {
            // The larger of the host's and the content's own transparency wins, and the drawing is
            // clipped to the parent viewport.
            Engine3DProxy.Helpers.Drawing.General.DrawSprite(ContentManager, TextureId, TintColor,
                System.Math.Max(transparency, Transparency), target, SourceRectangle(), ParentContainerViewport);
        }

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            // The order of the children is the format Deserialize reads back by index; subclasses
            // append after these nine.
            block.Childs.Add(ContentManager.ToBlock());
            block.Childs.Add(TextureId.ToBlock());
            block.Childs.Add(Margins.ToBlock());
            block.Childs.Add(Transparency.ToBlock());
            block.Childs.Add(TintColor.ToBlock());
            block.Childs.Add(RatioWidth.ToBlock());
            block.Childs.Add(RatioHeight.ToBlock());
            block.Childs.Add(((int)HAlign).ToBlock());
            block.Childs.Add(((int)VAlign).ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock saveBlock)
        {
            ContentManager = saveBlock.Childs[0].ToStr();
            TextureId = saveBlock.Childs[1].ToStr();
            Margins = saveBlock.Childs[2].ToSides();
            Transparency = saveBlock.Childs[3].ToFloat();
            TintColor = saveBlock.Childs[4].ToColor();
            RatioWidth = saveBlock.Childs[5].ToInt();
            RatioHeight = saveBlock.Childs[6].ToInt();
            HAlign = (EHorizontalAlignment)saveBlock.Childs[7].ToInt();
            VAlign = (EVerticalAlignment)saveBlock.Childs[8].ToInt();
            // The next free index, from which a subclass reads its own children.
            return 9;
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
