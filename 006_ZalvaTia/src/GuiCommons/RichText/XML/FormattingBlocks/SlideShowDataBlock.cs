namespace GuiCommons.RichText.XML.FormattingBlocks
{
    using BrileDex.Helpers;
    using GuiCommons.RichText.Drawables;
    using GuiCommons.Types;

    public class SlideShowDataBlock : DataBlockBase
    {
        public string CM { get; set; }

        public string ResourceBaseName { get; set; }

        public int FirstFrame { get; set; }
        public int LastFrame { get; set; }
        public int SpeedOfFrames { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }

        public string FlowOfFrames { get; set; }

        /// <summary>
        /// /The component is usually build from (0,0), in its vertical middle.
        /// Vertical shifting means to move the component a bit up or down.
        /// For example, we place and image component anywhere on the screen, and on top of it we want to place a text.
        /// The text component cannot be at the middle of the image (because its shift) but is will be placed somewhere on top (if shifted up) or below it (if shifted down)
        /// </summary>
        public int VShift { get; set; }
        /// <summary>
        /// /The component is usually build from (0,0), in its horizontal middle.
        /// horizontal shifting means to move the component close to the left border or to the right border.
        /// For example, we place and image component anywhere on the screen, and on top of it we want to place a text.
        /// The text component cannot be at the center of the image (because its shift) but is will be placed at the left of it (if shifted left) or at the right (if shifted right) border.  
        /// </summary>
        public int HShift { get; set; }

        public override EBlockType BlockType => EBlockType.SlideShow;

        /// <summary>
        /// Reads positional values from contentData. The first eight are always read, in the order
        /// CM, ResourceBaseName, FirstFrame, LastFrame, SpeedOfFrames, Width, Height, FlowOfFrames.
        /// Object initializer assignments run in written order, so reordering them changes which
        /// value lands in which property.
        /// </summary>
        public static IDataBlock Read(string extraCode, string contentData, string defaultFontName, string defaultTooltipFontName, string defaultTooltipTextColor, string defaultForeColor)
        {
            int idx = -1;
            SlideShowDataBlock b = new SlideShowDataBlock
            {
                ExtraCode = extraCode,
                CM = ReadConfigValue(contentData, ref idx),
                ResourceBaseName = ReadConfigValue(contentData, ref idx),
                FirstFrame = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref idx)),
                LastFrame = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref idx)),
                SpeedOfFrames = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref idx)),
                Width = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref idx)),
                Height = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref idx)),
                FlowOfFrames = ReadConfigValue(contentData, ref idx)
            };

            // The trailing values are optional, in the order TintColor, LinkedAction, TooltipText,
            // TooltipFont, tooltip text color, HoverColor. Reading stops as soon as idx is no
            // longer positive, and the rest keep their prior values.
            if (idx <= 0)
                return b;
            b.TintColor = ReadConfigValue(contentData, ref idx);
            if (idx <= 0)
                return b;
            b.LinkedAction = ReadConfigValue(contentData, ref idx);
            if(idx <= 0)
                return b;
            b.TooltipText = ReadConfigValue(contentData, ref idx);
            if(idx <= 0)
                return b;
            b.TooltipFont = ReadConfigValue(contentData, ref idx);
            // The default tooltip font replaces only an empty or null value that was actually
            // read. If reading stopped earlier, TooltipFont keeps its prior value.
            if (string.IsNullOrEmpty(b.TooltipFont))
                b.TooltipFont = defaultTooltipFontName;
            if(idx <= 0)
                return b;
            string tooltipTextColorName = ReadConfigValue(contentData, ref idx);
            if (string.IsNullOrEmpty(tooltipTextColorName))
                tooltipTextColorName = defaultTooltipTextColor;
            b.TooltipTextColorName = tooltipTextColorName;
            if (idx <= 0)
                return b;
            b.HoverColor = ReadConfigValue(contentData, ref idx);
            return b;
        }
    }
}
