/*
 * Animates sprite properties by linear interpolation. SpriteContinuousTransformation moves its
 * CurrentTransformation from zero toward TargetTransformation over a number of steps.
 * SpriteContinuousTransformationQueue plays such tweens one after another. It adds the running
 * tween to a History that holds the summed targets of finished tweens, so each tween continues
 * from where the previous one ended, and it exposes the total as Cumulative. When a tween
 * finishes, its linked actions appear on Cumulative for that single Update, so a caller can react
 * exactly once.
 */
using System.Collections.Generic;
using System.Linq;
using GuiCommons.LinkableAction;

namespace GuiControls.SpriteStructures
{
    public class SpriteContinuousTransformation
    {
        /// <summary>
        /// Steps taken so far, clamped to Steps. Only Reset sets it back to 0.
        /// </summary>
        private int _currentStep;
        public int Steps { get; set; }
        public bool IsCompleted { get; set; }

        public string LinkedAction { get; set; } = string.Empty;
        public SpriteTransformationBase CurrentTransformation { get; set; } = new SpriteTransformationBase();
        public SpriteTransformationBase TargetTransformation { get; set; } = new SpriteTransformationBase();
        public LinkedAction LinkedActionAlt { get; set; }

        /// <summary>
        /// The queue sets this once it has handled the tween's completion, so the tween's targets
        /// are added to History only once.
        /// </summary>
        public bool LinkedActionFired { get; set; }

        /// <summary>
        /// Each field becomes Target times the completed fraction. Example: with Steps 10, after
        /// units totalling 3 the fraction is 0.3, and a target OffsetX of 50 gives 15. Steps of 0
        /// or less gives fraction 1, so the tween completes on its first update.
        /// </summary>
        public void Update(int units)
        {
            _currentStep += units;
            if (_currentStep > Steps)
                _currentStep = Steps;

            float prc;
            if (Steps > 0)
                prc = (((float)_currentStep) / Steps);
            else
                prc = 1;

            CurrentTransformation.OffsetX = TargetTransformation.OffsetX * prc;
            CurrentTransformation.OffsetY = TargetTransformation.OffsetY * prc;
            CurrentTransformation.ScaleW = TargetTransformation.ScaleW * prc;
            CurrentTransformation.ScaleH = TargetTransformation.ScaleH * prc;
            CurrentTransformation.Rotation = TargetTransformation.Rotation * prc;
            CurrentTransformation.Transparency = TargetTransformation.Transparency * prc;

            CurrentTransformation.TintRed = TargetTransformation.TintRed * prc;
            CurrentTransformation.TintGreen = TargetTransformation.TintGreen * prc;
            CurrentTransformation.TintBlue = TargetTransformation.TintBlue * prc;

            CurrentTransformation.TintHue = TargetTransformation.TintHue * prc;
            CurrentTransformation.TintSaturation = TargetTransformation.TintSaturation * prc;
            CurrentTransformation.TintValue = TargetTransformation.TintValue * prc;

            // Completion is tested after the clamp, so overshooting units never produce a fraction
            // above 1.
            if (_currentStep >= Steps)
                IsCompleted = true;

        }

        /// <summary>
        /// Replaces CurrentTransformation with a fresh instance, whose ScaleW and ScaleH default to
        /// 1 rather than 0.
        /// </summary>
        public void Reset()
        {
            IsCompleted = false;
            _currentStep = 0;
            CurrentTransformation = new SpriteTransformationBase();
        }
    }

    /// <summary>
    /// Plays tweens in order. CurrentIndex points at the tween being advanced, and reaching the end
    /// of the list sets IsCompleted.
    /// </summary>
    class SpriteContinuousTransformationQueue
    {
        public int CurrentIndex { get; set; }
        private List<SpriteContinuousTransformation> List { get; set; } = new List<SpriteContinuousTransformation>();
        /// <summary>
        /// Sum of the targets of tweens already finished. Its scale starts at 1 from the
        /// SpriteTransformationBase defaults.
        /// </summary>
        public SpriteContinuousTransformation History { get; set; } = new SpriteContinuousTransformation();
        /// <summary>
        /// History plus the running tween. The linked action fields are set only on the Update in
        /// which a tween finishes.
        /// </summary>
        public SpriteContinuousTransformation Cumulative { get; set; } = new SpriteContinuousTransformation();
        public bool IsCompleted { get; set; }

        public void Add(SpriteContinuousTransformation tween)
        {
            List.Add(tween);
            // Clearing IsCompleted lets a queue that had run out resume with the new tween.
            IsCompleted = false;
        }

