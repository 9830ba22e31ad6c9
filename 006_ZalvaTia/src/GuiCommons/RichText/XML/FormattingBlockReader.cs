/*
 * Turns a rich-text formatting XML node into a flat list of data blocks for layout. ReadContent is
 * the entry point: it picks the block kind from the node's element name, reads each setting from a
 * same-named child element through the private helpers, and falls back to the caller's defaults
 * when a child is absent or empty. Text and Band nodes pass their DisplayText children to
 * ReadText, which calls ReadContent again for nested elements. The font, colour and alignment
 * defaults handed down each level of that recursion are how styling reaches nested content.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using BrileDex.Helpers;
using GuiCommons.RichText.XML.FormattingBlocks;

namespace GuiCommons.RichText.XML
{
    /// <summary>
    /// Formatting string reader class.
    /// </summary>
    internal static class FormattingBlockReader
    {
        /// <summary>
        /// Copy tooltip from the configuration data.
        /// </summary>
        private static string ReadTooltip(XmlNode sourceContent, string nodeName, string defaultValue)
        {
            // Unlike the other readers, this one joins the OuterXml of every child, so markup
            // inside a TooltipText element is kept as it is and no entity decoding is done.
            StringBuilder readValue = new StringBuilder();
            XmlNode toolTipValue = sourceContent.SelectSingleNode(nodeName);
            if (toolTipValue == null)
            {
                return defaultValue;
            }
            
            foreach (XmlNode subContentNode in toolTipValue.ChildNodes)
            {
                readValue.Append(subContentNode.OuterXml);
            }

            string res = readValue.ToString();
            // An element that is present but empty gives the default, so `<TooltipText/>` and a
            // missing element read the same.
            return (string.IsNullOrEmpty(res)) ? defaultValue : res;
        }
        
        /// <summary>
        /// Read a simple string value from the configuration data.
        /// </summary>
        private static string ReadSimpleString(XmlNode sourceContent, string nodeName, string defaultValue)
        {
            // Leaf children (normally text nodes) add their InnerText, which the XML parser has
            // already unescaped. Children that have their own children add their whole OuterXml,
            // so nested markup survives as a string. For example, `<Font>Arial</Font>` reads as
            // "Arial".
            StringBuilder readValue = new StringBuilder();
            XmlNode toolTipValue = sourceContent.SelectSingleNode(nodeName);
            if (toolTipValue == null)
            {
                return defaultValue;
            }
            
            foreach (XmlNode subContentNode in toolTipValue.ChildNodes)
            {
                if (!subContentNode.HasChildNodes)
                {
                    readValue.Append(subContentNode.InnerText);
                }
                else
                {
                    readValue.Append(subContentNode.OuterXml);
                }
            }

            // As with the tooltip, an empty element gives the default rather than an empty string.
            var res = readValue.ToString();
            return (string.IsNullOrEmpty(res)) ? defaultValue : res;
        }
        
        /// <summary>
        /// Read the linked action from the configuration data.
        /// </summary>
        private static string ReadLinkedAction(XmlNode sourceContent, string nodeName, string defaultValue)
        {
            // Collects the child text the same way as ReadSimpleString but runs DecodeString on a
            // non-empty result. Any entity text left in it after parsing, such as a doubly escaped
            // `&amp;lt;`, which the parser reads as `&lt;`, comes out here as a literal character.
            StringBuilder readValue = new StringBuilder();
            XmlNode toolTipValue = sourceContent.SelectSingleNode(nodeName);
            if (toolTipValue == null)
            {
                return defaultValue;
            }
            
            foreach (XmlNode subContentNode in toolTipValue.ChildNodes)
            {
                if (!subContentNode.HasChildNodes)
                {
                    readValue.Append(subContentNode.InnerText);
                }
                else
                {
                    readValue.Append(subContentNode.OuterXml);
                }
            }

            var res = readValue.ToString();
            // The default is returned as it is and is never decoded.
            return (string.IsNullOrEmpty(res)) ? defaultValue : DecodeString(res);
        }
        
        /// <summary>
        /// Read the text content of the node into data blocks.
        /// </summary>
        private static List<IDataBlock> ReadText(TextDataBlock textDataBlock, XmlNode sourceContent, string nodeName, 
            string defaultValue, string bandHAlign)
        {
            // Produces one TextDataBlock per direct text child of the named element, styled by
            // copying the template block, plus the blocks ReadContent builds for every other child
            // in document order. Comment nodes are skipped.
            var result = new List<IDataBlock>();
            XmlNode textData = sourceContent.SelectSingleNode(nodeName);
            if (textData == null)
            {
                // With no such element, the template itself becomes the only result, carrying the
                // default text. The Text case passes "" as that default.
                textDataBlock.TextValue = defaultValue;
                result.Add(textDataBlock);
                return result;
            }
            
            foreach (XmlNode subContentNode in textData.ChildNodes)
            {
                // some nodes could have child node or just single value
                if (subContentNode.NodeType == XmlNodeType.Comment) continue;
                string value;
                // Only plain text nodes without children take this path. Whitespace, CDATA and
                // element children go to ReadContent below.
                if (!subContentNode.HasChildNodes && subContentNode.NodeType == XmlNodeType.Text)
                {
                    // The OuterXml of a text node holds the XML-escaped form of the text, so
                    // DecodeString below turns `&lt;` and similar entities back into characters.
                    value = subContentNode.OuterXml;
                    
                    // New block where value is immediate text
                    var newTextDataBlock = new TextDataBlock
                    {
                        FontName = textDataBlock.FontName, ForeColorName = textDataBlock.ForeColorName,
                        HoverColor = textDataBlock.HoverColor, LinkedAction = textDataBlock.LinkedAction, 
                        TintColor = textDataBlock.TintColor, TooltipFont = textDataBlock.TooltipFont, 
                        TooltipText = textDataBlock.TooltipText, TooltipTextColorName = textDataBlock.TooltipTextColorName,
                        Scale = textDataBlock.Scale, VShift = textDataBlock.VShift, BandHAlign = textDataBlock.BandHAlign
                    };

                    // Merge text
                    if (string.IsNullOrEmpty(value))
                    {
                        // Replaces an empty text value with the default before decoding.
                        value = defaultValue;
                    }
                    newTextDataBlock.TextValue = DecodeString(value);
                    // The copied BandHAlign is replaced with the parameter, so every block from
                    // this element uses the alignment the caller passes in.
                    newTextDataBlock.BandHAlign = bandHAlign;
                    result.Add(newTextDataBlock);
                }
                else
                {
                    // Nested children restart from defaults taken from the template's font,
                    // tooltip font, tooltip colour name and fore colour name. Settings not passed
                    // here, such as the link or tint, fall back to ReadContent's own defaults.
                    List<IDataBlock> readContent = ReadContent(subContentNode, textDataBlock.FontName, textDataBlock.TooltipFont, textDataBlock.TooltipTextColorName,
                        textDataBlock.ForeColorName, bandHAlign);
                    
                    if (readContent?.Count > 0)
                    {
                        for (int i = 0; i < readContent.Count; i++)
                        {
                            result.Add(readContent[i]);
                        }
                    }
                }
            }
            
            // The result is never empty when the element exists and has at least one non-comment
            // child. An element whose only children are comments gives an empty list.
            return result;
        }

        /// <summary>
        /// Decode encoded xml symbols.
        /// </summary>
        private static string DecodeString(string encoded)
        {
            // `&amp;` is replaced last, so `&amp;lt;` becomes `&lt;` and not `<`. Each entity is
            // decoded only once.
            return encoded.Replace("&lt;", "<").Replace("&gt;", ">")
                .Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }
        
        /// <summary>
        /// Read formatting block internal content.
        /// </summary>
        public static List<IDataBlock> ReadContent(XmlNode sourceContent, string defaultFontName,
            string defaultTooltipFontName, string defaultTooltipTextColor, string defaultForeColor, string bandsHAlign)
        {
            // Every path adds blocks to result or throws. Band adds a LineStart block, its text
            // blocks and then a second LineStart block.
            var result = new List<IDataBlock>();
            string nodeType = sourceContent.Name;
            // Whitespace, CDATA and significant-whitespace nodes become one text block holding
            // their InnerText. Because these nodes have no child elements, every setting read
            // below takes its default.
            if (string.Equals(nodeType, "#whitespace", StringComparison.InvariantCultureIgnoreCase)
                || sourceContent.NodeType == XmlNodeType.CDATA
                || sourceContent.NodeType == XmlNodeType.SignificantWhitespace)
            {
                // TextValue is the raw InnerText and is not decoded, so the contents of a CDATA
                // section keep any `<` or `&` exactly as written.
                var textDataBlock = new TextDataBlock
                {
                    ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                    
                    FontName = TextDataBlock.FontFromFlags(defaultFontName, ReadSimpleString(sourceContent, "Font", defaultFontName)),
                    ForeColorName = ReadSimpleString(sourceContent, "ForeColor", defaultForeColor),
                    HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                    LinkedAction = ReadLinkedAction(sourceContent,"LinkedAction",""),
                    TintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                    TooltipFont = ReadSimpleString(sourceContent,"TooltipFont", defaultTooltipFontName),
                    TooltipText = ReadTooltip(sourceContent, "TooltipText",""),
                    TooltipTextColorName =ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                    Scale = ValueReadWrite.ReadFloat(ReadSimpleString(sourceContent,"Scale", "1f")),
                    VShift = ValueReadWrite.ReadFloat(ReadSimpleString(sourceContent,"VShift", "0f")),
                    BandHAlign =  bandsHAlign,
                    TextValue = sourceContent.InnerText,
                };
                
                result.Add(textDataBlock);
                return result;
            }
            
            // The element name is matched against EBlockType ignoring case, so `<text>` and
            // `<Text>` both select Text. A name that is not an EBlockType member makes Enum.Parse
            // throw before the switch is reached.
            var type = (EBlockType)Enum.Parse(typeof(EBlockType), nodeType.ToLowerInvariant(), true);

            switch (type)
            {
                // Reads the styling from this element's children into a template, then builds one
                // block per DisplayText child through ReadText. The template carries the styling
                // and the text comes from DisplayText.
                case (EBlockType.Text):
                {
                    // Scale reads "1f" and VShift reads "0f" when their elements are absent, and
                    // ValueReadWrite.ReadFloat then parses those strings.
                    var textDataBlock = new TextDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                    
                        FontName = TextDataBlock.FontFromFlags(defaultFontName, ReadSimpleString(sourceContent, "Font", defaultFontName)),
                        ForeColorName = ReadSimpleString(sourceContent, "ForeColor", defaultForeColor),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent,"LinkedAction",""),
                        TintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        TooltipFont = ReadSimpleString(sourceContent,"TooltipFont", defaultTooltipFontName),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText",""),
                        TooltipTextColorName =ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                        Scale = ValueReadWrite.ReadFloat(ReadSimpleString(sourceContent,"Scale", "1f")),
                        VShift = ValueReadWrite.ReadFloat(ReadSimpleString(sourceContent,"VShift", "0f")),
                        BandHAlign =  bandsHAlign
                    };

                    List<IDataBlock> readContent =
                        ReadText(textDataBlock, sourceContent, "DisplayText", "", bandsHAlign);
                    if (readContent?.Count > 0)
                    {
                        for (int i = 0; i < readContent.Count; i++)
                        {
                            result.Add(readContent[i]);
                        }
                    }
                    break;
                }
                // A band wraps its text between two LineStart blocks that share its font, scale
                // and alignment. Its own `Align` child replaces the inherited bandsHAlign, with ""
                // as the default.
                case (EBlockType.Band):
                {
                    string fontName = TextDataBlock.FontFromFlags(defaultFontName,
                        ReadSimpleString(sourceContent, "Font", defaultFontName));

                    string foreColor = ReadSimpleString(sourceContent, "ForeColor", defaultForeColor);
                    string hoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF");
                    string linkedAction = ReadLinkedAction(sourceContent, "LinkedAction", "");
                    string tintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF");
                    string tooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName);
                    string tooltipText = ReadTooltip(sourceContent, "TooltipText", "");
                    string toolTipTextColor = ReadSimpleString(sourceContent, "TooltipTextColor",
                        defaultTooltipTextColor);
                    float scale = ValueReadWrite.ReadFloat(ReadSimpleString(sourceContent, "Scale", "1f"));
                    
                    // band_scale="$1" tint_color="$2" hover_color="$5" valign="$3" halign="$7"
                    string bandAlign = ReadSimpleString(sourceContent, "Align", "");
                    
                    // This first LineStart opens the band's line before its text blocks are added.
                    LineStartDataBlock block = new LineStartDataBlock
                    {
                        FontName = fontName,
                        Scale = scale,
                        BandHAlign = bandAlign
                    };
                    result.Add(block);

                    // The band's text template leaves out ExtraCode and VShift, so they stay at
                    // their defaults.
                    var textDataBlock = new TextDataBlock
                    {
                        ExtraCode = "",
                    
                        FontName = fontName,
                        ForeColorName = foreColor,
                        HoverColor = hoverColor,
                        LinkedAction = linkedAction,
                        TintColor =tintColor,
                        TooltipFont = tooltipFont ,
                        TooltipText = tooltipText,
                        TooltipTextColorName = toolTipTextColor,
                        Scale = scale,
                        BandHAlign =  bandAlign
                    };
                    
                    // Nested text is aligned with the band's own alignment, not the one the caller
                    // passed in.
                    List<IDataBlock> readContent =
                        ReadText(textDataBlock, sourceContent, "DisplayText", "", bandAlign);
                    if (readContent?.Count > 0)
                    {
                        for (int i = 0; i < readContent.Count; i++)
                        {
                            result.Add(readContent[i]);
                        }
                    }

                    // A new instance is built for the closing LineStart so that the list holds two
                    // separate objects with the same values.
                    block = new LineStartDataBlock
                    {
                        FontName = fontName,
                        Scale = scale,
                        BandHAlign = bandAlign
                    };
                    result.Add(block);
                }
                    break;
                case (EBlockType.LineStart):
                {
                    // A standalone line start reads only Font and Scale. Its alignment is the
                    // inherited one.
                    LineStartDataBlock block = new LineStartDataBlock
                    {
                        FontName = TextDataBlock.FontFromFlags(defaultFontName, ReadSimpleString(sourceContent, "Font", defaultFontName)),
                        Scale = ValueReadWrite.ReadFloat(ReadSimpleString(sourceContent, "Scale", "1f")),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(block);
                }
                    break;
                // A line break reads nothing from the node and always becomes a text block whose
                // TextValue is "\r\n", with default styling.
                case (EBlockType.BreakLine):
                {
                    var textDataBlock = new TextDataBlock
                    {
                        ExtraCode = "",
                    
                        FontName = defaultFontName,
                        ForeColorName = defaultForeColor,
                        HoverColor = "#FFFFFF",
                        LinkedAction = "",
                        TintColor = "#FFFFFF",
                        TooltipFont = defaultTooltipFontName,
                        TooltipText = "",
                        TooltipTextColorName = defaultTooltipTextColor,
                        Scale = 1.0f,
                        TextValue = "\r\n",
                        BandHAlign =  bandsHAlign
                    };
                    
                    result.Add(textDataBlock);
                }
                    break;
                // Image sizes default to -1 when Width or Height is missing, while the source
                // rectangle and shift values default to 0. VShift is read as an int here, whereas
                // text blocks read it as a float.
                case (EBlockType.Image):
                {
                    var imageDataBlock = new ImageDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                        
                        CM = ReadSimpleString(sourceContent, "CM", ""),
                        ResourceId = ReadSimpleString(sourceContent, "ResourceId", ""),
                        Width = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Width", "-1")),
                        Height = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Height", "-1")),
                        SrcX = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "SrcX", "0")),
                        SrcY = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "SrcY", "0")),
                        SrcH = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "SrcH", "0")),
                        SrcW = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "SrcW", "0")),
                        VShift = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "VShift", "0")),
                        HShift = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "HShift", "0")),
                        Icon = ReadSimpleString(sourceContent, "Icon", ""),
                        TintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent, "LinkedAction", ""),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText", ""),  
                        TooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName),
                        TooltipTextColorName = ReadSimpleString(sourceContent, "TooltipTextColor",defaultTooltipTextColor),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(imageDataBlock);
                }
                    break;
                // A slide show reads its frame range, frame flow, speed (from a child named
                // Speed), base resource name and size. Missing numeric values default to 0.
                case (EBlockType.SlideShow):
                {
                    var slideShowDataBlock = new SlideShowDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                        
                        CM = ReadSimpleString(sourceContent, "CM", ""),
                        Height = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Height", "0")),
                        Width = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Width", "0")),
                        FirstFrame = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "FirstFrame", "0")),
                        FlowOfFrames = ReadSimpleString(sourceContent, "FlowOfFrames", ""),
                        LastFrame = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "LastFrame", "0")),
                        ResourceBaseName = ReadSimpleString(sourceContent, "ResourceBaseName", ""),
                        SpeedOfFrames = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Speed", "0")),
                        VShift = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "VShift", "0")),
                        HShift = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "HShift", "0")),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent, "LinkedAction", ""),
                        TintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        TooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText", ""),
                        TooltipTextColorName = ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(slideShowDataBlock);
                }
                    break;
                // A horizontal spacer reads only its distance and the shared hover, link, tint and
                // tooltip settings.
                case (EBlockType.SpacerH):
                {
                    var spacerBlock = new SpacerHDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                        
                        HDistance =ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "HDistance", "0")),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent, "LinkedAction", ""),
                        TintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        TooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText", ""),
                        TooltipTextColorName = ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(spacerBlock);
                }
                    break;
                // A vertical spacer reads the same settings as the horizontal spacer, with
                // VDistance in place of HDistance.
                case (EBlockType.SpacerV):
                {
                    var spacerBlock = new SpacerVDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                        
                        VDistance = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "VDistance", "0")),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent,"LinkedAction", ""),
                        TintColor =ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        TooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText", ""),
                        TooltipTextColorName = ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(spacerBlock);
                }
                    break;
                // Unlike the text cases, the caret reads Font directly without passing it through
                // FontFromFlags.
                case (EBlockType.Caret):
                {
                    var caretBlock = new CaretDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                        
                        FontName = ReadSimpleString(sourceContent, "Font", defaultFontName),
                        ForeColorName = ReadSimpleString(sourceContent, "ForeColor", defaultForeColor),
                        Height = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Height", "0")),
                        Width = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Width", "0")),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent, "LinkedAction", ""),
                        TintColor =ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        TooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText", ""),
                        TooltipTextColorName = ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(caretBlock);
                }
                    break;
                // A sprite sheet animation reads a grid of Columns by Rows. Its speed is read from
                // the child named Speed into SpeedOfFrames.
                case (EBlockType.SpriteSheetAni):
                {
                    var spriteBlock = new SpriteSheetAniDataBlock
                    {
                        ExtraCode = ReadSimpleString(sourceContent, "Generator", ""),
                        
                        CM =ReadSimpleString(sourceContent, "CM", ""),
                        Height = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Height", "0")),
                        Width = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Width", "0")),
                        Columns = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Columns", "0")),
                        Rows =ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Rows", "0")),
                        FlowOfFrames = ReadSimpleString(sourceContent, "FlowOfFrames", ""),
                        ResourceId =ReadSimpleString(sourceContent, "ResourceId", ""),
                        SpeedOfFrames =ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "Speed", "0")),
                        VShift = ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "VShift", "0")),
                        HShift =ValueReadWrite.ReadInt(ReadSimpleString(sourceContent, "HShift", "0")),
                        HoverColor = ReadSimpleString(sourceContent, "HoverColor", "#FFFFFF"),
                        LinkedAction = ReadLinkedAction(sourceContent, "LinkedAction", ""),
                        TintColor = ReadSimpleString(sourceContent, "TintColor", "#FFFFFF"),
                        TooltipFont = ReadSimpleString(sourceContent, "TooltipFont", defaultTooltipFontName),
                        TooltipText = ReadTooltip(sourceContent, "TooltipText", ""),
                        TooltipTextColorName = ReadSimpleString(sourceContent, "TooltipTextColor", defaultTooltipTextColor),
                        BandHAlign =  bandsHAlign
                    };
                    result.Add(spriteBlock);
                }
                    break;
                // Reached by any EBlockType value that has no case above, such as a member added
                // to the enum later.
                default:
                    throw new Exception("Not implemented!");
            }
            return result;
        }
    }
}
