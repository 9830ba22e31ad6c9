/*
 * Animates a slide show whose frames are separate resources named ResourceBaseName plus a number.
 * FlowOfFrames gives the play order as comma-separated offsets from FirstFrame. UpdateCurrentFrame
 * advances through that order on a tick count, and CurrentFrame names the resource to draw.
 */
namespace GuiCommons.RichText.Drawables
{
    using GuiCommons.Types;
    using System;
    using System.Collections.Generic;

    public class DrawableSlideShow : IRTDrawable
    {
        private string _flowOfFames = "";
        private int _stayFrame;
        private int _currentFrameIndex;
        private string[] _flow;

        public string BandHAlign { get; set; }

        public int VShift { get; set; }
        public int HShift { get; set; }
        public string CM { get; set; }

        public string ResourceBaseName { get; set; }

        public int FirstFrame { get; set; }
        public int LastFrame { get; set; }
        public int SpeedOfFrames { get; set; }

        public string FlowOfFrames
        {
            get => this._flowOfFames;
            set
            {
                this._flowOfFames = value;
                // Entries are trimmed of spaces only; the index restarts at 0, but the tick
                // counter _stayFrame keeps its value.
                string[] split = this._flowOfFames.Split(new[] { ',' });
                List<string> nl = new List<string>();
                for (int i = 0; i < split.Length; i++)
                {
                    nl.Add(split[i].Trim(new[] { ' ' }));
                }
                this._flow = nl.ToArray();
                this._currentFrameIndex = 0;
            }
        }

        /// <summary>
        /// FlowOfFrames must be set first, because _flow is built only by its setter.
        /// </summary>
        public void UpdateCurrentFrame()
        {
            this._stayFrame++;
            // Each flow entry is held for SpeedOfFrames + 1 calls: with SpeedOfFrames 2, the
            // counter reaches 3 on the third call and the index advances.
            if (this._stayFrame > this.SpeedOfFrames)
            {
                this._stayFrame = 0;
                this._currentFrameIndex++;
                if (this._currentFrameIndex > this._flow.Length - 1)
                {
                    this._currentFrameIndex = 0;
                }
            }
        }

        public string[] GetTexturesList()
        {
            List<string> lst = new List<string>();
            // The range is inclusive: base "coin" with FirstFrame 1 and LastFrame 3 gives coin1,
            // coin2 and coin3, and the list is empty when LastFrame is below FirstFrame.
            for (int i = this.FirstFrame; i <= this.LastFrame; i++)
            {
                string res = this.ResourceBaseName + i;
                lst.Add(res);
            }

            return lst.ToArray();
        }

        /// <summary>
        /// Entries are offsets added to FirstFrame: with FirstFrame 1 and flow "0, 2", index 1
        /// gives coin3. A non-numeric entry makes int.Parse throw.
        /// </summary>
        public string CurrentFrame => this.ResourceBaseName + (this.FirstFrame + int.Parse(this._flow[this._currentFrameIndex]));

        public int Width { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public EDrawableType DrawableType => EDrawableType.SlideShow;
        public Rectangle DrawingRectangle { get; set; }

        public bool IsActiveComponent { get; set; }

        public string LinkedAction { get; set; } = "";

        public string TooltipText { get; set; } = "";

        public string TooltipFont { get; set; } = "";

        public Color TooltipTextColor { get; set; }

        public string HoverColor { get; set; } = "";
        public bool Hovered { get; set; }
        public string TintColor { get; set; } = "";
    }
}
