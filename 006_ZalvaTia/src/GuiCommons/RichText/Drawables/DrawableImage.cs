namespace GuiCommons.RichText.Drawables
{
    using GuiCommons.Types;

    /// <summary>
    /// Differences between an image and a sprite sheet are the following:
    ///     1. An image might contain only one frame - the image
    ///     2. A sprite sheet is usually animated - there is a flow of tiles and, moreover, this flow could involve sprites that are not  necessarily in ascending order   
    /// </summary>
    public class DrawableImage : IRTDrawable
    {
        /// <summary>
        /// The BandHAlign property influences how the image is placed in the string band:
        /// From "Top" to "Bottom" - one can observe the following values: Below; Top; Middle; Bottom; Base
        /// </summary>
        public string BandHAlign { get; set; }

        public string CM { get; set; }

        /// <summary>
        /// Unlike the animated drawables, this class has no UpdateCurrentFrame and keeps no frame
        /// state.
        /// </summary>
        public string ResourceId { get; set; }
        /// <summary>
        /// Width, Height, Left, Top, VShift and HShift all start at 0, so an image placed without
        /// values has zero size and no shift.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// The component is usually build from (0,0), in its vertical middle.
        /// Vertical shifting means to move the component a bit up or down.
        /// For example, we place an image component anywhere on the screen, and on top of it we want to place a text.
        /// The text component cannot be at the middle of the image (because its shift) but is will be placed somewhere on top (if shifted up) or below it (if shifted down)
        /// </summary>
        public int VShift { get; set; }

        /// <summary>
        /// The component is usually build from (0,0), in its horizontal middle.
        /// Horizontal shifting means to move the component close to the left border or to the right border.
        /// For example, we place an image component anywhere on the screen, and on top of it we want to place a text.
        /// The text component cannot be at the middle of the image (because its shift) but is will be placed on the left (if shifted left) or on the right border of it (if shifted right)
        /// </summary>
        public int HShift { get; set; }
        public Rectangle SourceRectangle { get; set; }
        /// <summary>
        /// DrawableType is fixed by the class and cannot be set.
        /// </summary>
        public EDrawableType DrawableType => EDrawableType.Image;
        public Rectangle DrawingRectangle { get; set; }
        public bool IsActiveComponent { get; set; }

        /// <summary>
        /// The link, tooltip, hover and tint strings start empty rather than null, while
        /// BandHAlign, CM and ResourceId have no initializer and stay null until assigned.
        /// </summary>
        public string LinkedAction { get; set; } = "";

        public string TooltipText { get; set; } = "";

        public string TooltipFont { get; set; } = "";

        public Color TooltipTextColor { get; set; }

        public string HoverColor { get; set; } = "";
        public bool Hovered { get; set; }
        public string TintColor { get; set; } = "";
    }
}
