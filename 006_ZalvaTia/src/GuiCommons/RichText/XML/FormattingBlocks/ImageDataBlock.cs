using BrileDex.Helpers;

namespace GuiCommons.RichText.XML.FormattingBlocks
{
    /// <summary>
    /// Image block implementation.
    /// </summary>
    public class ImageDataBlock : DataBlockBase
    {
        /// <summary>
        /// Collection name.
        /// </summary>
        public string CM { get; set; }
        
        /// <summary>
        /// Source collection resource id.
        /// </summary>
        public string ResourceId { get; set; }
        
        /// <summary>
        /// Image stretch width.
        /// </summary>
        public int Width { get; set; } = -1;
        
        /// <summary>
        /// Image stretch height.
        /// </summary>
        public int Height { get; set; } = -1;
        
        /// <summary>
        /// Source offset X.
        /// </summary>
        public int SrcX { get; set; }
        
        /// <summary>
        /// Source offset Y.
        /// </summary>
        public int SrcY { get; set; }
        
        /// <summary>
        /// Width of the source rectange.
        /// </summary>
        public int SrcW { get; set; }
        
        /// <summary>
        /// Height of the source rectangle.
        /// </summary>
        public int SrcH { get; set; }
        
        /// <summary>
        /// Additional icon name (applicable when text is two few to show the icon).
        /// </summary>
        public string Icon { get; set; }
        
        /// <summary>
        /// Veritcal image shift position.
        /// </summary>
        public int VShift { get; set; }
        
        /// <summary>
        /// Horizontal image shift position.
        /// </summary>
        public int HShift { get; set; }
        
        /// <inheritdoc />
        public override EBlockType BlockType
        {
            get { return EBlockType.Image; }
        }
        
        /// <summary>
        /// Read image configuration block.
        /// </summary>
        /// <param name="extraCode">Extra code for the block.</param>
        /// <param name="contentData">Content data.</param>
        /// <param name="defaultFontName">Default font name.</param>
        /// <param name="defaultTooltipFontName">Default tooltip font name.</param>
        /// <param name="defaultTooltipTextColor">Default tooltip text color name.</param>
        /// <param name="defaultForeColor">Default font color name.</param>
        public static IDataBlock Read(string extraCode, string contentData, string defaultFontName, 
            string defaultTooltipFontName, string defaultTooltipTextColor, string defaultForeColor)
        {
            // Field order is CM|ResourceId|Width|Height|SrcX|SrcY|SrcW|SrcH, then the optional
            // TintColor|LinkedAction|TooltipText|TooltipFont|TooltipTextColor|HoverColor. The
            // first eight are read without checking pos. With fewer fields, pos returns to -1 and
            // later reads restart at the first field.
            var block = new ImageDataBlock();
            int pos = -1;
            block.ExtraCode = extraCode;
            block.CM = ReadConfigValue(contentData, ref pos);
            block.ResourceId = ReadConfigValue(contentData, ref pos);
            block.Width = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref pos));
            block.Height = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref pos));
            block.SrcX = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref pos));
            block.SrcY = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref pos));
            block.SrcW = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref pos));
            block.SrcH = ValueReadWrite.ReadInt(ReadConfigValue(contentData, ref pos));

            // Each optional field is read only while a separator remains after the previous one.
            if (pos <= 0) return block;
            block.TintColor = ReadConfigValue(contentData, ref pos);

            if (pos <= 0) return block;
            block.LinkedAction = ReadConfigValue(contentData, ref pos);

            if (pos <= 0) return block;
            block.TooltipText = ReadConfigValue(contentData, ref pos);

            if (pos <= 0) return block;
            block.TooltipFont = ReadConfigValue(contentData, ref pos);
            // These defaults apply only to a field that is present but empty. When the string ends
            // earlier, TooltipFont stays null and TooltipTextColorName is never set.
            if (string.IsNullOrEmpty(block.TooltipFont))
            {
                block.TooltipFont = defaultTooltipFontName;
            }
            if (pos <= 0) return block;
            string tooltipColor = ReadConfigValue(contentData, ref pos);
            if (string.IsNullOrEmpty(tooltipColor))
            {
                tooltipColor = defaultTooltipTextColor;
            }
            block.TooltipTextColorName  = tooltipColor;

            if (pos <= 0)  return block;
            block.HoverColor = ReadConfigValue(contentData, ref pos);
            return block;
        }
    }
}
