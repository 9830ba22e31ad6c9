/*
 * A timer control that adds each frame's elapsed game ticks to a counter and, when the counter
 * reaches the target period, fires its linked action and evaluates LinkedActionAlt. It then starts
 * counting from zero. Pause freezes the counter without resetting it, and Resume continues from
 * the same point. Only the period is saved.
 */
namespace GameControls.Controls.CommonGui
{
    using GuiCommons;
    using GuiCommons.LinkableAction;
    using GuiCommons.Messaging;
    using GuiCommons.Serialization;
    using GuiCommons.Serialization.Extensions;
    using GuiCommons.Types;
    using GuiCommons.Types.LayerTypes;
    using GuiControls;
    using GuiControls.Controls;
    using Microsoft.Xna.Framework;
    using System;

    public class Metronome : SimpleControl
    {
        private bool _paused;

        public override SaveBlock Serialize()
        {
            var saveBlock = base.Serialize();
            saveBlock.Childs.Add(Milliseconds.ToBlock());
            return saveBlock;
        }

        public override int Deserialize(SaveBlock block)
        {
            var i = base.Deserialize(block);
            
            Milliseconds = block.Childs[i+0].ToInt();

            // Returns the index after its one child so that a subclass can continue reading there.
            return i + 1;
        }

        public override bool HasAction { get { return false; } set { } }

        /// <summary>
        /// Uses TimeSpan ticks, 10,000 per millisecond, so the default period is 60 seconds.
        /// </summary>
        private long _targetTicks = 60 * 1000 * 10000; // [ticks]
        private long _ticksSoFar;

        public int Milliseconds
        {
            get { return (int) (_targetTicks/10000); }
            set
            {
                // Multiplying as a long keeps large millisecond values from overflowing int; the
                // getter truncates back to whole milliseconds.
                _targetTicks = 10000L*value;
            }
        }

        public void Resume()
        {
            _paused = false;
        }

        public void Pause()
        {
            _paused = true;
        }

        public bool IsPaused()
        {
            return _paused;
        }

        public override void UpdateBeforeInput()
        {
            if (_paused)
            {
                base.UpdateBeforeInput();
                return;
            }
            _ticksSoFar += Singleton.Instance.UserInputState.GameTime.ElapsedGameTime.Ticks;
            if (_ticksSoFar >= _targetTicks)
            {
                // Any overshoot is dropped. With a 1000 ms period, a frame that brings the count
                // to 1010 ms restarts from 0, so at most one firing happens per update.
                _ticksSoFar = 0;
                Pipeline.Instance.FireLinkedAction(this, EventArgs.Empty);
                GuiCommons.LinkableAction.LinkedAction.Evaluate(LinkedActionAlt);
            }
            base.UpdateBeforeInput();
        }
    }
}
