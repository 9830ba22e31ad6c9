/*
 * Parses a horizontal spacer block: Read takes the first value from contentData, converts it to an
 * integer as HDistance and keeps extraCode.
 */
namespace GuiCommons.RichText.XML.FormattingBlocks
{
    using GuiCommons.RichText.Drawables;
    using GuiCommons.Types;
    using BrileDex.Helpers;

    public class SpacerHDataBlock : DataBlockBase
    {
        public int HDistance { get; set; }

        public override EBlockType BlockType => EBlockType.SpacerH;

        /// <summary>
        /// Takes the same parameter list as the other blocks' Read methods, but the default font
        /// and colour arguments go unused.
        /// </summary>
        public static IDataBlock Read(string extraCode, string contentData, string defaultFontName, string defaultTooltipFontName, string defaultTooltipTextColor, string defaultForeColor)
        {
            int idx = -1;
            SpacerHDataBlock b = new SpacerHDataBlock
            {
                ExtraCode = extraCode
            };
            string tmp = ReadConfigValue(contentData, ref idx);
            b.HDistance = ValueReadWrite.ReadInt(tmp);
            return b;
        }
    }
}
