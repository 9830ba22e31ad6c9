/*
 * Parses a text formatting block and prepares it for drawing. Read takes font flags, colour, text
 * and optional link and tooltip values in a fixed order. It resolves the font flags through
 * FontFromFlags and the colour through ForeColorName. Split then breaks the text at line breaks
 * into one block per line, each copying the styling.
 */
namespace GuiCommons.RichText.XML.FormattingBlocks
{
    using GuiCommons.RichText.Drawables;
    using GuiCommons.Types;
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class TextDataBlock : DataBlockBase
    {
        public string FontName { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>
        /// Read never sets Scale or VShift, so a block read from contentData keeps Scale 1 and
        /// VShift 0.
        /// </summary>
        public float Scale { get; set; } = 1f;
        public string TextValue { get; set; }

        /// <summary>
        /// VShift - the image is build from (0,0), in its vertical middle.
        /// Vertical shifting is meant to move the component a bit up or down.
        /// For example, we place an image component anywhere on the screen, and on top of it we want to place a text.
        /// The text component cannot be at the middle of the image (because its shift) but is will be placed somewhere on top (if shifted up) or below it (if shifted down)
        /// </summary>
        public float VShift { get; set; }

        public string ForeColorName
        {
            // Casts the colour value to KnownColor and returns its name; a value with no named
            // member prints as its number.
            get => ((KnownColor)this.ForeColor.Value).ToString();
            set
            {
                Color c;
                // A leading # means hex and goes to ColorHelper.ConvertFromHex. Other text is
                // matched case-insensitively against KnownColor names, and unknown names fall back
                // to White.
                if (value.StartsWith("#"))
                {
                    c = ColorHelper.ConvertFromHex(value);
                }
                else
                {
                    if(!Enum.TryParse(value, true, out KnownColor col ))
                    col = KnownColor.White;
                    c = new Color(col);
                }
                this.ForeColor = c;
            }
        }
        public override EBlockType BlockType => EBlockType.Text;

        /// <summary>
        /// Builds a font name with a four-letter style suffix: fontName "Arial_RSO" with flags
        /// "bold italic" gives "arial_BIO".
        /// </summary>
        public static string FontFromFlags(string fontName, string flags)
        {
            flags = flags.ToLowerInvariant();
            fontName = fontName.ToLowerInvariant();
            var bold = flags.Contains("bold");

            var italic = flags.Contains("italic");
            var noOutline = flags.Contains("no-outline");
            var standard = flags.Contains("regular") || flags.Contains("straight") || flags.Contains("outline");
            // Non-empty flags with none of the keywords are taken as a font name and returned
            // lowercased. "regular", "straight" and "outline" add no letter, but they keep flags
            // from being read that way.
            if (!bold && !italic && !noOutline && !standard && !string.IsNullOrEmpty(flags))
            {
                return flags;
            }

            // These eight endings are every combination of the three style letters, so an existing
            // suffix is replaced rather than doubled.
            if (fontName.EndsWith("_rsn") || fontName.EndsWith("_rso")
                || fontName.EndsWith("_rin") || fontName.EndsWith("_rio")
                || fontName.EndsWith("_bsn") || fontName.EndsWith("_bso")
                || fontName.EndsWith("_bin") || fontName.EndsWith("_bio")
                )
            {
                fontName = fontName.Substring(0, fontName.Length - 4);
            }

            StringBuilder sb = new StringBuilder(fontName);

            sb.Append("_");

            // Empty flags fall through to here and give the _RSO suffix.
            sb.Append(bold ? "B" : "R");
            sb.Append(italic ? "I" : "S");
            sb.Append(noOutline ? "N" : "O");

            return sb.ToString();

        }

        public static IDataBlock Read(string extraCode, string contentData, string defaultFontName, string defaultTooltipFontName, string defaultTooltipTextColor, string defaultForeColor)
        {
            int idx = -1;
            TextDataBlock b = new TextDataBlock
            {
                ExtraCode = extraCode,
                FontName = ReadConfigValue(contentData, ref idx)
            };
            // A non-empty first value is read as style flags applied to defaultFontName, or as a
            // font name of its own when it holds no known flag.
            if (string.IsNullOrEmpty(b.FontName))
                b.FontName = defaultFontName;
            else
                b.FontName = FontFromFlags(defaultFontName, b.FontName);
            string tmp = ReadConfigValue(contentData, ref idx);
            if (string.IsNullOrEmpty(tmp))
                tmp = defaultForeColor;
            b.ForeColorName = tmp;
            b.TextValue = ReadConfigValue(contentData, ref idx);
            // From here on each value is optional: when idx is at or below zero after a read, the
            // block is returned with the remaining fields unset.
            if (idx <= 0)
                return b;
            b.LinkedAction = ReadConfigValue(contentData, ref idx);
            if(idx <= 0)
                return b;
            b.TooltipText = ReadConfigValue(contentData, ref idx);
            if(idx <= 0)
                return b;
            b.TooltipFont = ReadConfigValue(contentData, ref idx);
            // The tooltip font follows the same rule, with defaultTooltipFontName as the base.
            if (string.IsNullOrEmpty(b.TooltipFont))
                b.TooltipFont = defaultTooltipFontName;
            else
                b.TooltipFont = FontFromFlags(defaultTooltipFontName, b.TooltipFont);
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

        /// <summary>
        /// Example: "A\n\nB" gives the blocks "A", Environment.NewLine and "B", and a trailing
        /// newline adds a final NewLine block.
        /// </summary>
        public List<IDataBlock> Split()
        {
            List<IDataBlock> dBlocksList = new List<IDataBlock>();

            string txtValue = this.TextValue;
            string[] lines = txtValue.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string ln in lines)
            {
                string txtv;
                // Empty lines are kept as Environment.NewLine rather than dropped; only an empty
                // TextValue yields a single block with an empty string.
                if (string.IsNullOrEmpty(ln) && !string.IsNullOrEmpty(txtValue))
                {
                    txtv = Environment.NewLine;
                }
                else
                {
                    txtv = ln;
                }

                // Copies font, colours, link, tooltip, scale, shift and alignment, but not
                // ExtraCode, so the line blocks leave ExtraCode unset.
                IDataBlock txt = new TextDataBlock
                {
                    FontName = this.FontName,
                    ForeColor = this.ForeColor,
                    TextValue = txtv,
                    LinkedAction = this.LinkedAction,
                    TooltipText = this.TooltipText,
                    TooltipFont = this.TooltipFont,
                    TooltipTextColorName = this.TooltipTextColorName,
                    HoverColor = this.HoverColor,
                    TintColor = this.TintColor,
                    Scale = this.Scale,
                    VShift = this.VShift,
                    BandHAlign = this.BandHAlign
                };
                dBlocksList.Add(txt);
            }

            return dBlocksList;
        }
    }
}
