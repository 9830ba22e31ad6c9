/*
 * Holds one drawable sprite: its placement, visibility, fixed transformation and the tween queues
 * that animate it. SpriteType selects whether a single image or a slide show paints it. Update and
 * Draw are meant to alternate. Update turns elapsed wall-clock time into whole steps and advances
 * the tween queues. Draw combines the queues' Cumulative transformation with the fixed
 * Transformation and passes the resulting position, scale, rotation, opacity and tint to the
 * painter. The _updateDrawn flag ties the two calls together, so the tweens advance at most once
 * per drawn frame.
 */
using System;
using GuiCommons.Exceptions;
using GuiCommons.Types;
using GuiControls.SpriteStructures.SingleImageSprite;
using GuiControls.SpriteStructures.SlideShowSprite;

namespace GuiControls.SpriteStructures
{
    public class SpriteStructure
    {
        public bool Persistent { get; set; }
        public int ZIndex { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Every Draw sets this flag, and Update clears it when it advances the tweens. It starts
        /// true, so the very first Update advances them.
        /// </summary>
        private bool _updateDrawn = true;
        public string Id { get; set; }
        public string Layer { get; set; } = string.Empty;
        public TransformationMultiQueue TweeningQueue { get; set; } = new TransformationMultiQueue();
        public SpriteTransformation Transformation { get; set; } = new SpriteTransformation();
        public ESpriteType SpriteType { get; set; } = ESpriteType.SingleImage;
        public string LinkedAction { get; set; } = "";
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int RotationOriginX { get; set; }
        public int RotationOriginY { get; set; }

        public SingleImage SingleImage { get; set; } = new SingleImage();
        public SlideShowManager SlideShow { get; set; } = new SlideShowManager();

        /// <summary>
        /// -1 means no update has been timed yet; in that case GetStepsPassed returns exactly one
        /// step.
        /// </summary>
        private long _ticksOfLastUpdate = -1;
        /// <summary>
        /// Length of one step in DateTime ticks of 100 ns each, which is about 16.7 ms, or roughly
        /// sixty steps per second.
        /// </summary>
        private readonly long _ticksWait = 166667;

        /// <summary>
        /// Ticks left over after whole steps were counted. They are carried into the next
        /// measurement, so no time is lost between calls.
        /// </summary>
        private long _report = 0;

        /// <summary>
        /// Only the single-image painter is prepared here. A SlideShow sprite throws
        /// NotSupportedException, and any other enum value throws UnknowEnumMemberException.
        /// </summary>
        public void SetPainter()
        {
            switch (SpriteType)
            {
                case ESpriteType.SingleImage:
                    SingleImage.SetPainter();
                    break;
                case ESpriteType.SlideShow:
                    throw new NotSupportedException();
                default:
                    throw UnknowEnumMemberException.Create<ESpriteType>(SpriteType);

            }
        }

        public void Draw(ContainerViewport containerViewport = null)
        {
            // This is set before the visibility check, so a hidden sprite still lets the next
            // Update advance its tweens.
            _updateDrawn = true;

            if (!Visible)
                return;

            // Position is origin plus tween offset plus fixed offset, truncated to whole pixels.
            // Scales multiply, while rotation and transparency add.
            int offX = (int)(OriginX + TweeningQueue.Cumulative.CurrentTransformation.OffsetX + Transformation.OffsetX);
            int offY = (int)(OriginY + TweeningQueue.Cumulative.CurrentTransformation.OffsetY + Transformation.OffsetY);
            float scaleW = 1 * TweeningQueue.Cumulative.CurrentTransformation.ScaleW * Transformation.ScaleW;
            float scaleH = 1 * TweeningQueue.Cumulative.CurrentTransformation.ScaleH * Transformation.ScaleH;
            var rot = Transformation.Rotation + TweeningQueue.Cumulative.CurrentTransformation.Rotation;
            var transparency = Transformation.Transparency + TweeningQueue.Cumulative.CurrentTransformation.Transparency;

            // Tween adjustments can push the summed opacity out of range, so it is clamped to
            // 0..1.
            if (transparency > 1)
                transparency = 1;
            if (transparency < 0)
                transparency = 0;

            // Tween tint deltas are added to the fixed TintColor channels, and each channel is
            // clamped to 0..255. Alpha comes only from TintColor.
            int r = Transformation.TintColor.R + (int)TweeningQueue.Cumulative.CurrentTransformation.TintRed;
            int g = Transformation.TintColor.G + (int)TweeningQueue.Cumulative.CurrentTransformation.TintGreen;
            int b = Transformation.TintColor.B + (int)TweeningQueue.Cumulative.CurrentTransformation.TintBlue;
            var a = Transformation.TintColor.A;

            if (r > 255)
                r = 255;
            if (g > 255)
                g = 255;
            if (b > 255)
                b = 255;

            if (r < 0)
                r = 0;
            if (g < 0)
                g = 0;
            if (b < 0)
                b = 0;

            // The clamped colour is converted to HSV so tweens can also shift hue, saturation and
            // value before it is converted back into r, g and b.
            double hue, sat, val;
            double hueIn, satIn, valIn;
            ColorHelper.RgbToHsv(r, g, b, out hueIn, out satIn, out valIn);
            hue = hueIn + TweeningQueue.Cumulative.CurrentTransformation.TintHue;
            sat = satIn + TweeningQueue.Cumulative.CurrentTransformation.TintSaturation;
            val = valIn + TweeningQueue.Cumulative.CurrentTransformation.TintValue;

            // Hue wraps past 360 (for example 400 becomes 40), while saturation and value are
            // clamped to 0..100.
            if (hue > 360)
                hue %= 360;
            if (sat > 100)
                sat = 100;
            if (val > 100)
                val = 100;

            // A negative hue wraps upward: -30 gives ((-30 % 360) + 360) % 360 = 330.
            if (hue < 0)
                hue = ((hue % 360) + 360) % 360;
            if (sat < 0)
                sat = 0;
            if (val < 0)
                val = 0;

            ColorHelper.HsvToRgb(hue, sat, val, ref r, ref g, ref b);

            var transparentColorTint = Color.FromArgb(a, r, g, b);

            var rotationOriginX = RotationOriginX;
            var rotationOriginY = RotationOriginY;
            switch (SpriteType)
            {
                case ESpriteType.SingleImage:
                    // The painter gets the position shifted by the rotation origin scaled to the
                    // drawn size, and also the unscaled origin itself. With RotationOriginX 10 and
                    // scaleW 2, the X position moves by 20.
                    offX += (int)(RotationOriginX * scaleW);
                    offY += (int)(RotationOriginY * scaleH);
                    SingleImage.Draw(offX, offY, scaleW, scaleH, rot, rotationOriginX, rotationOriginY, transparency, transparentColorTint, containerViewport);
                    break;
                case ESpriteType.SlideShow:
                    offX += (int)(RotationOriginX * scaleW);
                    offY += (int)(RotationOriginY * scaleH);
                    SlideShow.Draw(offX, offY, scaleW, scaleH, rot, rotationOriginX, rotationOriginY, transparency, transparentColorTint, containerViewport);
                    break;
                default:
                    throw UnknowEnumMemberException.Create<ESpriteType>(SpriteType);

            }
        }

        /// <summary>
        /// Call once per frame after Draw. The tween queue advances only if a Draw happened since
        /// the previous Update, but the image or slide show is updated on every call.
        /// </summary>
        public void Update()
        {
            // Time is measured on every call, so time that passes during an Update that skips the
            // tweens is consumed and never applied later.
            var steps = GetStepsPassed();

            if (_updateDrawn)
            {
                TweeningQueue.Update(steps);
                _updateDrawn = false;
            }
            
            switch (SpriteType)
            {
                case ESpriteType.SingleImage:
                    SingleImage.Update();
                    break;
                case ESpriteType.SlideShow:
                    SlideShow.Update();
                    break;
                default:
                    throw UnknowEnumMemberException.Create<ESpriteType>(SpriteType);

            }
        }

        /// <summary>
        /// Converts the time since the previous call, plus the carried remainder, into whole steps.
        /// Example: 400000 ticks leaves remainder 66666 and gives 2 steps. A following gap of
        /// 100000 ticks then makes 166666, which is 0 steps with remainder 166666.
        /// </summary>
        private int GetStepsPassed()
        {
            var now = DateTime.Now.Ticks;

            long diff;
            if (_ticksOfLastUpdate > 0)
                diff = (now - _ticksOfLastUpdate) + _report;
            else diff = _ticksWait;

            _report = diff % _ticksWait;
            var stepsPassed = (diff - _report) / _ticksWait;
            _ticksOfLastUpdate = now;
            return (int)stepsPassed;
        }
    }
}
