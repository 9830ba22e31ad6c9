/*
 * Lays out and draws rich text made of paragraphs whose data blocks (text, small images, spacers,
 * line starts, slide shows, sprite-sheet animations and carets) become drawables placed on wrapped
 * lines. PrepareLines turns each paragraph's blocks into DrawableLine entries through the
 * PrepareParahraphLines4* handlers, which share one running horizontal indent passed by ref and
 * start a new line when the next piece would pass maxTextWidth, then stacks the lines and returns
 * the total size. HAlign then shifts drawables horizontally, and GetVShift gives a vertical offset
 * for the whole block. CheckDrawables marks paragraphs and lines that meet the viewport, and
 * DrawRichText, which reads those marks, draws only the marked lines inside a scissor rectangle it
 * sets and then restores. The two shadow sizes are static state shared by every caller and changed
 * only through SetTextShadowSize.
 */
using System;
using System.Collections.Generic;
using Engine3DMono.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Exceptions;
using GuiCommons.RichText;
using GuiCommons.Types;
using GuiCommons.RichText.XML.FormattingBlocks;
using GuiCommons.RichText.Drawables;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.BitmapFonts;
using Engine3DMono.Types;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace Engine3DMono.Helpers.AdvTexts
{
    public static class TextHelper2
    {
        /// <summary>
        /// Horizontal pixel offset of the black outline copies drawn when a font has
        /// MustSimulateOutline set. When both sizes are 1 the outline is four diagonal copies; any
        /// other pair switches DrawText_SpriteFont and DrawText_DynamicSpriteFont to an eight-copy
        /// pattern. Being static, a change made through SetTextShadowSize affects every later draw
        /// from every caller.
        /// </summary>
        private static int _shadowSizeHorizontal = 1; // default 1, maybe 3
        /// <summary>
        /// Vertical counterpart of _shadowSizeHorizontal; SetTextShadowSize writes the same value
        /// to both, so they only differ if this class is edited.
        /// </summary>
        private static int _shadowSizeVertical = 1;   // default 1, maybe 3

        /// <summary>
        /// Glyph string measured with the caret's font to size the caret, so the caret is as wide
        /// as one such glyph at the font's scale rather than a fixed pixel count.
        /// </summary>
        private const string CHAR_TO_MEASURE_SPACE_WIDE = "w";

        /// <summary>
        /// Expects paragraphs whose Lines lists have not been filled yet: the handlers only append
        /// lines, so running this twice on the same paragraphs adds a second copy of the layout.
        /// The returned Size is the widest line by the sum of all paragraph heights, and the same
        /// widest value is also written into every paragraph's Width.
        /// </summary>
        public static Size PrepareLines(List<Paragraph> paragraphs, int maxTextWidth, EHorizontalAlignment hAlign)
        {
            for (int i = 0; i < paragraphs.Count; i++)
            {
                // Each paragraph is laid out independently starting at indent 0, because
                // PrepareParahraphLines declares its own indent local.
                PrepareParahraphLines(paragraphs[i], maxTextWidth, hAlign);
            }

            // The per-paragraph pass already set line sizes and bottom-aligned drawables; this
            // second pass adds each line's absolute DrawableTop and the shared paragraph width.
            return RecalculateRectangles(paragraphs, maxTextWidth, hAlign);
        }

        private static Size RecalculateRectangles(List<Paragraph> paragraphs, int maxTextWidth, EHorizontalAlignment hAlign)
        {
            int maxWidth = 0;
            int maxHeight = 0;
            int maxLineHeight;
            int maxLineWidth;

            int tmpHeight = 0;

            Paragraph paragraph;
            for (int i = 0; i < paragraphs.Count; i++)
            {
                paragraph = paragraphs[i];

                // Reset before summing so the height reflects only the current lines, not a value
                // left from the first pass in PrepareParahraphLines.
                paragraph.Height = 0;

                for (int x = 0; x < paragraph.Lines.Count; x++)
                {
                    maxLineHeight = 0;
                    maxLineWidth = 0;

                    DrawableLine line = paragraph.Lines[x];

                    for (int y = 0; y < line.Drawables.Count; y++)
                    {
                        IRTDrawable lcDrawable = line.Drawables[y];

                        if (lcDrawable.Height > maxLineHeight)
                        {
                            maxLineHeight = lcDrawable.Height;
                        }

                        maxLineWidth += lcDrawable.Width;
                    }

                    line.DrawableHeight = maxLineHeight;
                    line.DrawableWidth = maxLineWidth;

                    // Horizontal placement is carried by each drawable's Left (indent at layout
                    // time plus the HAlign shift), so the line itself stays at 0.
                    line.DrawableLeft = 0;
                    line.DrawableTop = tmpHeight;

                    tmpHeight += maxLineHeight;

                    if (line.DrawableWidth > maxWidth)
                    {
                        maxWidth = line.DrawableWidth;
                    }

                    paragraph.Height += maxLineHeight;
                }

                maxHeight += paragraph.Height;
            }

            // Every paragraph receives the widest line found across all paragraphs, not its own
            // widest line; CheckDrawables builds paragraph rectangles from this shared width.
            for (int i = 0; i < paragraphs.Count; i++)
            {
                paragraph = paragraphs[i];

                paragraph.Width = maxWidth;
            }

            return new Size(maxWidth, maxHeight);
        }

        /// <summary>
        /// Dispatches each data block to its handler in order, with all handlers sharing the local
        /// indent. Every handler except the text one is given the last line as its active line; the
        /// text handler reads the last line itself per word because splitting can add lines. After
        /// all blocks, a second pass sizes every line and bottom-aligns its drawables. Example: a
        /// line holding 24-tall text and a 16-tall image is 24 tall, the text gets Top 0 and the
        /// image Top 8, so both sit on the same bottom edge.
        /// </summary>
        private static void PrepareParahraphLines(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign)
        {
            DrawableLine lcLine;

            // Pixel x position where the next drawable starts on the current line; handlers
            // advance it by each piece's width and set it to 0 (or to the width of the piece that
            // opened a new line) when they start a line.
            int indent = 0;
            for (int i = 0; i < paragraph.DataBlocks.Count; i++)
            {
                // Guarantees a line exists before any handler reads Lines[Lines.Count - 1];
                // without it the first non-text block of an empty paragraph would index -1.
                if (paragraph.Lines.Count == 0)
                {
                    paragraph.Lines.Add(new DrawableLine());
                }

                switch (paragraph.DataBlocks[i].BlockType)
                {
                    case EBlockType.TBSmallTextBox:
                        // No active line is passed here: PrepareParahraphLines4SmallTextBox
                        // fetches the current last line for every word, since a word that wraps
                        // adds a new line the next word must use.
                        PrepareParahraphLines4SmallTextBox(paragraph, maxTextWidth, hAlign, (TextDataBlock)paragraph.DataBlocks[i], ref indent);
                        break;
                    case EBlockType.TBSmalImage:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4SmalImage(paragraph, maxTextWidth, hAlign, (ImageDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    case EBlockType.TBSpacerH:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4SpacerH(paragraph, maxTextWidth, hAlign, (SpacerHDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    case EBlockType.TBLineStart:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4LineStart(paragraph, maxTextWidth, hAlign, (LineStartDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    case EBlockType.TBSpacerV:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4SpacerV(paragraph, maxTextWidth, hAlign, (SpacerVDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    case EBlockType.TBSlideShow:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4SlideShow(paragraph, maxTextWidth, hAlign, (SlideShowDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    case EBlockType.TBSpriteSheetAni:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4SpriteSheetAni(paragraph, maxTextWidth, hAlign, (SpriteSheetAniDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    case EBlockType.TBCaret:
                        lcLine = paragraph.Lines[paragraph.Lines.Count - 1];

                        PrepareParahraphLines4Caret(paragraph, maxTextWidth, hAlign, (CaretDataBlock)paragraph.DataBlocks[i], ref indent, lcLine);
                        break;
                    default:
                        // Any block type not listed throws, so adding an EBlockType member needs a
                        // case and a handler here.
                        throw UnknowEnumMemberException.Create(paragraph.DataBlocks[i].BlockType);
                }
            }

            int maxLineHeight;
            int maxLineWidth;

            int tmpHeight = 0;

            // Runs after all blocks so every line, including ones added by wrapping, gets its
            // final height and width before drawables are aligned inside it.
            for (int x = 0; x < paragraph.Lines.Count; x++)
            {
                maxLineHeight = 0;
                maxLineWidth = 0;

                lcLine = paragraph.Lines[x];

                for (int y = 0; y < lcLine.Drawables.Count; y++)
                {
                    IRTDrawable lcDrawable = lcLine.Drawables[y];

                    if (lcDrawable.Height > maxLineHeight)
                    {
                        maxLineHeight = lcDrawable.Height;
                    }

                    maxLineWidth += lcDrawable.Width;
                }

                lcLine.DrawableHeight = maxLineHeight;
                lcLine.DrawableWidth = maxLineWidth;

                for (int y = 0; y < lcLine.Drawables.Count; y++)
                {
                    IRTDrawable lcDrawable = lcLine.Drawables[y];

                    // Bottom alignment: the offset is line height minus drawable height, so the
                    // tallest drawable gets 0 and shorter ones are pushed down to share its
                    // baseline edge.
                    lcDrawable.Top = maxLineHeight - lcDrawable.Height;
                }

                tmpHeight += maxLineHeight;
            }

            // Paragraph height is the sum of its line heights; RecalculateRectangles recomputes
            // the same value afterwards.
            paragraph.Height = tmpHeight;
        }

        /// <summary>
        /// Shifts drawables horizontally per line by adding an offset to Left, so it must run after
        /// PrepareLines and only once per layout; a second call shifts again. The line width is the
        /// sum of its drawables' widths. Drawables with an empty BandHAlign use the offset chosen
        /// by horizontalAlignment, others use the offset for their own BandHAlign. Example:
        /// maxTextWidth 300 and a 200-wide line give +0 for Left, +100 for Right and +50 for
        /// Center.
        /// </summary>
        public static void HAlign(List<Paragraph> paragraphs, int maxTextWidth, EHorizontalAlignment horizontalAlignment)
        {
            int lineWidth;

            int indentBase, indent1, indent2, indent3;

            Paragraph paragraph;
            for (int i = 0; i < paragraphs.Count; i++)
            {
                paragraph = paragraphs[i];

                for (int x = 0; x < paragraph.Lines.Count; x++)
                {
                    lineWidth = 0;

                    DrawableLine line = paragraph.Lines[x];

                    for (int y = 0; y < line.Drawables.Count; y++)
                    {
                        IRTDrawable lcDrawable = line.Drawables[y];

                        lineWidth += lcDrawable.Width;
                    }

                    indent1 = 0;
                    // indent1, indent2 and indent3 are the left, right and center offsets used by
                    // drawables that carry their own BandHAlign, computed from the same line width
                    // as the default.
                    indent2 = maxTextWidth - lineWidth;
                    // Integer division truncates: a free space of 101 pixels gives a center offset
                    // of 50.
                    indent3 = (maxTextWidth - lineWidth) / 2;

                    switch (horizontalAlignment)
                    {
                        case EHorizontalAlignment.Left:
                            indentBase = 0;
                            break;
                        case EHorizontalAlignment.Right:
                            // If a line is wider than maxTextWidth this difference is negative and
                            // the line moves left.
                            indentBase = maxTextWidth - lineWidth;
                            break;
                        case EHorizontalAlignment.Center:
                            indentBase = (maxTextWidth - lineWidth) / 2;
                            break;
                        default:
                            throw UnknowEnumMemberException.Create(horizontalAlignment);
                    }

                    for (int y = 0; y < line.Drawables.Count; y++)
                    {
                        IRTDrawable lcDrawable = line.Drawables[y];

                        if (lcDrawable != null)
                        {
                            if (string.IsNullOrEmpty(lcDrawable.BandHAlign))
                            {
                                lcDrawable.Left = lcDrawable.Left + indentBase;
                            }
                            else
                            {
                                // Enum.Parse with ignoreCase set accepts any casing of a member
                                // name; a string naming no member throws ArgumentException, while
                                // a numeric string parses to that number and, if it matches none
                                // of the three cases, leaves Left unchanged.
                                switch ((EHorizontalAlignment)Enum.Parse(typeof(EHorizontalAlignment), lcDrawable.BandHAlign.ToLowerInvariant(), true))
                                {
                                    case EHorizontalAlignment.Left:
                                        lcDrawable.Left = lcDrawable.Left + indent1;
                                        break;
                                    case EHorizontalAlignment.Right:
                                        lcDrawable.Left = lcDrawable.Left + indent2;
                                        break;
                                    case EHorizontalAlignment.Center:
                                        lcDrawable.Left = lcDrawable.Left + indent3;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places a sprite-sheet animation: if its Width fits at the current indent it joins the
        /// active line at Left = indent, otherwise it opens a new line at Left 0 and the indent
        /// becomes its width. Example: maxTextWidth 200, indent 150 and Width 64 give 214, so it
        /// wraps and indent becomes 64. A piece wider than maxTextWidth still goes on its own line
        /// at full size; nothing scales it down.
        /// </summary>
        private static void PrepareParahraphLines4SpriteSheetAni(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, SpriteSheetAniDataBlock smallAni, ref int indent, DrawableLine activeLine)
        {
            DrawableSpriteSheetAni aniDrawable;

            // Uses the block's declared Width; unlike images there is no -1 automatic sizing here.
            if (smallAni.Width + indent <= maxTextWidth)
            {
                aniDrawable = new DrawableSpriteSheetAni()
                   {
                       CM = smallAni.CM,
                       ResourceId = smallAni.ResourceId,
                       Rows = smallAni.Rows,
                       Columns = smallAni.Columns,
                       SpeedOfFrames = smallAni.SpeedOfFrames,
                       FlowOfFrames = smallAni.FlowOfFrames,
                       Width = smallAni.Width,
                       Height = smallAni.Height,

                       Left = indent,

                       LinkedAction = smallAni.LinkedAction,
                       IsActiveComponent = !string.IsNullOrEmpty(smallAni.LinkedAction),

                       TooltipText = smallAni.TooltipText,
                       TooltipFont = smallAni.TooltipFont,
                       TooltipTextColor = smallAni.TooltipTextColor,
                       HoverColor = smallAni.HoverColor,
                       TintColor = smallAni.TintColor,
                       VShift = smallAni.VShift,
                       HShift = smallAni.HShift,
                       BandHAlign = smallAni.BandHAlign,
                   };

                activeLine.Drawables.Add(aniDrawable);

                // This DrawableWidth is provisional; the second pass in PrepareParahraphLines
                // replaces it with the sum of the line's drawable widths.
                activeLine.DrawableWidth = indent;

                indent = indent + smallAni.Width;
            }
            else
            {
                // Reset before the initializer so Left below is 0 for the piece that starts the
                // new line.
                indent = 0;

                aniDrawable = new DrawableSpriteSheetAni()
                {
                    CM = smallAni.CM,
                    ResourceId = smallAni.ResourceId,
                    Rows = smallAni.Rows,
                    Columns = smallAni.Columns,
                    SpeedOfFrames = smallAni.SpeedOfFrames,
                    FlowOfFrames = smallAni.FlowOfFrames,
                    Width = smallAni.Width,
                    Height = smallAni.Height,

                    Left = indent,

                    LinkedAction = smallAni.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(smallAni.LinkedAction),

                    TooltipText = smallAni.TooltipText,
                    TooltipFont = smallAni.TooltipFont,
                    TooltipTextColor = smallAni.TooltipTextColor,
                    HoverColor = smallAni.HoverColor,
                    TintColor = smallAni.TintColor,
                    VShift = smallAni.VShift,
                    HShift = smallAni.HShift,
                    BandHAlign = smallAni.BandHAlign,
                };

                // The new line is appended last, so the next block's handler picks it up as its
                // active line through Lines[Lines.Count - 1].
                DrawableLine lcLine = new DrawableLine();
                lcLine.Drawables.Add(aniDrawable);
                lcLine.DrawableWidth = aniDrawable.Width;

                indent = aniDrawable.Width;

                paragraph.Lines.Add(lcLine);
            }
        }

        /// <summary>
        /// Same fit-or-wrap rule as the sprite-sheet handler, but the drawable keeps a frame range
        /// (FirstFrame to LastFrame) and a resource base name instead of a row and column grid.
        /// Example: maxTextWidth 300, indent 0, Width 120 fits and leaves indent at 120; a second
        /// 200-wide slide show then wraps onto a new line with indent 200.
        /// </summary>
        private static void PrepareParahraphLines4SlideShow(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, SlideShowDataBlock smallAni, ref int indent, DrawableLine activeLine)
        {
            DrawableSlideShow aniDrawable;

            if (smallAni.Width + indent <= maxTextWidth)
            {
                aniDrawable = new DrawableSlideShow()
                {
                    CM = smallAni.CM,
                    ResourceBaseName = smallAni.ResourceBaseName,
                    FirstFrame = smallAni.FirstFrame,
                    LastFrame = smallAni.LastFrame,
                    SpeedOfFrames = smallAni.SpeedOfFrames,
                    FlowOfFrames = smallAni.FlowOfFrames,
                    Width = smallAni.Width,
                    Height = smallAni.Height,

                    Left = indent,

                    LinkedAction = smallAni.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(smallAni.LinkedAction),

                    TooltipText = smallAni.TooltipText,
                    TooltipFont = smallAni.TooltipFont,
                    TooltipTextColor = smallAni.TooltipTextColor,
                    HoverColor = smallAni.HoverColor,
                    TintColor = smallAni.TintColor,
                    VShift = smallAni.VShift,
                    HShift = smallAni.HShift,
                    BandHAlign = smallAni.BandHAlign,
                };

                activeLine.Drawables.Add(aniDrawable);

                // Provisional width, overwritten when PrepareParahraphLines finishes sizing the
                // lines.
                activeLine.DrawableWidth = indent;

                indent = indent + smallAni.Width;
            }
            else
            {
                indent = 0;

                aniDrawable = new DrawableSlideShow()
                {
                    CM = smallAni.CM,
                    ResourceBaseName = smallAni.ResourceBaseName,
                    FirstFrame = smallAni.FirstFrame,
                    LastFrame = smallAni.LastFrame,
                    SpeedOfFrames = smallAni.SpeedOfFrames,
                    FlowOfFrames = smallAni.FlowOfFrames,
                    Width = smallAni.Width,
                    Height = smallAni.Height,

                    Left = indent,

                    LinkedAction = smallAni.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(smallAni.LinkedAction),

                    TooltipText = smallAni.TooltipText,
                    TooltipFont = smallAni.TooltipFont,
                    TooltipTextColor = smallAni.TooltipTextColor,
                    HoverColor = smallAni.HoverColor,
                    TintColor = smallAni.TintColor,
                    VShift = smallAni.VShift,
                    HShift = smallAni.HShift,
                    BandHAlign = smallAni.BandHAlign,
                };

                // Becomes the active line for the following blocks because it is now the last
                // element of paragraph.Lines.
                DrawableLine lcLine = new DrawableLine();
                lcLine.Drawables.Add(aniDrawable);
                lcLine.DrawableWidth = aniDrawable.Width;

                indent = aniDrawable.Width;

                paragraph.Lines.Add(lcLine);
            }
        }

        /// <summary>
        /// Sizes a caret from its font: width is the measured width of CHAR_TO_MEASURE_SPACE_WIDE
        /// and height is the font's line height, both at the font's configured scale. It then
        /// follows the same fit-or-wrap rule as the image and animation handlers, joining the
        /// active line at Left = indent or opening a new line at Left 0.
        /// </summary>
        private static void PrepareParahraphLines4Caret(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, CaretDataBlock caret, ref int indent, DrawableLine activeLine)
        {
            ICgFont font = Singleton.Instance.ContentManager.GetFont(caret.FontName);
            DrawableCaret caretDrawable;

            float fontScale = Singleton.Instance.ContentManager.GetFontScale(caret.FontName);
            // MeasureString multiplies by fontScale itself. Example: a raw measure of 10 pixels at
            // scale 1.5 gives a width of 15 after truncation to int.
            int width = (int)MeasureString(font, CHAR_TO_MEASURE_SPACE_WIDE, fontScale).X;
            // GetLineHeight also applies fontScale, so the caret is as tall as one scaled text
            // line.
            int height = GetLineHeight(font, fontScale);

            if (width + indent <= maxTextWidth)
            {
                caretDrawable = new DrawableCaret()
                {
                    Width = width,
                    Height = height,

                    Left = indent,

                    LinkedAction = caret.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(caret.LinkedAction),

                    TooltipText = caret.TooltipText,
                    TooltipFont = caret.TooltipFont,
                    TooltipTextColor = caret.TooltipTextColor,
                    HoverColor = caret.HoverColor,
                    FontName = caret.FontName,
                    ForeColor = caret.ForeColor,
                    FontScale = fontScale,
                    BandHAlign = caret.BandHAlign,
                };

                activeLine.Drawables.Add(caretDrawable);

                activeLine.DrawableWidth = indent;

                indent = indent + caret.Width;
            }
            else
            {
                indent = 0;

                caretDrawable = new DrawableCaret()
                {
                    Width = width,
                    Height = height,

                    Left = indent,

                    LinkedAction = caret.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(caret.LinkedAction),

                    TooltipText = caret.TooltipText,
                    TooltipFont = caret.TooltipFont,
                    TooltipTextColor = caret.TooltipTextColor,
                    HoverColor = caret.HoverColor,
                    FontName = caret.FontName,
                    ForeColor = caret.ForeColor,
                };

                DrawableLine lcLine = new DrawableLine();
                lcLine.Drawables.Add(caretDrawable);
                lcLine.DrawableWidth = caretDrawable.Width;

                indent = caretDrawable.Width;

                paragraph.Lines.Add(lcLine);
            }
        }

        /// <summary>
        /// Places a small image after resolving an optional icon name and any automatic size. A
        /// Width or Height of -1 means that side is derived from the source rectangle. The sized
        /// image then follows the fit-or-wrap rule: it joins the active line at Left = indent or
        /// opens a new line at Left 0. The data block itself is modified here, so later layouts of
        /// the same block see the resolved values.
        /// </summary>
        private static void PrepareParahraphLines4SmalImage(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, ImageDataBlock smallImage, ref int indent, DrawableLine activeLine)
        {
            DrawableImage imageDrawable;

            // Cheking Icon Support
            if (!string.IsNullOrEmpty(smallImage.Icon))
            {
                // Valued dentero de "SmallImage"
                GuiCommons.Types.Rectangle rect = TextureRectangles.Instance.GetRectangle(smallImage.Icon);
                string sourceAsset = TextureRectangles.Instance.GetSourceAsset(smallImage.Icon);

                string resourceId;
                // TryGetValue leaves resourceId null when the icon's source asset has no entry,
                // and that null is still stored as the block's ResourceId.
                Singleton.Instance.ContentManager.GuiTexturesTextures.TryGetValue(sourceAsset, out resourceId);

                // The icon lookup results are written back into the data block and Icon is
                // cleared, so a later layout of the same block skips the lookup and reuses the
                // stored resource and source rectangle.
                smallImage.ResourceId = resourceId;
                smallImage.CM = Singleton.Instance.ContentManager.GuiCM;
                smallImage.SrcX = rect.X;
                smallImage.SrcY = rect.Y;
                smallImage.SrcW = rect.Width;
                smallImage.SrcH = rect.Height;
                smallImage.Icon = "";
            }
            // -----------------------------

            if (smallImage.Width == -1 && smallImage.Height == -1)
            {
                // Both sides at -1: the image takes the source rectangle's own size.
                smallImage.Width = smallImage.SrcW;
                smallImage.Height = smallImage.SrcH;
            }
            else if (smallImage.Width == -1)
            {
                // Width derived from the given Height, keeping the source aspect ratio. Example:
                // Height 32 with a 64x128 source gives 32 * 64 / 128 = 16. The 1f factor makes the
                // arithmetic floating point so the product is not truncated before the division.
                float ratio = 1f * smallImage.Height * smallImage.SrcW / smallImage.SrcH;
                smallImage.Width = (int)ratio;
            }
            else if (smallImage.Height == -1)
            {
                float ratio = 1f * smallImage.Width * smallImage.SrcH / smallImage.SrcW;
                // Height derived from the given Width, keeping the aspect ratio. Example: Width 50
                // with a 100x40 source gives 50 * 40 / 100 = 20, truncated to int when the result
                // has a fraction.
                smallImage.Height = (int)ratio;
            }

            // The fit test uses the resolved Width, so an automatically sized image wraps on its
            // derived width.
            if (smallImage.Width + indent <= maxTextWidth)
            {
                imageDrawable = new DrawableImage()
                {
                    CM = smallImage.CM,
                    ResourceId = smallImage.ResourceId,
                    Width = smallImage.Width,
                    Height = smallImage.Height,

                    Left = indent,

                    LinkedAction = smallImage.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(smallImage.LinkedAction),

                    TooltipText = smallImage.TooltipText,
                    TooltipFont = smallImage.TooltipFont,
                    TooltipTextColor = smallImage.TooltipTextColor,
                    HoverColor = smallImage.HoverColor,
                    TintColor = smallImage.TintColor,
                    VShift = smallImage.VShift,
                    HShift = smallImage.HShift,
                    BandHAlign = smallImage.BandHAlign,
                };

                // The source rectangle selects the region of the texture to draw, which for icons
                // is the rectangle found by the lookup above.
                imageDrawable.SourceRectangle = new GuiCommons.Types.Rectangle(smallImage.SrcX, smallImage.SrcY, smallImage.SrcW, smallImage.SrcH);

                activeLine.Drawables.Add(imageDrawable);

                activeLine.DrawableWidth = indent;

                indent = indent + smallImage.Width;
            }
            else
            {
                indent = 0;

                imageDrawable = new DrawableImage()
                {
                    CM = smallImage.CM,
                    ResourceId = smallImage.ResourceId,
                    Width = smallImage.Width,
                    Height = smallImage.Height,

                    Left = indent,

                    LinkedAction = smallImage.LinkedAction,
                    IsActiveComponent = !string.IsNullOrEmpty(smallImage.LinkedAction),


                    TooltipText = smallImage.TooltipText,
                    TooltipFont = smallImage.TooltipFont,
                    TooltipTextColor = smallImage.TooltipTextColor,
                    HoverColor = smallImage.HoverColor,
                    TintColor = smallImage.TintColor,
                    VShift = smallImage.VShift,
                    HShift = smallImage.HShift,
                    BandHAlign = smallImage.BandHAlign,
                };

                imageDrawable.SourceRectangle = new GuiCommons.Types.Rectangle(smallImage.SrcX, smallImage.SrcY, smallImage.SrcW, smallImage.SrcH);

                DrawableLine lcLine = new DrawableLine();
                lcLine.Drawables.Add(imageDrawable);
                lcLine.DrawableWidth = imageDrawable.Width;

                indent = imageDrawable.Width;

                paragraph.Lines.Add(lcLine);
            }
        }

        /// <summary>
        /// Adds a horizontal gap only if it fits at the current indent. When it does not fit,
        /// nothing is added and indent is unchanged, so a gap that would cross the right edge is
        /// dropped rather than carried to a new line. Example: maxTextWidth 300, indent 280 and
        /// HDistance 30 give 310, so the gap disappears and the next piece is tested at 280.
        /// </summary>
        private static void PrepareParahraphLines4SpacerH(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, SpacerHDataBlock spacerH, ref int indent, DrawableLine activeLine)
        {
            if (spacerH.HDistance + indent <= maxTextWidth)
            {
                DrawableSpacerH lcSpacerH = new DrawableSpacerH()
                                      {
                                          HDistance = spacerH.HDistance,
                                          Left = indent,

                                          LinkedAction = spacerH.LinkedAction,
                                          IsActiveComponent = !string.IsNullOrEmpty(spacerH.LinkedAction),

                                          TooltipText = spacerH.TooltipText,
                                          TooltipFont = spacerH.TooltipFont,
                                          TooltipTextColor = spacerH.TooltipTextColor,
                                          HoverColor = spacerH.HoverColor,
                                          BandHAlign = spacerH.BandHAlign,
                                      };

                // Width is set so the gap counts in line widths, HAlign's line sums and the
                // bottom-alignment pass, even though drawing a spacer paints nothing.
                lcSpacerH.Width = spacerH.HDistance;

                activeLine.Drawables.Add(lcSpacerH);

                activeLine.DrawableWidth = indent;

                indent = indent + spacerH.HDistance;
            }
        }

        private static void PrepareParahraphLines4LineStart(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, LineStartDataBlock lineStart, ref int indent, DrawableLine activeLine)
        {
            // With indent 0 nothing has advanced the current line (a paragraph start, or a line
            // just opened by a wrap or spacer with no width yet), so no extra break is added.
            if (indent == 0)
            {
                return;
            }

            ICgFont font = Singleton.Instance.ContentManager.GetFont(lineStart.FontName);
            float fontScale = Singleton.Instance.ContentManager.GetFontScale(lineStart.FontName);

            // The break line's DrawableHeight comes from the font line height times
            // lineStart.Scale, but because the line holds no drawables the sizing pass in
            // PrepareParahraphLines later sets its height to 0.
            int heightChar1 = GetLineHeight(font, fontScale);

            activeLine.DrawableWidth = indent;
            // Resetting indent makes the next piece start at Left 0 on the line added below.
            indent = 0;

            DrawableLine drawableLineBreak = new DrawableLine()
            {
                DrawableWidth = 0,
                DrawableHeight = (int)(heightChar1 * lineStart.Scale),
            };

            paragraph.Lines.Add(drawableLineBreak);
        }

        /// <summary>
        /// Always adds two lines: one holding a spacer drawable whose Height is VDistance, which
        /// makes that line VDistance tall once lines are sized, and an empty line that becomes the
        /// active line for the blocks that follow. Content already on the current line stays there,
        /// the gap goes below it, and indent restarts at 0. Example: VDistance 40 inserts a
        /// 40-pixel-tall line; the empty line after it stays 0 tall unless later blocks fill it.
        /// </summary>
        private static void PrepareParahraphLines4SpacerV(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, SpacerVDataBlock spacerV, ref int indent, DrawableLine activeLine)
        {
            DrawableSpacerV spacerVDrawable = new DrawableSpacerV()
            {
                VDistance = spacerV.VDistance,
                Left = indent,

                LinkedAction = spacerV.LinkedAction,
                IsActiveComponent = !string.IsNullOrEmpty(spacerV.LinkedAction),

                TooltipText = spacerV.TooltipText,
                TooltipFont = spacerV.TooltipFont,
                TooltipTextColor = spacerV.TooltipTextColor,
                HoverColor = spacerV.HoverColor,

                Height = spacerV.VDistance,
                BandHAlign = spacerV.BandHAlign,
            };

            DrawableLine drawableLine = new DrawableLine();

            drawableLine.Drawables.Add(spacerVDrawable);
            drawableLine.DrawableWidth = spacerVDrawable.Width;

            paragraph.Lines.Add(drawableLine);

            drawableLine = new DrawableLine()
            {
                DrawableWidth = 0,
            };

            indent = 0;

            paragraph.Lines.Add(drawableLine);
        }

        /// <summary>
        /// Splits the text into tokens with ' ' and ':' kept as tokens of their own, then places
        /// each non-empty token through the word handler. Example: "Hi: you" gives "Hi", ":", " ",
        /// "you". Each word is given the current last line, re-read per word, because a wrapped
        /// word leaves a new line at the end of paragraph.Lines.
        /// </summary>
        private static void PrepareParahraphLines4SmallTextBox(Paragraph paragraph, int maxTextWidth, EHorizontalAlignment hAlign, TextDataBlock textBlock, ref int indent)
        {
            ICgFont font = Singleton.Instance.ContentManager.GetFont(textBlock.FontName);
            // Font-specific string measured in place of a single space token, so a space's width
            // follows this value instead of the font's ' ' glyph.
            string spaceChar = Singleton.Instance.ContentManager.GetFontSpace(textBlock.FontName);
            float fontScale = Singleton.Instance.ContentManager.GetFontScale(textBlock.FontName);

            string[] words = SplitString(font, textBlock.TextValue, new char[] { ' ', ':' }, true);

            if (paragraph.Lines.Count == 0)
            {
                paragraph.Lines.Add(new DrawableLine());
            }

            // Line height at the font's scale only; the word handler multiplies it by
            // textBlock.Scale for each text drawable's Height.
            int heightChar = GetLineHeight(font, fontScale);

            for (int iWord = 0; iWord <= words.Length - 1; iWord++)
            {
                string word = words[iWord];
                // Empty tokens, such as the trailing one SplitString_Variable returns when text
                // ends with a delimiter, are skipped so they add no zero-width drawables.
                if (string.IsNullOrEmpty(word))
                {
                    continue;
                }

                PrepareParahraphLines4SmallTextBox_Word(ref paragraph,
                                                        maxTextWidth,
                                                        hAlign,
                                                        textBlock,
                                                        ref indent,
                                                        word,
                                                        font,
                                                        spaceChar,
                                                        heightChar,
                                                        paragraph.Lines[paragraph.Lines.Count - 1]);
            }
        }








        //
        // =================================================================================================
        //
        //   MONOSPACE
        //
        //

        private static string[] SplitString(ICgFont font, string stringToSplit, char[] delimiters, bool delimiterAsWord)
        {
            // Both branches call SplitString_Variable, so monospace and other fonts are tokenised
            // by the same delimiter split.
            string[] arrayResult;

            if (IsMonospaceFont(font))
            {
                arrayResult = SplitString_Variable(stringToSplit, delimiters, delimiterAsWord);
            }
            else
            {
                arrayResult = SplitString_Variable(stringToSplit, delimiters, delimiterAsWord);
            }
            return arrayResult;
        }

        /// <summary>
        /// Splits into one string per character, ignoring the delimiters and the delimiterAsWord
        /// flag. Example: "ab c" gives "a", "b", " ", "c".
        /// </summary>
        public static string[] SplitString_Monospace(string stringToSplit, char[] delimiters, bool delimiterAsWord)
        {
            char[] chars = stringToSplit.ToCharArray();

            List<string> list = new List<string>();

            foreach (var item in chars)
            {
                list.Add(item.ToString());
            }

            string[] listArray = list.ToArray();
            return listArray;
        }

        /// <summary>
        /// Scans left to right; at each delimiter it emits the text since the previous delimiter if
        /// that text is not empty, and when delimiterAsWord is true also the delimiter itself as a
        /// one-character token. Without delimiterAsWord delimiters are dropped and runs of them
        /// yield nothing, so "a  b" gives "a", "b". The text after the last delimiter is always
        /// appended, which makes it an empty string for input that ends with a delimiter or is
        /// empty: "ab " gives "ab", " ", "".
        /// </summary>
        public static string[] SplitString_Variable(string stringToSplit, char[] delimiters, bool delimiterAsWord)
        {
            int pointerPos = -1;

            List<string> list = new List<string>();

            int lastIndex = -1;

            // Pre-increment starts the scan at index 0 and leaves pointerPos equal to the string
            // length when the loop ends, which the remainder check below relies on.
            while (++pointerPos < stringToSplit.Length)
            {
                foreach (char delimiter in delimiters)
                {
                    if (stringToSplit[pointerPos] == delimiter)
                    {
                        if (delimiterAsWord)
                        {
                            string substr = stringToSplit.Substring(lastIndex + 1, pointerPos - (lastIndex + 1));
                            lastIndex = pointerPos;

                            if (!string.IsNullOrEmpty(substr))
                            {
                                list.Add(substr);
                            }

                            list.Add(delimiter.ToString());
                            // break stops checking the remaining delimiters for this character
                            // once one has matched.
                            break;
                        }
                        else
                        {
                            string substr = stringToSplit.Substring(lastIndex + 1, pointerPos - (lastIndex + 1));
                            lastIndex = pointerPos;

                            if (string.IsNullOrEmpty(substr))
                            {
                                break;
                            }

                            list.Add(substr);
                            break;
                        }
                    }
                }
            }

            // lastIndex is at most length - 1 while pointerPos equals the length here, so the
            // remainder from lastIndex + 1 onward is appended.
            if (lastIndex != pointerPos)
            {
                string substr = stringToSplit.Substring(lastIndex + 1);

                list.Add(substr);
            }

            return list.ToArray();
        }

        /// <summary>
        /// A font counts as monospace only if its Name contains the lowercase text "mono"; the
        /// match is case-sensitive, so a name spelled with "Mono" is treated as variable width. A
        /// null font is treated as variable width.
        /// </summary>
        private static bool IsMonospaceFont(ICgFont font)
        {
            if (font == null)
            {
                return false;
            }
            else
                return font.Name.Contains("mono");
        }

        //
        // =================================================================================================
        //
        //   MeasureString
        //
        //

        private static Vector2 MeasureString(ICgFont font, string word)
        {
            // Looks the scale up by font.Name, so font must not be null here; font.Name on null
            // throws NullReferenceException.
            float scale = Singleton.Instance.ContentManager.GetFontScale(font.Name);

            return MeasureString(font, word, scale);
        }

        /// <summary>
        /// Takes the raw measure from the monospace estimate or the font's own MeasureString and
        /// multiplies both axes by scale. Example: a raw 40x20 measure at scale 1.5 gives 60x30.
        /// </summary>
        private static Vector2 MeasureString(ICgFont font, string word, float scale)
        {
            Vector2 measuredStringVector;

            if (IsMonospaceFont(font))
            {
                measuredStringVector = MeasureString_Monospace(font, word);
            }
            else
            {
                measuredStringVector = MeasureString_Variable(font, word);
            }

            return new Vector2(scale * measuredStringVector.X, scale * measuredStringVector.Y);
        }

        private static Vector2 MeasureString_Monospace(ICgFont font, string word)
        {
            // Uses an unscaled line height because MeasureString applies the scale afterwards.
            int lineHeight1 = GetLineHeight(font, 1f);

            // Estimates each character as half a line height wide. The product and division are
            // integer, so the fraction is dropped before conversion to float: line height 21 and
            // "abc" give 21 * 3 / 2 = 31, not 31.5.
            return new Vector2(lineHeight1 * word.Length / 2, lineHeight1);
        }

        private static Vector2 MeasureString_Variable(ICgFont font, string word)
        {
            // A null font measures as zero, so any text in it passes every fit test and adds no
            // width.
            if (font == null)
            {
                return new Vector2(0, 0);
            }
            else return font.MeasureString(word);
        }

        /// <summary>
        /// Places one token. An empty token becomes a zero-width text drawable on the active line.
        /// A token that fits at the current indent joins the active line. A token that does not fit
        /// there but fits on an empty line starts a new line. A token wider than a whole line is
        /// cut by character: the longest prefix that fits goes on the active line and the rest is
        /// placed recursively on a new line. paragraph is passed by ref, but only the object's
        /// Lines list is changed.
        /// </summary>
        private static void PrepareParahraphLines4SmallTextBox_Word(ref Paragraph paragraph,
                                                            int maxTextWidth,
                                                            EHorizontalAlignment hAlign,
                                                            TextDataBlock textBlock,
                                                            ref int indent,
                                                            string word,
                                                            ICgFont font,
                                                            string space,
                                                            int lineHeight,
                                                            DrawableLine activeLine)
        {
            DrawableLine lcLine;

            float textBlockFontScale = Singleton.Instance.ContentManager.GetFontScale(textBlock.FontName);
            // The drawable's effective scale is the font's configured scale times the block's own
            // Scale, and every measurement in this method uses that product.
            textBlockFontScale = textBlockFontScale * textBlock.Scale;

            Vector2 actualSpaceStringLength;

            // Callers skip empty tokens, so this branch is reached from the recursion below, when
            // the character split leaves nothing to place after it.
            if (string.IsNullOrEmpty(word))
            {
                DrawableText textDrawable = new DrawableText()
                                                {
                                                    FontName = textBlock.FontName,
                                                    ForeColor = textBlock.ForeColor,

                                                    TextValue = "",
                                                    Height = (int)(lineHeight * textBlock.Scale) + (int)(0 * textBlock.VShift),

                                                    Left = indent,

                                                    LinkedAction = textBlock.LinkedAction,
                                                    IsActiveComponent = !string.IsNullOrEmpty(textBlock.LinkedAction),

                                                    TooltipText = textBlock.TooltipText,
                                                    TooltipFont = textBlock.TooltipFont,
                                                    TooltipTextColor = textBlock.TooltipTextColor,
                                                    HoverColor = textBlock.HoverColor,

                                                    FontScale = textBlockFontScale,

                                                    TextVShift = textBlock.VShift,
                                                    BandHAlign = textBlock.BandHAlign,
                                                };

                textDrawable.Width = 0;

                activeLine.Drawables.Add(textDrawable);

                activeLine.DrawableWidth = indent;

                return;
            }

            // A single-space token is measured using the font's configured space string rather
            // than " " itself.
            if (word == " ")
            {
                actualSpaceStringLength = MeasureString(font, space, textBlockFontScale);
            }
            else
            {
                actualSpaceStringLength = MeasureString(font, word, textBlockFontScale);
            }

            // The fit test compares the float width with maxTextWidth before truncation. Example:
            // maxTextWidth 200, indent 180 and a 19.6-wide word give 199.6, so it fits; the
            // drawable's Width and the new indent then use the truncated 19.
            if (indent + actualSpaceStringLength.X <= maxTextWidth)
            {
                DrawableText textDrawable = new DrawableText()
                                                {
                                                    FontName = textBlock.FontName,
                                                    ForeColor = textBlock.ForeColor,

                                                    TextValue = word,
                                                    Height = (int)((lineHeight * textBlock.Scale) + (0 * textBlock.VShift)),

                                                    Left = indent,

                                                    LinkedAction = textBlock.LinkedAction,
                                                    IsActiveComponent = !string.IsNullOrEmpty(textBlock.LinkedAction),

                                                    TooltipText = textBlock.TooltipText,
                                                    TooltipFont = textBlock.TooltipFont,
                                                    TooltipTextColor = textBlock.TooltipTextColor,
                                                    HoverColor = textBlock.HoverColor,

                                                    FontScale = textBlockFontScale,

                                                    TextVShift = textBlock.VShift,
                                                    BandHAlign = textBlock.BandHAlign,
                                                };

                textDrawable.Width = (int)actualSpaceStringLength.X;

                activeLine.Drawables.Add(textDrawable);

                // Indent advances by the truncated width, so each word can start up to a pixel
                // earlier than its exact measured position.
                indent = indent + (int)actualSpaceStringLength.X;

                activeLine.DrawableWidth = indent;
            }
            else  // The WORD is Longer that the space left
            {
                // The token is no wider than a whole line, so the active line is closed and the
                // token starts a new line at Left 0.
                if (actualSpaceStringLength.X <= maxTextWidth)
                {
                    activeLine.DrawableWidth = indent;

                    indent = 0;

                    DrawableText textDrawable = new DrawableText()
                                                    {
                                                        FontName = textBlock.FontName,
                                                        ForeColor = textBlock.ForeColor,

                                                        TextValue = word,
                                                        Height = (int)(lineHeight * textBlock.Scale) + (int)(0 * textBlock.VShift),

                                                        Left = indent,

                                                        LinkedAction = textBlock.LinkedAction,
                                                        IsActiveComponent = !string.IsNullOrEmpty(textBlock.LinkedAction),

                                                        TooltipText = textBlock.TooltipText,
                                                        TooltipFont = textBlock.TooltipFont,
                                                        TooltipTextColor = textBlock.TooltipTextColor,
                                                        HoverColor = textBlock.HoverColor,

                                                        FontScale = textBlockFontScale,

                                                        TextVShift = textBlock.VShift,
                                                        BandHAlign = textBlock.BandHAlign,
                                                    };

                    textDrawable.Width = (int)actualSpaceStringLength.X;
                    textDrawable.Left = 0;

                    lcLine = new DrawableLine();

                    lcLine.Drawables.Add(textDrawable);

                    lcLine.DrawableWidth = textDrawable.Width;
                    lcLine.DrawableHeight = (int)((lineHeight * textBlock.Scale) + (0 * textBlock.VShift));

                    indent = textDrawable.Width;

                    // A space that would start a new line is kept as an empty, zero-width drawable
                    // with indent 0, so the wrapped line begins flush at the left instead of with
                    // a gap.
                    if (word == " ")
                    {
                        textDrawable.TextValue = "";
                        textDrawable.Width = 0;

                        lcLine.DrawableWidth = 0;

                        indent = 0;
                    }

                    // The new line is appended last, so the next word of this block is placed on
                    // it.
                    paragraph.Lines.Add(lcLine);
                }
                else // LongWord wider than a whole line
                {
                    // Character-split path: prefixes of growing length are measured until indent
                    // plus the prefix width passes maxTextWidth; the prefix one character shorter
                    // goes on the active line. Example: maxTextWidth 100, indent 0, 30-wide
                    // characters and "abcdef": at i = 4 the width is 120, so "abc" (90) is placed
                    // and "def" is placed recursively on a new line, where it fits.
                    string txtToAdd = null;

                    for (int i = 1; i <= word.Length; i++)
                    {
                        string tmpLeft = word.Substring(0, i);

                        Vector2 size = MeasureString(font, tmpLeft, textBlockFontScale);

                        if (indent + size.X > maxTextWidth)
                        {
                            tmpLeft = word.Substring(0, i - 1);
                            // Normally the remainder starts at the first character that did not
                            // fit. When even the first character overflows an empty line (i == 1
                            // and indent 0), the prefix is empty and that character is skipped, so
                            // each recursive call works on a shorter string and the recursion
                            // ends.
                            txtToAdd = (i > 1 || indent > 0) ? word.Substring(i - 1) : word.Substring(i);

                            size = MeasureString(font, tmpLeft, textBlockFontScale);

                            // The active line's width becomes the indent plus the width of the
                            // prefix actually placed, measured again for the shorter prefix.
                            activeLine.DrawableWidth = indent + (int)size.X;

                            DrawableText textDrawable = new DrawableText()
                                                            {
                                                                FontName = textBlock.FontName,
                                                                ForeColor = textBlock.ForeColor,

                                                                TextValue = tmpLeft,
                                                                Height = (int)(lineHeight * textBlock.Scale) + (int)(0 * textBlock.VShift),

                                                                Left = indent,

                                                                LinkedAction = textBlock.LinkedAction,
                                                                IsActiveComponent = !string.IsNullOrEmpty(textBlock.LinkedAction),

                                                                TooltipText = textBlock.TooltipText,
                                                                TooltipFont = textBlock.TooltipFont,
                                                                TooltipTextColor = textBlock.TooltipTextColor,
                                                                HoverColor = textBlock.HoverColor,

                                                                FontScale = textBlockFontScale,

                                                                TextVShift = textBlock.VShift,
                                                                BandHAlign = textBlock.BandHAlign,
                                                            };

                            textDrawable.Width = (int)size.X;

                            activeLine.Drawables.Add(textDrawable);

                            // The remainder goes on a fresh line, so it is placed from indent 0.
                            indent = 0;

                            break;
                        }
                    }

                    // txtToAdd stays null only if no prefix, the whole word included, crossed the
                    // limit; then nothing more is added for this word.
                    if (txtToAdd == null)
                    {
                        return;
                    }

                    lcLine = new DrawableLine();

                    // Appended before the recursive call so the call receives this empty line as
                    // its active line.
                    paragraph.Lines.Add(lcLine);

                    PrepareParahraphLines4SmallTextBox_Word(ref paragraph,
                                                            maxTextWidth,
                                                            hAlign,
                                                            textBlock,
                                                            ref indent,
                                                            txtToAdd,
                                                            font,
                                                            space,
                                                            lineHeight,
                                                            paragraph.Lines[paragraph.Lines.Count - 1]);
                }
            }
        }

        /// <summary>
        /// Returns the vertical offset that places the whole text inside a box of the given height,
        /// from the sum of paragraph heights. Example: height 200 and 150 pixels of text give 50
        /// for Bottom, 25 for Middle and 0 for Top; Middle truncates odd differences, and text
        /// taller than the box gives a negative offset that moves it up.
        /// </summary>
        public static int GetVShift(List<Paragraph> paragraphs, int height, EVerticalAlignment verticalAlign)
        {
            int totalRectanglesHeight = 0;

            for (int i = 0; i < paragraphs.Count; i++)
            {
                totalRectanglesHeight = totalRectanglesHeight + paragraphs[i].Height;
            }

            int indent = 0;

            switch (verticalAlign)
            {
                case EVerticalAlignment.Bottom:
                    indent = height - totalRectanglesHeight;
                    break;
                case EVerticalAlignment.Middle:
                    indent = (height - totalRectanglesHeight) / 2;
                    break;
                case EVerticalAlignment.Top:
                    indent = 0;
                    break;
                default:
                    throw UnknowEnumMemberException.Create(verticalAlign);
            }

            return indent;
        }

        /// <summary>
        /// Sets paragraph.DrawAble and line.IsDrawable by testing rectangles against
        /// containerViewport.Viewport; DrawRichText skips anything marked false, so this must run
        /// with the same x, y and vShift before drawing. Paragraph tops start at y + vShift +
        /// YSlide and advance by each paragraph's height; left edges are x + XSlide. A paragraph's
        /// width adds the Left of its first line's first drawable, which includes the shift applied
        /// by HAlign.
        /// </summary>
        public static void CheckDrawables(List<Paragraph> paragraphs, int x, int y, int width, int height, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, int vShift)
        {
            Paragraph paragraph;

            int left, top;

            int offsetY = vShift;

            GuiCommons.Types.Rectangle paragraphRectangle;

            //Hide paragraphs out of clipping region
            GuiCommons.Types.Rectangle drawClippingRectangle = containerViewport.Viewport;

            for (int i = 0; i < paragraphs.Count; i++)
            {
                paragraph = paragraphs[i];

                //position fix on the clipping region
                left = x + containerViewport.XSlide;
                // offsetY starts at vShift and grows by each paragraph's Height, giving the
                // paragraph's top edge within the text block.
                top = y + offsetY + containerViewport.YSlide;

                int paraRecLeft = 0;
                int paraRecTop = 0;
                int paraRecWidth = 0;

                // Only the first line's first drawable supplies the paragraph rectangle's extra
                // width; a paragraph whose first line is empty gets 0.
                if (paragraph.Lines.Count > 0 && paragraph.Lines[0].Drawables.Count > 0)
                {
                    paraRecLeft = paragraph.Lines[0].Drawables[0].Left;
                }

                paragraphRectangle = new GuiCommons.Types.Rectangle(left, top, paraRecLeft + paragraph.Width, paragraph.Height);

                if (paragraphRectangle.Intersects(drawClippingRectangle))
                {
                    paragraph.DrawAble = true;
                }
                else
                {
                    paragraph.DrawAble = false;
                }

                //Hide lines out of clipping region
                for (int l = 0; l < paragraph.Lines.Count; l++)
                {
                    DrawableLine line = paragraph.Lines[l];

                    if (line.Drawables.Count > 0)
                    {
                        // paraRecWidth is declared outside the paragraph loop, so a line without
                        // drawables reuses the value from the last line that had one.
                        paraRecWidth = line.Drawables[0].Left;
                    }

                    // DrawableTop is already measured from the top of the whole text, so the
                    // paragraph offset is subtracted back out: the line top works out to y +
                    // YSlide + vShift + DrawableTop. Example: vShift 10, paragraph offset 60 and
                    // DrawableTop 80 give y + YSlide + 90.
                    var lineRectangle = new GuiCommons.Types.Rectangle(left + line.DrawableLeft, top + line.DrawableTop - offsetY + vShift, paraRecWidth + line.DrawableWidth, line.DrawableHeight);
                    if (lineRectangle.Intersects(drawClippingRectangle))
                    {
                        line.IsDrawable = true;
                    }
                    else
                    {
                        line.IsDrawable = false;
                    }
                }

                // The next paragraph starts below this one.
                offsetY = offsetY + paragraph.Height;
            }
        }

        /// <summary>
        /// Draws only paragraphs and lines that CheckDrawables marked as visible, one line at a
        /// time, between setting a scissor rectangle for the viewport and restoring the previous
        /// one. The clipping rectangle handed to the line drawers is read after the new scissor is
        /// set, so it holds the clipped area, not the original one.
        /// </summary>
        public static void DrawRichText(List<Paragraph> paragraphs, int x, int y, int width, int height, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, int vShift)
        {
            SpriteBatch spriteBatch = Singleton.Instance.SpriteBatch;

            Rectangle newClippingRectangle = SetNewScissorRectangle(containerViewport);

            Microsoft.Xna.Framework.Rectangle currentRect = spriteBatch.GraphicsDevice.ScissorRectangle;

            GuiCommons.Types.Rectangle drawClippingRectangle = new GuiCommons.Types.Rectangle(currentRect.X, currentRect.Y, currentRect.Width, currentRect.Height);

            for (int p = 0; p < paragraphs.Count; p++)
            {
                Paragraph paragraph = paragraphs[p];
                if (!paragraph.DrawAble)
                {
                    continue;
                }

                for (int l = 0; l < paragraph.Lines.Count; l++)
                {
                    DrawableLine line = paragraph.Lines[l];
                    if (!line.IsDrawable)
                    {
                        continue;
                    }

                    DrawText_Line(spriteBatch, line, x, y, width, height, verticalAlign, containerViewport, vShift, drawClippingRectangle);
                }
            }

            // Puts back the scissor rectangle that was in place before this call.
            RestoreScissorRectangle(newClippingRectangle);
        }

        /// <summary>
        /// Maps containerViewport.Viewport from a 1920x1080 virtual space onto the current scissor
        /// rectangle using one uniform scale, the smaller of the width and height ratios, and
        /// centres the scaled space along the other axis. Example: a 2560x1080 scissor gives ratios
        /// 1.333 and 1.0, so scale 1.0 and a horizontal offset of (2560 - 1920) / 2 = 320; a
        /// viewport at (100, 50) sized 400x300 becomes (X + 420, Y + 50, 400, 300). Returns the
        /// previous rectangle so the caller can restore it.
        /// </summary>
        private static Rectangle SetNewScissorRectangle(ContainerViewport containerViewport)
        {
            SpriteBatch spriteBatch = Singleton.Instance.SpriteBatch;

            // Saving current scissor settings.
            Rectangle currentRect = spriteBatch.GraphicsDevice.ScissorRectangle;

            const int virtualWidth = 1920;
            const int virtualHeight = 1080;

            double widthRatio;
            double heightRatio;

            double diffWidthToCenter;
            double diffHeightToCenter;

            // The 1f factor turns the integer division into floating point, so a 1280-wide scissor
            // gives 0.667 rather than 0.
            widthRatio = 1f * spriteBatch.GraphicsDevice.ScissorRectangle.Width / virtualWidth;
            heightRatio = 1f * spriteBatch.GraphicsDevice.ScissorRectangle.Height / virtualHeight;

            double usedRatio;

            if (widthRatio > heightRatio)
            {
                usedRatio = heightRatio;

                diffWidthToCenter = (double)spriteBatch.GraphicsDevice.ScissorRectangle.Width - ((double)usedRatio * (double)virtualWidth);
                diffWidthToCenter = diffWidthToCenter / 2;

                diffHeightToCenter = 0.0;
            }
            else
            {
                usedRatio = widthRatio;

                diffWidthToCenter = 0.0;

                diffHeightToCenter = (double)spriteBatch.GraphicsDevice.ScissorRectangle.Height - ((double)usedRatio * (double)virtualHeight);
                diffHeightToCenter = diffHeightToCenter / 2;
            }
            // -----------

            Rectangle newClippingRectangle = new Rectangle(currentRect.X + (int)(usedRatio * containerViewport.Viewport.Left + diffWidthToCenter), currentRect.Y + (int)(usedRatio * containerViewport.Viewport.Top + diffHeightToCenter), (int)(usedRatio * containerViewport.Viewport.Width), (int)(usedRatio * containerViewport.Viewport.Height));

            // The new scissor replaces the current one on the shared graphics device for every
            // later draw until RestoreScissorRectangle runs.
            spriteBatch.GraphicsDevice.ScissorRectangle = newClippingRectangle;

            return currentRect;
        }

        private static void RestoreScissorRectangle(Rectangle currentRect)
        {
            Singleton.Instance.SpriteBatch.GraphicsDevice.ScissorRectangle = currentRect;
        }

        /// <summary>
        /// Dispatches each drawable of a line to its draw method by DrawableType; an unknown type
        /// throws. Positions come from each drawable's own Left and Top plus the line's
        /// DrawableTop; pieceLeft is passed along by ref, but only the text drawer adds to it and
        /// no shown drawer reads it for placement. SpacerH, SpacerV and LineStart drawables draw
        /// nothing.
        /// </summary>
        private static void DrawText_Line(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
            int pieceLeft = 0;

            for (int piece = 0; piece < line.Drawables.Count; piece++)
            {
                switch (line.Drawables[piece].DrawableType)
                {
                    case EDrawableType.Text:
                        DrawText_Line_Text(spriteBatch,
                                           line,
                                           x,
                                           y,
                                           width,
                                           height,
                                           ref pieceLeft,
                                           verticalAlign,
                                           containerViewport,
                                           (DrawableText)line.Drawables[piece],
                                           vShift,
                                           clippingRect);
                        break;
                    case EDrawableType.Image:
                        DrawText_Line_SmallImage(spriteBatch,
                                                 line,
                                                 x,
                                                 y,
                                                 width,
                                                 height,
                                                 ref pieceLeft,
                                                 verticalAlign,
                                                 containerViewport,
                                                 (DrawableImage)line.Drawables[piece],
                                                 vShift,
                                                 clippingRect);
                        break;
                    case EDrawableType.SpacerH:
                        DrawText_Line_SapcerH(spriteBatch,
                                              line,
                                              x,
                                              y,
                                              width,
                                              height,
                                              ref pieceLeft,
                                              verticalAlign,
                                              containerViewport,
                                              (DrawableSpacerH)line.Drawables[piece],
                                              vShift,
                                              clippingRect);
                        break;
                    case EDrawableType.LineStart:
                        DrawText_Line_LineStart(spriteBatch,
                                                line,
                                                x,
                                                y,
                                                width,
                                                height,
                                                ref pieceLeft,
                                                verticalAlign,
                                                containerViewport,
                                                (DrawableLineStart)line.Drawables[piece],
                                                vShift,
                                                clippingRect);
                        break;
                    case EDrawableType.SpacerV:
                        DrawText_Line_SapcerV(spriteBatch,
                                              line,
                                              x,
                                              y,
                                              width,
                                              height,
                                              ref pieceLeft,
                                              verticalAlign,
                                              containerViewport,
                                              (DrawableSpacerV)line.Drawables[piece],
                                              vShift,
                                              clippingRect);
                        break;
                    case EDrawableType.Caret:
                        DrawText_Line_Caret(spriteBatch,
                                            line,
                                            x,
                                            y,
                                            width,
                                            height,
                                            ref pieceLeft,
                                            verticalAlign,
                                            containerViewport,
                                            (DrawableCaret)line.Drawables[piece],
                                            vShift,
                                            clippingRect);
                        break;
                    case EDrawableType.SlideShow:
                        DrawText_Line_SlideShow(spriteBatch,
                                                line,
                                                x,
                                                y,
                                                width,
                                                height,
                                                ref pieceLeft,
                                                verticalAlign,
                                                containerViewport,
                                                (DrawableSlideShow)line.Drawables[piece],
                                                vShift,
                                                clippingRect);
                        break;
                    case EDrawableType.SpriteSheetAni:
                        DrawText_Line_SpriteSheetAni(spriteBatch,
                                                     line,
                                                     x,
                                                     y,
                                                     width,
                                                     height,
                                                     ref pieceLeft,
                                                     verticalAlign,
                                                     containerViewport,
                                                     (DrawableSpriteSheetAni)line.Drawables[piece],
                                                     vShift,
                                                     clippingRect);
                        break;
                    default:
                        throw UnknowEnumMemberException.Create(line.Drawables[piece].DrawableType);
                }
            }
        }

        /// <summary>
        /// Sets both outline offsets to the same value for all later text draws; 1 keeps the four
        /// diagonal copies, any other value selects the eight-copy pattern.
        /// </summary>
        public static void SetTextShadowSize(int shadowSize)
        {
            _shadowSizeHorizontal = shadowSize;
            _shadowSizeVertical = shadowSize;
        }

        /// <summary>
        /// Draws one text drawable at x + XSlide + Left and y + DrawableTop + YSlide + Top + vShift
        /// + TextVShift, picks the font path by the font's type, and stores the drawn rectangle in
        /// DrawingRectangle. Example: x 10, XSlide 5 and Left 40 put the text at 55 horizontally.
        /// When the drawable is hovered the fore colour is replaced by the hover colour, which is
        /// White if HoverColor is empty.
        /// </summary>
        private static void DrawText_Line_Text(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableText textBlock, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
            Vector2 position = new Vector2(x + containerViewport.XSlide + textBlock.Left, y + line.DrawableTop + containerViewport.YSlide + textBlock.Top + vShift + textBlock.TextVShift);
            Color foreColorXna = new Color(textBlock.ForeColor.R, textBlock.ForeColor.G, textBlock.ForeColor.B, textBlock.ForeColor.A);

            ICgFont font = Singleton.Instance.ContentManager.GetFont(textBlock.FontName);

            // Hover checks
            GuiCommons.Types.Color finalFontColorHover = GuiCommons.Types.Color.White;

            if (!string.IsNullOrEmpty(textBlock.HoverColor))
            {
                // HoverColor starting with "#" is read as hex; any other text is matched
                // case-insensitively against KnownColor names, and a name that does not parse is
                // replaced by a fixed fallback value before building the colour.
                if (textBlock.HoverColor.StartsWith("#"))
                {
                    finalFontColorHover = GuiCommons.Types.ColorHelper.ConvertFromHex(textBlock.HoverColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(textBlock.HoverColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    finalFontColorHover = new GuiCommons.Types.Color(knownColor);
                }
            }

            Color frcXnaHovering = new Color(finalFontColorHover.R, finalFontColorHover.G, finalFontColorHover.B, finalFontColorHover.A);

            if (textBlock.Hovered)
            {
                foreColorXna = frcXnaHovering;
            }
            // =============
            //  DRAWS TEXT
            // =============
            string textToPrint = textBlock.TextValue;

            EFontType fontType;

            // A missing font takes the Sprite path, which draws nothing when the font is null, so
            // the text is skipped but its rectangle is still recorded.
            if (font == null)
            {
                fontType = EFontType.Sprite;
            }
            else
            {
                fontType = font.FontType;
            }

            switch (fontType)
            {
                case EFontType.Sprite:
                    DrawText_SpriteFont(spriteBatch, textBlock, position, foreColorXna, font, textToPrint);
                    break;
                case EFontType.Bitmap:
                    DrawText_BitmapFont(spriteBatch, textBlock, position, foreColorXna, font, textToPrint);
                    break;
                case EFontType.Dynamic:
                    DrawText_DynamicSpriteFont(spriteBatch, textBlock, position, foreColorXna, font, textToPrint);
                    break;
                default:
                    throw UnknowEnumMemberException.Create(fontType);
            }


            // Adds this piece's width to the running pieceLeft owned by DrawText_Line.
            pieceLeft = pieceLeft + textBlock.Width;

            // =============
            //  GET TEXT RECTANGLE POSITION
            // ============
            int textXPostion = x + textBlock.Left;
            // The stored rectangle omits TextVShift, so it can sit TextVShift pixels away
            // vertically from where the glyphs were drawn.
            int textYPostion = y + line.DrawableTop + textBlock.Top + vShift;
            GuiCommons.Types.Rectangle textRectangle = new GuiCommons.Types.Rectangle(textXPostion, textYPostion, textBlock.Width, textBlock.Height);

            GuiCommons.Types.Rectangle txtDrawingRectangle = new GuiCommons.Types.Rectangle(textRectangle.X + containerViewport.XSlide, textRectangle.Y + containerViewport.YSlide, textRectangle.Width, textRectangle.Height);
            textBlock.DrawingRectangle = txtDrawingRectangle;
            // ===============
        }

        /// <summary>
        /// Draws a black outline by repeating the text in black at small offsets before drawing it
        /// in its colour. With both sizes 1 the copies sit at (±1, ±1). Otherwise they sit at (±h,
        /// 0) and (0, ±v) plus four diagonals at half size with integer division: size 3 gives
        /// diagonals at (±1, ±1), and size 1 on one axis with another size on the other gives 0
        /// there. The copies use layer depth 1 and the text 0; these only matter under a
        /// depth-sorting SpriteBatch mode, otherwise the text is on top because it is drawn last.
        /// </summary>
        private static void DrawText_SpriteFont(SpriteBatch spriteBatch, DrawableText textBlock, Vector2 position, Color foreColorXna, ICgFont font, string textToPrint)
        {
            //traccia contorno nero al font
            //  FONT SHADOW
            Vector2 shad = Vector2.Zero;
            Color black = Color.Black;

            if (font != null && font.MustSimulateOutline)
            {
                int uno = _shadowSizeHorizontal; // default 1, maybe 3
                int due = _shadowSizeVertical;   // default 1, maybe 3

                if (_shadowSizeHorizontal == 1 && _shadowSizeVertical == 1)
                {
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(uno, due), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(-uno, due), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(-uno, -due), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(uno, -due), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                }
                else
                {
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(uno, 0), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(-uno, 0), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(0, due), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(0, -due), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);

                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(uno / 2, due / 2), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(-uno / 2, due / 2), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(uno / 2, -due / 2), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                    spriteBatch.DrawString(font.SpriteFont, textToPrint, position + new Vector2(-uno / 2, -due / 2), black, 0, shad, textBlock.FontScale, SpriteEffects.None, 1);
                }
            }
            // -----------

            if (font != null)
            {
                spriteBatch.DrawString(font.SpriteFont, textToPrint, position, foreColorXna, 0, shad, textBlock.FontScale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Same outline pattern as DrawText_SpriteFont but through the dynamic font's own
        /// DrawString, which is called without a scale, so textBlock.FontScale is not applied on
        /// this path.
        /// </summary>
        private static void DrawText_DynamicSpriteFont(SpriteBatch spriteBatch, DrawableText textBlock, Vector2 position, Color foreColorXna, ICgFont font, string textToPrint)
        {
            //traccia contorno nero al font
            //  FONT SHADOW
            Vector2 shad = Vector2.Zero;
            Color black = Color.Black;

            if (font != null && font.MustSimulateOutline)
            {
                int uno = _shadowSizeHorizontal; // default 1, maybe 3
                int due = _shadowSizeVertical;   // default 1, maybe 3

                if (_shadowSizeHorizontal == 1 && _shadowSizeVertical == 1)
                {
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(uno, due), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(-uno, due), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(-uno, -due), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(uno, -due), black);
                }
                else
                {
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(uno, 0), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(-uno, 0), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(0, due), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(0, -due), black);

                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(uno / 2, due / 2), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(-uno / 2, due / 2), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(uno / 2, -due / 2), black);
                    font.DynamicFont.DrawString(spriteBatch, textToPrint, position + new Vector2(-uno / 2, -due / 2), black);
                }
            }
            // -----------

            if (font != null)
            {
                // The text is drawn after the black copies so it covers them.
                font.DynamicFont.DrawString(spriteBatch, textToPrint, position, foreColorXna);
            }
        }

        /// <summary>
        /// Bitmap fonts get no outline. font is used directly; a null font never reaches here
        /// because DrawText_Line_Text routes it to the Sprite path.
        /// </summary>
        private static void DrawText_BitmapFont(SpriteBatch spriteBatch, DrawableText textBlock, Vector2 position, Color foreColorXna, ICgFont font, string textToPrint)
        {
            spriteBatch.DrawString(font.BitmapFont, textToPrint, position, foreColorXna, 0, new Vector2(0), textBlock.FontScale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Vertical spacers paint nothing; their effect is the Height they give their line during
        /// layout.
        /// </summary>
        private static void DrawText_Line_SapcerV(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableSpacerV lcSpacerV, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
        }

        /// <summary>
        /// Horizontal spacers paint nothing; their effect is the Width they add during layout and
        /// alignment.
        /// </summary>
        private static void DrawText_Line_SapcerH(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableSpacerH lcSpacerH, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
        }

        /// <summary>
        /// Line starts paint nothing; they only end a line during layout.
        /// </summary>
        private static void DrawText_Line_LineStart(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableLineStart lcLineStart, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
        }

        /// <summary>
        /// Draws an image region with a tint colour and optional hover colour, both parsed like the
        /// text hover colour. HSHIFT is negated and then subtracted, so the image moves right by
        /// HShift, while VShift is subtracted and moves it up. Example: HShift 4 and VShift 2 place
        /// it at x + Left + 4 and y + DrawableTop + Top + vShift - 2. DrawingRectangle adds the
        /// viewport slides, while General.DrawSprite gets the rectangle without them together with
        /// the viewport.
        /// </summary>
        private static void DrawText_Line_SmallImage(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableImage lcImage, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
            string contentManagerName = lcImage.CM;
            string resId = lcImage.ResourceId;

            // Hover effects
            GuiCommons.Types.Color finalFontColorHover = GuiCommons.Types.Color.White;

            if (!string.IsNullOrEmpty(lcImage.HoverColor))
            {
                if (lcImage.HoverColor.StartsWith("#"))
                {
                    finalFontColorHover = GuiCommons.Types.ColorHelper.ConvertFromHex(lcImage.HoverColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcImage.HoverColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    finalFontColorHover = new GuiCommons.Types.Color(knownColor);
                }
            }
            // -----------

            // Tinting the image
            GuiCommons.Types.Color tintColor = GuiCommons.Types.Color.White;

            if (!string.IsNullOrEmpty(lcImage.TintColor))
            {
                if (lcImage.TintColor.StartsWith("#"))
                {
                    tintColor = GuiCommons.Types.ColorHelper.ConvertFromHex(lcImage.TintColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcImage.TintColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    tintColor = new GuiCommons.Types.Color(knownColor);
                }
            }
            // -----------

            // SHIFT
            int VSHIFT = lcImage.VShift;
            int HSHIFT = -lcImage.HShift;

            int imageXPostion = x + lcImage.Left - HSHIFT;
            int imageYPostion = y + line.DrawableTop + lcImage.Top + vShift - VSHIFT;
            GuiCommons.Types.Rectangle imageRectangle = new GuiCommons.Types.Rectangle(imageXPostion, imageYPostion, lcImage.Width, lcImage.Height);

            GuiCommons.Types.Rectangle imgDrawingRectangle = new GuiCommons.Types.Rectangle(imageRectangle.X + containerViewport.XSlide, imageRectangle.Y + containerViewport.YSlide, imageRectangle.Width, imageRectangle.Height);
            GuiCommons.Types.Rectangle sourceRectangle = lcImage.SourceRectangle;
            lcImage.DrawingRectangle = imgDrawingRectangle;


            // Hovering replaces the tint with the hover colour, which defaults to White, so a
            // tinted image without a HoverColor is drawn untinted while hovered.
            if (lcImage.Hovered)
            {
                tintColor = finalFontColorHover;
            }
            // -----------

            General.DrawSprite(contentManagerName, resId, tintColor, 0, imageRectangle, sourceRectangle, containerViewport);
        }

        /// <summary>
        /// Draws the slide show's current frame as a whole texture, using the same colour parsing,
        /// shift rules and rectangle bookkeeping as the image drawer. Only the frame id comes from
        /// the drawable's state at draw time, so the animation advances elsewhere and this method
        /// draws whatever frame is current.
        /// </summary>
        private static void DrawText_Line_SlideShow(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableSlideShow lcAni, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
            string contentManagerName = lcAni.CM;
            string resId = lcAni.CurrentFrame;


            GuiCommons.Types.Color finalFontColorHover = GuiCommons.Types.Color.White;
            if (!string.IsNullOrEmpty(lcAni.HoverColor))
            {
                if (lcAni.HoverColor.StartsWith("#"))
                {
                    finalFontColorHover = GuiCommons.Types.ColorHelper.ConvertFromHex(lcAni.HoverColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcAni.HoverColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    finalFontColorHover = new GuiCommons.Types.Color(knownColor);
                }
            }


            // Tinting the image
            GuiCommons.Types.Color tintColor = GuiCommons.Types.Color.White;
            if (!string.IsNullOrEmpty(lcAni.TintColor))
            {
                if (lcAni.TintColor.StartsWith("#"))
                {
                    tintColor = GuiCommons.Types.ColorHelper.ConvertFromHex(lcAni.TintColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcAni.TintColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    tintColor = new GuiCommons.Types.Color(knownColor);
                }
            }
            // -----------

            // SHIFT
            int VSHIFT = lcAni.VShift;
            int HSHIFT = -lcAni.HShift;

            //Posizionamento ani
            int imageXPostion = x + lcAni.Left - HSHIFT;
            int imageYPostion = y + line.DrawableTop + lcAni.Top + vShift - VSHIFT;
            GuiCommons.Types.Rectangle imageRectangle = new GuiCommons.Types.Rectangle(imageXPostion, imageYPostion, lcAni.Width, lcAni.Height);

            GuiCommons.Types.Rectangle imgDrawingRectangle = new GuiCommons.Types.Rectangle(imageRectangle.X + containerViewport.XSlide, imageRectangle.Y + containerViewport.YSlide, imageRectangle.Width, imageRectangle.Height);
            lcAni.DrawingRectangle = imgDrawingRectangle;


            if (lcAni.Hovered)
            {
                // As with images, hovering swaps the tint for the hover colour, which is White
                // when HoverColor is empty.
                tintColor = finalFontColorHover;
            }
            // -----------

            General.DrawSpriteFromFullTexture(contentManagerName, resId, tintColor, 0, imageRectangle, containerViewport);
        }



        /// <summary>
        /// Draws one tile of a sprite sheet: CurrentTile picks the tile and the Columns by Rows
        /// grid tells General.DrawSpriteFromTextureTile how the texture is divided. Colours, shifts
        /// and DrawingRectangle follow the image drawer.
        /// </summary>
        private static void DrawText_Line_SpriteSheetAni(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableSpriteSheetAni lcAni, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
            string contentManagerName = lcAni.CM;
            string resId = lcAni.CurrentFrame;

            // unique CODE
            GuiCommons.Types.Point tileToDraw = lcAni.CurrentTile;
            // The grid is packed with columns as X and rows as Y, the same order as a tile's X and
            // Y.
            GuiCommons.Types.Point construction = new GuiCommons.Types.Point(lcAni.Columns, lcAni.Rows);

            // Hover effects
            GuiCommons.Types.Color finalFontColorHover = GuiCommons.Types.Color.White;

            if (!string.IsNullOrEmpty(lcAni.HoverColor))
            {
                if (lcAni.HoverColor.StartsWith("#"))
                {
                    finalFontColorHover = GuiCommons.Types.ColorHelper.ConvertFromHex(lcAni.HoverColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcAni.HoverColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    finalFontColorHover = new GuiCommons.Types.Color(knownColor);
                }
            }
            // -----------

            // Tinting the image
            GuiCommons.Types.Color tintColor = GuiCommons.Types.Color.White;

            if (!string.IsNullOrEmpty(lcAni.TintColor))
            {
                if (lcAni.TintColor.StartsWith("#"))
                {
                    tintColor = GuiCommons.Types.ColorHelper.ConvertFromHex(lcAni.TintColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcAni.TintColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    tintColor = new GuiCommons.Types.Color(knownColor);
                }
            }
            // -----------

            // SHIFT
            int VSHIFT = lcAni.VShift;
            int HSHIFT = -lcAni.HShift;

            int imageXPostion = x + lcAni.Left - HSHIFT;
            int imageYPostion = y + line.DrawableTop + lcAni.Top + vShift - VSHIFT;
            GuiCommons.Types.Rectangle imageRectangle = new GuiCommons.Types.Rectangle(imageXPostion, imageYPostion, lcAni.Width, lcAni.Height);

            GuiCommons.Types.Rectangle imgDrawingRectangle = new GuiCommons.Types.Rectangle(imageRectangle.X + containerViewport.XSlide, imageRectangle.Y + containerViewport.YSlide, imageRectangle.Width, imageRectangle.Height);
            lcAni.DrawingRectangle = imgDrawingRectangle;


            if (lcAni.Hovered)
            {
                tintColor = finalFontColorHover;
            }
            // -----------

            General.DrawSpriteFromTextureTile(contentManagerName, resId, tileToDraw, construction, tintColor, 0, imageRectangle, containerViewport);
        }



        /// <summary>
        /// Draws the caret as a solid rectangle from the pixel texture in ForeColor with the
        /// drawable's Transparency, switching to the hover colour (White by default) while hovered.
        /// Unlike images and animations it applies no HShift or VShift.
        /// </summary>
        private static void DrawText_Line_Caret(SpriteBatch spriteBatch, DrawableLine line, int x, int y, int width, int height, ref int pieceLeft, EVerticalAlignment verticalAlign, ContainerViewport containerViewport, DrawableCaret lcCaret, int vShift, GuiCommons.Types.Rectangle clippingRect)
        {
            GuiCommons.Types.Color tintColor = lcCaret.ForeColor;

            GuiCommons.Types.Color finalFontColorHover = GuiCommons.Types.Color.White;

            if (!string.IsNullOrEmpty(lcCaret.HoverColor))
            {
                if (lcCaret.HoverColor.StartsWith("#"))
                {
                    finalFontColorHover = GuiCommons.Types.ColorHelper.ConvertFromHex(lcCaret.HoverColor);
                }
                else
                {
                    KnownColor knownColor;
                    if (!Enum.TryParse(lcCaret.HoverColor, true, out knownColor))
                    {
                        knownColor = (KnownColor)(-1);
                    }

                    finalFontColorHover = new GuiCommons.Types.Color(knownColor);
                }
            }

            float transparency = lcCaret.Transparency;
            // -----------

            int imageXPostion = x + lcCaret.Left;
            int imageYPostion = y + line.DrawableTop + lcCaret.Top + vShift;
            GuiCommons.Types.Rectangle imageRectangle = new GuiCommons.Types.Rectangle(imageXPostion, imageYPostion, lcCaret.Width, lcCaret.Height);

            GuiCommons.Types.Rectangle imgDrawingRectangle = new GuiCommons.Types.Rectangle(imageRectangle.X + containerViewport.XSlide, imageRectangle.Y + containerViewport.YSlide, imageRectangle.Width, imageRectangle.Height);
            lcCaret.DrawingRectangle = imgDrawingRectangle;

            if (lcCaret.Hovered)
            {
                tintColor = finalFontColorHover;
            }
            // -----------

            General.DrawSpriteFromPixelTexture(tintColor, transparency, imageRectangle, containerViewport);
        }

        /// <summary>
        /// Public line height for a font name, using the content manager's scale for that font.
        /// </summary>
        public static int GetLineHeight(string fontName)
        {
            float fontScale = Singleton.Instance.ContentManager.GetFontScale(fontName);

            return GetLineHeight(Singleton.Instance.ContentManager.GetFont(fontName),
                                 fontScale);
        }

        //
        // ------------------------------------------------------------
        //
        //  PRIVATE METHODS
        //
        //

        private static int GetLineHeight(ICgFont font, float scale)
        {
            // Line height is the font's LineHeight times scale, truncated to int. Example:
            // LineHeight 15 at scale 1.5 gives 22; a null font uses 1, so scale 2 gives 2.
            return (int)(scale * (font != null ? font.LineHeight : 1));
        }
    }
}
