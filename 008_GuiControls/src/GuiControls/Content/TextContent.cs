/*
 * Holds markup text and turns it into laid-out paragraphs in two cached steps: the parse runs
 * again only after Text, Init, MarkAsChanged or Deserialize raise the changed flag, and line
 * breaking runs again only when the width asked for differs from the last one. Measure and Draw
 * both go through Prepare with the width left inside the margins, so a Measure followed by a Draw
 * at the same width lays the text out once. HoverLinks walks the lines the last Prepare built, so
 * links can be found only after a Measure or Draw.
 */
using System;
using System.Collections.Generic;
using Engine3DProxy.Helpers;
using GuiCommons.Input;
using GuiCommons.RichText;
using GuiCommons.RichText.Drawables;
using GuiCommons.RichText.XML.FormattingBlocks;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Content
{
    /// <summary>
    /// Rich text (the markup of 006's reader) laid out in the host's client area and drawn through the engine.
    /// </summary>
    public class TextContent : IGuestContent, IRichContent
    {
        private string _text = "";
        /// <summary>
        /// Starts true so the first Prepare parses the text even if Text is never set.
        /// </summary>
        private bool _changed = true;
        private List<Paragraph> _paragraphs = new List<Paragraph>();
        /// <summary>
        /// No real width is negative, since callers floor it at 0, so -1 forces a layout on the
        /// first Prepare and again after every reparse.
        /// </summary>
        private int _preparedWidth = -1;
        /// <summary>
        /// Size of the laid-out text at _preparedWidth, without the margins, which Measure adds
        /// back.
        /// </summary>
        private Size _preparedSize;

        public string Text
        {
            get => _text;
            set
            {
                // Only a different string raises the flag; setting the same text again keeps the
                // cached paragraphs and lines.
                if (_text != value)
                {
                    _text = value;
                    _changed = true;
                }
            }
        }

        public string Font { get; set; } = SysConfig.Gui.Common.DefaultFont;

        public Color TextColor { get; set; } = Color.White;

        public string TooltipFont { get; set; } = SysConfig.Gui.Tooltip.Font;

        public Color TooltipTextColor { get; set; } = SysConfig.Gui.Tooltip.TextColor;

        public EHorizontalAlignment HAlign { get; set; } = EHorizontalAlignment.Left;

        public EVerticalAlignment VAlign { get; set; } = EVerticalAlignment.Top;

        public Sides Margins { get; set; } = new Sides(0);

        public ContainerViewport ContainerViewport { get; set; }

        public ContainerViewport ParentContainerViewport { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public bool IsDisposed { get; private set; }

        public virtual void Init()
        {
            _changed = true;
        }

        public void MarkAsChanged()
        {
            _changed = true;
        }

        /// <summary>
        /// Called once an update by the host control, drawn or not.
        /// </summary>
        public virtual void UpdateContent()
        {
        }

        private void Prepare(int width)
        {
            if (_changed)
            {
                // A null text is parsed as an empty one. Font and colour changes made through
                // their setters do not raise the flag, so they show only after the next reparse.
                _paragraphs = RichTextParagraphsReader.ReadParagraphs(_text ?? "", Font, TooltipFont, TooltipTextColor, TextColor);
                _changed = false;
                // The fresh paragraphs have no lines yet, so the width is forgotten to force the
                // layout below even when the width is unchanged.
                _preparedWidth = -1;
            }
            if (width != _preparedWidth)
            {
                // The lines of the previous width are dropped before the paragraphs are broken
                // into lines again.
                foreach (var paragraph in _paragraphs)
                {
                    paragraph.Lines.Clear();
                }
                _preparedSize = TextHelper.PrepareLines(_paragraphs, width, HAlign);
                TextHelper.HAlign(_paragraphs, width, HAlign);
                _preparedWidth = width;
            }
        }

        public virtual Size Measure(Size maxSize)
        {
            // With maxSize.Width 200 and margins of 10 left and 10 right, the text is laid out in
            // 180 and the reported width adds the 20 back; margins wider than the offer give a
            // layout width of 0.
            Prepare(Math.Max(0, maxSize.Width - Margins.Left - Margins.Right));
            return new Size(_preparedSize.Width + Margins.Left + Margins.Right, _preparedSize.Height + Margins.Top + Margins.Bottom);
        }

        public virtual void Draw(Rectangle rectangle, float transparency)
        {
            var inner = new Rectangle(rectangle.X + Margins.Left, rectangle.Y + Margins.Top,
                Math.Max(0, rectangle.Width - Margins.Left - Margins.Right), Math.Max(0, rectangle.Height - Margins.Top - Margins.Bottom));
            Prepare(inner.Width);
            // Without a parent viewport the text is clipped to a 1920 by 1080 rectangle with no
            // slide.
            var viewport = ParentContainerViewport ?? new ContainerViewport { Viewport = new Rectangle(0, 0, 1920, 1080) };
            // The shift is computed once and handed to both calls, so the drawables are checked at
            // the same place they are drawn.
            int vShift = TextHelper.GetVShift(_paragraphs, inner.Height, VAlign);
            TextHelper.CheckDrawables(_paragraphs, inner.X, inner.Y, inner.Width, inner.Height, VAlign, viewport, vShift);
            TextHelper.DrawRichText(_paragraphs, inner.X, inner.Y, inner.Width, inner.Height, VAlign, viewport, vShift);
        }

        /// <summary>
        /// Marks the link under the mouse as hovered and returns it; null when the mouse (null: away) is over no link.
        /// </summary>
        public IRTDrawable HoverLinks(MouseState mouseState)
        {
            IRTDrawable hovered = null;
            foreach (var paragraph in _paragraphs)
            {
                foreach (var line in paragraph.Lines)
                {
                    foreach (var drawable in line.Drawables)
                    {
                        // Only the first active drawable under the mouse is hovered: once one is
                        // found, every later drawable is set to not hovered, and a null mouse
                        // state clears them all.
                        drawable.Hovered = drawable.IsActiveComponent && hovered == null && mouseState != null
                            && drawable.DrawingRectangle.Contains(mouseState.X, mouseState.Y);
                        if (drawable.Hovered)
                        {
                            hovered = drawable;
                        }
                    }
                }
            }
            return hovered;
        }

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            // The order of the children is the format Deserialize reads back by index.
            block.Childs.Add(_text.ToBlock());
            block.Childs.Add(Font.ToBlock());
            block.Childs.Add(TextColor.ToBlock());
            block.Childs.Add(TooltipFont.ToBlock());
            block.Childs.Add(TooltipTextColor.ToBlock());
            block.Childs.Add(((int)HAlign).ToBlock());
            block.Childs.Add(((int)VAlign).ToBlock());
            block.Childs.Add(Margins.ToBlock());
            block.Childs.Add(TintColor.ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock saveBlock)
        {
            Text = saveBlock.Childs[0].ToStr();
            Font = saveBlock.Childs[1].ToStr();
            TextColor = saveBlock.Childs[2].ToColor();
            TooltipFont = saveBlock.Childs[3].ToStr();
            TooltipTextColor = saveBlock.Childs[4].ToColor();
            HAlign = (EHorizontalAlignment)saveBlock.Childs[5].ToInt();
            VAlign = (EVerticalAlignment)saveBlock.Childs[6].ToInt();
            Margins = saveBlock.Childs[7].ToSides();
            TintColor = saveBlock.Childs[8].ToColor();
            // Set even though the Text setter may already have done so, because the fonts and
            // colours read here also shape the parse.
            _changed = true;
            // The count of children read, so a subclass can read its own fields from this index
            // on.
            return 9;
        }

        public void RestoreReferences()
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
