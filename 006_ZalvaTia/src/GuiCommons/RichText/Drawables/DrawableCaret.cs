/*
 * Holds the position, font and colour of a text caret and drives its blink. Each
 * UpdateCurrentFrame call steps a four-state cycle that raises Transparency to 1, holds it there,
 * lowers it to 0, then holds again.
 */
namespace GuiCommons.RichText.Drawables
{
    using GuiCommons.Types;

    public class DrawableCaret : IRTDrawable
    {

        /// <summary>
        /// Transparency rises during FadeOut and falls during FadeIn, so FadeOut ends at 1 and
        /// FadeIn ends at 0.
        /// </summary>
        private enum ECaretStatus { FadeOut, StayHidden, FadeIn, StayVisible }
        private int _tickes_hidden = 0;
        private int _tickes_visible = 0;
        /// <summary>
        /// The caret starts in the visible hold; Transparency defaults to 0, which matches the
        /// value FadeIn ends on.
        /// </summary>
        private ECaretStatus _caretStatus = ECaretStatus.StayVisible;

        public string BandHAlign { get; set; }

        public Color ForeColor { get; set; }
        public string FontName { get; set; }
        public float FontScale { get; set; }

        public void UpdateCurrentFrame()
        {
            switch (_caretStatus)
            {
                case ECaretStatus.FadeOut:
                    {
                        // Steps of 0.01 take about 100 calls to reach 1, and the clamp removes any
                        // float overshoot.
                        this.Transparency += .01f;
                        if (this.Transparency >= 1)
                        {
                            this.Transparency = 1;
                            _caretStatus = ECaretStatus.StayHidden;
                        }
                    }
                    break;
                case ECaretStatus.StayHidden:
                    {
                        // The tenth call in this state resets the counter and starts fading in, so
                        // a full blink cycle is about 220 calls.
                        _tickes_hidden++;
                        if (_tickes_hidden >= 10)
                        {
                            _tickes_hidden = 0;
                            _caretStatus = ECaretStatus.FadeIn;
                        }
                        break;
                    }
                case ECaretStatus.FadeIn:
                    {
                        this.Transparency -= .01f;
                        if (this.Transparency <= 0)
                        {
                            this.Transparency = 0;
                            _caretStatus = ECaretStatus.StayVisible;
                        }
                        break;
                    }
                case ECaretStatus.StayVisible:
                    {
                        // Counts the same way as the hidden hold: after ten calls it starts fading
                        // out.
                        _tickes_visible++;
                        if (_tickes_visible >= 10)
                        {
                            _tickes_visible = 0;
                            _caretStatus = ECaretStatus.FadeOut;
                        }
                        break;
                    }
            }
        }

        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public EDrawableType DrawableType => EDrawableType.Caret;
        public Rectangle DrawingRectangle { get; set; }
        public bool IsActiveComponent { get; set; }

        public string LinkedAction { get; set; } = "";

        public string TooltipText { get; set; } = "";

        public string TooltipFont { get; set; } = "";

        public Color TooltipTextColor { get; set; }

        public string HoverColor { get; set; } = "";
        public bool Hovered { get; set; }
        public float Transparency { get; set; }
    }
}
