/*
 * Turns one block descriptor string of the form type~metadata|data into a typed data block. The
 * text before the first unescaped '|' names the block type, optionally followed by '~' and
 * metadata, and everything after that '|' becomes the block's data. The type name picks which
 * block class's static Read parses the pieces, and the four default font and color strings are
 * passed to it unchanged.
 */
using System;
using GuiCommons.RichText.XML.FormattingBlocks;

namespace GuiCommons.RichText
{
    public class DataBlockReader
    {
        public static IDataBlock ReadContent(string content, string defaultFontName, string defaultTooltipFontName, string defaultTooltipTextColor, string defaultForeColor)
        {
            // Only an unescaped '|' splits the string, so escaped bars stay inside the data; with
            // no bar the whole string is the type part and the data is empty.
            var indexOfDataSeparator = DataBlockBase.FindUnescaped('|', content, 0);
            string leftContent;
            string rightContent;
            if (indexOfDataSeparator < 0)
            {
                leftContent = content;
                rightContent = "";
            }
            else
            {
                leftContent = content.Substring(0, indexOfDataSeparator);
                rightContent = content.Substring(indexOfDataSeparator + 1);
            }

            // The '~' is looked for with a plain IndexOf in the type part only, so a '~' in the
            // data never counts. Example: "image~big|a.png" gives type "image", metadata "big" and
            // data "a.png".
            var metaDataIndex = leftContent.IndexOf('~');
            var metaDataContent = string.Empty;
            if (metaDataIndex >= 0)
            {
                metaDataContent = leftContent.Substring(metaDataIndex + 1);
                leftContent = leftContent.Substring(0, metaDataIndex);
            }

            // Parsing ignores case; a name that is not an EBlockType member makes Enum.Parse throw
            // ArgumentException before the switch is reached.
            switch ((EBlockType)Enum.Parse(typeof(EBlockType), leftContent.ToLowerInvariant(), true))
            {
                case EBlockType.Text:
                    return TextDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
                case EBlockType.Image:
                    return ImageDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
                case EBlockType.SlideShow:
                    return SlideShowDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
                case EBlockType.SpacerH:
                    return SpacerHDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
                case EBlockType.SpacerV:
                    return SpacerVDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
                case EBlockType.Caret:
                    return CaretDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
                case EBlockType.SpriteSheetAni:
                    return SpriteSheetAniDataBlock.Read(metaDataContent, rightContent, defaultFontName, defaultTooltipFontName, defaultTooltipTextColor, defaultForeColor);
            }
            // Reached for EBlockType values the switch does not list, such as LineStart.
            throw new Exception("Invalid content type in rich text component: " + Environment.NewLine + content + Environment.NewLine);
        }

    }//class
}//namespace
