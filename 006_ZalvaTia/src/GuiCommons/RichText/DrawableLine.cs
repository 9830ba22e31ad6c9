/*
 * Holds one laid-out line of rich text: its rectangle, the drawables placed on it, and their
 * measured size and offset.
 */
using System.Collections.Generic;
using GuiCommons.RichText.Drawables;
using GuiCommons.RichText.XML.FormattingBlocks;
using GuiCommons.Types;

namespace GuiCommons.RichText
{
    public class DrawableLine
    {
        public Rectangle Rectangle { get; set; }
        /// <summary>
        /// Starts empty, so drawables can be added without a null check.
        /// </summary>
        public List<IRTDrawable> Drawables { get; set; } = new List<IRTDrawable>();
        public int DrawableWidth { get; set; }
        public int DrawableHeight { get; set; }
        public int DrawableTop { get; set; }
        public int DrawableLeft { get; set; }
        public bool IsDrawable { get; set; } = true;
    }
}
