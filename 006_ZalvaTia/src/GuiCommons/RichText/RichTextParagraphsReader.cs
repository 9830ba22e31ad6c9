/*
 * Converts marked-up rich text into paragraphs of data blocks. The raw text is wrapped in an XML
 * root, and custom and HTML-style entities are rewritten so the XML parser accepts them.
 * FormattingBlockReader then turns the parsed tree into a flat block list. ToParagraphs walks that
 * list, and each text block's Split decides where one paragraph ends and the next begins.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GuiCommons.RichText.XML;
using GuiCommons.RichText.XML.FormattingBlocks;
using GuiCommons.Types;

namespace GuiCommons.RichText
{
    public static class RichTextParagraphsReader
    {
        public static List<Paragraph> ReadParagraphs(string text, string fontName, string defaultTooltipFontName,
                                                     Color tooltipTextColor, Color textColor)
        {
            return ToParagraphs(
                ToDataBlocksList_XmlFormat(text, fontName, defaultTooltipFontName, tooltipTextColor, textColor));
        }

        public static List<IDataBlock> ToDataBlocksList_XmlFormat(string rawText, string rawTextFontName,
                                                                  string defaultTooltipFontName,
                                                                  Color tooltipTextColor,
                                                                  Color rawTextForeColor)
        {
            var result = new List<IDataBlock>();

            // Null or empty text yields an empty list, which ToParagraphs turns into no paragraphs
            // at all.
            if (String.IsNullOrEmpty(rawText))
                return result;

            // The text is inserted without escaping, so its tags become child elements of
            // DisplayText; a stray '<' or an unknown '&' entity makes LoadXml throw.
            var rawToDom = String.Format(@"<Text><DisplayText>{0}</DisplayText></Text>", rawText);

            // XML predefines only five named entities, so HTML names are rewritten to numeric
            // character references and the custom ones to literal characters before parsing.
            rawToDom = rawToDom.Replace("&at;", "@");
            rawToDom = rawToDom.Replace("&lbrace;", "{");
            rawToDom = rawToDom.Replace("&rbrace;", "}");
            rawToDom = rawToDom.Replace("&nbsp;", "&#160;");
            rawToDom = rawToDom.Replace("&euro;", "&#8364;");
            rawToDom = rawToDom.Replace("&copy;", "&#169;");
            rawToDom = rawToDom.Replace("&reg;", "&#174;");
            rawToDom = rawToDom.Replace("&bull;", "&#8226;");
            rawToDom = rawToDom.Replace("&ne;", "&#8800;");
            rawToDom = rawToDom.Replace("&divide;", "&#247;");
            rawToDom = rawToDom.Replace("&plusmn;", "&#177;");
            rawToDom = rawToDom.Replace("&permil;", "&#8240;");
            rawToDom = rawToDom.Replace("&trade;", "&#8482;");
            // Becomes a real line break, which survives parsing only because PreserveWhitespace is
            // set below.
            rawToDom = rawToDom.Replace("&crlf;", "\r\n");
            rawToDom = rawToDom.Replace("&times;", "&#215;");
            rawToDom = rawToDom.Replace("&deg;", "&#176;");

            var doc = new XmlDocument {PreserveWhitespace = true, XmlResolver = null};
            doc.LoadXml(rawToDom);

            // LastChild is the Text root element, the document's only top-level node. Both colors
            // are passed on as KnownColor names rather than Color values.
            return
                FormattingBlockReader.ReadContent(doc.LastChild, rawTextFontName, defaultTooltipFontName,
                    ((KnownColor)(uint)tooltipTextColor.Value).ToString(), ((KnownColor)(uint)rawTextForeColor.Value).ToString(), "");
        } //func


        /// <summary>
        /// The first piece of a split text block continues the open paragraph, and each later piece
        /// starts a new one. Example: an open paragraph [image] and a text that splits into a, b, c
        /// give [image, a], [b] and an open [c].
        /// </summary>
        public static List<Paragraph> ToParagraphs(List<IDataBlock> allContent)
        {
            var pars = new List<Paragraph>();

            var par = new Paragraph();
            foreach (var db in allContent)
            {
                List<IDataBlock> txs;
                switch (db.BlockType)
                {
                    case EBlockType.Text:
                        // Split must return at least one piece, because txs[0] is read
                        // unconditionally.
                        txs = (db as TextDataBlock).Split();
                        par.DataBlocks.Add(txs[0]);
                        for (var i = 1; i < txs.Count; i++)
                        {
                            pars.Add(par);
                            par = new Paragraph();
                            par.DataBlocks.Add(txs[i]);
                        }
                        break;
                    case EBlockType.Image:
                    case EBlockType.SlideShow:
                    case EBlockType.SpacerH:
                    case EBlockType.SpacerV:
                    case EBlockType.Caret:
                    case EBlockType.SpriteSheetAni:
                    case EBlockType.LineStart:
                        par.DataBlocks.Add(db);
                        break;
                    default:
                        throw new Exception("Unknown block type!");
                }//sw
            }//for
            // The last open paragraph is kept only if it holds blocks.
            if (par.DataBlocks.Count > 0)
                pars.Add(par);
            return pars;
        }
    }//class
}//namespace
