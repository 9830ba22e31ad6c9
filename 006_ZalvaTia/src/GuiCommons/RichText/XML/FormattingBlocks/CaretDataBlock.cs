using BrileDex.Helpers;
using GuiCommons.Types;

namespace GuiCommons.RichText.XML.FormattingBlocks
{
    /// <summary>
    /// Caret block implementation.
    /// </summary>
    public class CaretDataBlock : DataBlockBase
    {
        /// <summary>
        /// Font name.
        /// </summary>
        public string FontName { get; set; }
        
        /// <summary>
        /// Dash width.
        /// </summary>
        public int Width { get; set; }
        
        /// <summary>
        /// Dash height.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Font color.
        /// </summary>
        public Color ForeColor { get; set; }
        
        /// <summary>
        /// Font color.
        /// </summary>
        public string ForeColorName
        {
            // The stored value is cast to KnownColor. When it matches no KnownColor member,
            // ToString yields the number instead of a name.
            get { return ((KnownColor)ForeColor.Value).ToString(); }
            set
            {
                Color foreColorValue;
                // A leading "#" selects hex parsing. Anything else is a case-insensitive
                // KnownColor name, with White used when it does not parse. A null value throws at
                // StartsWith.
                if (value.StartsWith("#"))
                {
                    foreColorValue = ColorHelper.ConvertFromHex(value);
                }
                else
                {
                    if (!System.Enum.TryParse(value, true, out KnownColor parsedKnownColor))
                    {
                        parsedKnownColor = KnownColor.White;
                    }
                    foreColorValue = new Color(parsedKnownColor);
                }

                ForeColor = foreColorValue;
            }
        }
        
        /// <inheritdoc />
        public override EBlockType BlockType
        {
            get { return EBlockType.Caret; }
        }
        
        /// <summary>
        /// Read caret configuration block.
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
            // contentData is "font|foreColor". "Arial|Red" gives font Arial and pos 5, so the
            // colour is read. "Arial" leaves pos at -1, and the default colour is used.
            var block = new CaretDataBlock
            {
                ExtraCode = extraCode
            };
            
            int pos = -1;
            
            if (string.IsNullOrEmpty(contentData))
            {
                pos = -1;
                block.FontName = defaultFontName;
            }
            else
            {
                block.FontName = ReadConfigValue(contentData, ref pos);
            }
            // pos is 0 when contentData starts with the separator, as in "|Red". The font is then
            // empty and the default colour replaces Red.
            if (pos <= 0)
            {
                block.ForeColorName  = defaultForeColor;
            }
            else
            {
                string foreColorName = ReadConfigValue(contentData, ref pos);
                if (string.IsNullOrEmpty(foreColorName))
                {
                    foreColorName = defaultForeColor;
                }
                block.ForeColorName = foreColorName;
            }

            return block;
        }
    }
}