        public void Update(int units)
        {
            // Cleared first so a linked action reported on the previous Update is not seen again.
            Cumulative.LinkedAction = string.Empty;
            Cumulative.LinkedActionAlt = null;

            // Once the queue is complete, Cumulative keeps its last transformation, so the sprite
            // stays where the final tween left it.
            if (IsCompleted)
                return;
            if (List.Count <= CurrentIndex)
                return;
            var tween = List[CurrentIndex];
            tween.Update(units);

            Cumulative.CurrentTransformation.Rotation = tween.CurrentTransformation.Rotation + History.CurrentTransformation.Rotation;
            Cumulative.CurrentTransformation.ScaleW = tween.CurrentTransformation.ScaleW + History.CurrentTransformation.ScaleW;
            Cumulative.CurrentTransformation.ScaleH = tween.CurrentTransformation.ScaleH + History.CurrentTransformation.ScaleH;
            Cumulative.CurrentTransformation.OffsetX = tween.CurrentTransformation.OffsetX + History.CurrentTransformation.OffsetX;
            Cumulative.CurrentTransformation.OffsetY = tween.CurrentTransformation.OffsetY + History.CurrentTransformation.OffsetY;
            Cumulative.CurrentTransformation.Transparency = tween.CurrentTransformation.Transparency + History.CurrentTransformation.Transparency;

            Cumulative.CurrentTransformation.TintRed = tween.CurrentTransformation.TintRed + History.CurrentTransformation.TintRed;
            Cumulative.CurrentTransformation.TintGreen = tween.CurrentTransformation.TintGreen + History.CurrentTransformation.TintGreen;
            Cumulative.CurrentTransformation.TintBlue = tween.CurrentTransformation.TintBlue + History.CurrentTransformation.TintBlue;
            Cumulative.CurrentTransformation.TintHue = tween.CurrentTransformation.TintHue + History.CurrentTransformation.TintHue;
            Cumulative.CurrentTransformation.TintSaturation = tween.CurrentTransformation.TintSaturation + History.CurrentTransformation.TintSaturation;
            Cumulative.CurrentTransformation.TintValue = tween.CurrentTransformation.TintValue + History.CurrentTransformation.TintValue;

            // At completion the tween's current values equal its targets. Adding the targets to
            // History therefore keeps Cumulative continuous when the next tween starts from zero.
            if (tween.IsCompleted && tween.LinkedActionFired == false)
            {
                History.CurrentTransformation.Rotation += tween.TargetTransformation.Rotation;
                History.CurrentTransformation.ScaleW += tween.TargetTransformation.ScaleW;
                History.CurrentTransformation.ScaleH += tween.TargetTransformation.ScaleH;
                History.CurrentTransformation.OffsetX += tween.TargetTransformation.OffsetX;
                History.CurrentTransformation.OffsetY += tween.TargetTransformation.OffsetY;
                History.CurrentTransformation.Transparency += tween.TargetTransformation.Transparency;
                History.CurrentTransformation.TintRed += tween.TargetTransformation.TintRed;
                History.CurrentTransformation.TintGreen += tween.TargetTransformation.TintGreen;
                History.CurrentTransformation.TintBlue += tween.TargetTransformation.TintBlue;
                History.CurrentTransformation.TintHue += tween.TargetTransformation.TintHue;
                History.CurrentTransformation.TintSaturation += tween.TargetTransformation.TintSaturation;
                History.CurrentTransformation.TintValue += tween.TargetTransformation.TintValue;

                CurrentIndex++;
                Cumulative.LinkedAction = tween.LinkedAction;
                Cumulative.LinkedActionAlt = tween.LinkedActionAlt;
                tween.LinkedActionFired = true;
            }
            else
            {
                Cumulative.LinkedAction = "";
                Cumulative.LinkedActionAlt = null;
            }

            // Checked after advancing, so the Update that finishes the last tween still reports
            // that tween's linked action.
            if (List.Count <= CurrentIndex)
                IsCompleted = true;
        }

        /// <summary>
        /// Drops all tweens and accumulated effects, returning the queue to its freshly constructed
        /// state.
        /// </summary>
        public void Reset()
        {
            History = new SpriteContinuousTransformation();
            Cumulative = new SpriteContinuousTransformation();
            List = new List<SpriteContinuousTransformation>();
            IsCompleted = false;
            CurrentIndex = 0;
        }
    }
}
