/*
 * Runs several named tween queues in parallel for one sprite and merges their results into the
 * single Cumulative transformation that SpriteStructure.Draw reads. Adding a tween under a new
 * name creates that queue. Update advances every queue by the same number of steps, then rebuilds
 * Cumulative from their totals and from the actions of tweens that just finished. Every public
 * method locks one private object, so adding, updating and clearing from different threads do not
 * interleave.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using GuiCommons.LinkableAction;

namespace GuiControls.SpriteStructures
{
    public class TransformationMultiQueue
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, SpriteContinuousTransformationQueue> _queueSets = new Dictionary<string, SpriteContinuousTransformationQueue>();
        /// <summary>
        /// Update rebuilds this from scratch each time, so it is not serialized.
        /// </summary>
        [JsonIgnore]
        public SpriteContinuousTransformation Cumulative { get; set; } = new SpriteContinuousTransformation();

        public void Add(string queueName, SpriteContinuousTransformation tween)
        {
            lock (syncRoot)
            {
                string prefix = queueName;
                if (!_queueSets.ContainsKey(prefix))
                    _queueSets.Add(prefix, new SpriteContinuousTransformationQueue());

                _queueSets[prefix].Add(tween);
            }
        }

        public void Update(int units)
        {
            lock (syncRoot)
            {
                // All queues are advanced before any is read; a new Cumulative is then summed from
                // a fixed snapshot of the keys.
                var keys = _queueSets.Keys.ToArray();
                foreach (var key in keys)
                    _queueSets[key].Update(units);
                Cumulative = new SpriteContinuousTransformation();
                var normalTransitionComplete = new StringBuilder(string.Empty);
                var actionTransitionComplete = new List<LinkedAction>();

                for (var i = 0; i < keys.Length; i++)
                {
                    var key = keys[i];
                    var que = _queueSets[key];
                    Cumulative.CurrentTransformation.Rotation += que.Cumulative.CurrentTransformation.Rotation;
                    // Each queue's scale includes the base 1 from its History, so only the excess
                    // is added to the new Cumulative's own 1. Example: queues at ScaleW 1.5 and
                    // 1.2 give 1 + 0.5 + 0.2 = 1.7.
                    Cumulative.CurrentTransformation.ScaleW += que.Cumulative.CurrentTransformation.ScaleW - 1;
                    Cumulative.CurrentTransformation.ScaleH += que.Cumulative.CurrentTransformation.ScaleH - 1;
                    Cumulative.CurrentTransformation.OffsetX += que.Cumulative.CurrentTransformation.OffsetX;
                    Cumulative.CurrentTransformation.OffsetY += que.Cumulative.CurrentTransformation.OffsetY;
                    Cumulative.CurrentTransformation.Transparency += (que.Cumulative.CurrentTransformation.Transparency);
                    Cumulative.CurrentTransformation.TintRed += (que.Cumulative.CurrentTransformation.TintRed);
                    Cumulative.CurrentTransformation.TintGreen += (que.Cumulative.CurrentTransformation.TintGreen);
                    Cumulative.CurrentTransformation.TintBlue += (que.Cumulative.CurrentTransformation.TintBlue);

                    Cumulative.CurrentTransformation.TintHue += (que.Cumulative.CurrentTransformation.TintHue);
                    Cumulative.CurrentTransformation.TintSaturation += (que.Cumulative.CurrentTransformation.TintSaturation);
                    Cumulative.CurrentTransformation.TintValue += (que.Cumulative.CurrentTransformation.TintValue);

                    // Action strings from queues that finished a tween on this Update are
                    // concatenated in key snapshot order. LinkedAction objects are collected and
                    // merged through LinkedAction.FromList.
                    if (!string.IsNullOrEmpty(que.Cumulative.LinkedAction))
                        normalTransitionComplete.Append(que.Cumulative.LinkedAction);
                    if (que.Cumulative.LinkedActionAlt != null)
                        actionTransitionComplete.Add(que.Cumulative.LinkedActionAlt);
                }
                Cumulative.LinkedAction = normalTransitionComplete.ToString();
                if (actionTransitionComplete?.Count > 0)
                    Cumulative.LinkedActionAlt = LinkedAction.FromList(actionTransitionComplete);
            }
        }

        /// <summary>
        /// Resets and drops every queue but leaves Cumulative unchanged. The next Update, with no
        /// queues left, rebuilds Cumulative as the identity transformation.
        /// </summary>
        public void EmptyAllQueues()
        {
            lock (syncRoot)
            {
                var tmpQ = _queueSets.Keys.ToArray();
                foreach (var q in tmpQ)
                {
                    _queueSets[q].Reset();
                }
                _queueSets.Clear();
            }
        }

        public void EmptyQueue(string queueKey)
        {
            lock (syncRoot)
            {
                // Iterating a snapshot of the keys allows the matching queue to be removed inside
                // the loop. An unknown key changes nothing.
                var tmpQ = _queueSets.Keys.ToArray();
                foreach (var q in tmpQ)
                {
                    if (q == queueKey)
                    {
                        _queueSets[q].Reset();
                        _queueSets.Remove(q);
                    }
                }
            }
        }

        /// <summary>
        /// Zeros the accumulated effects of all queues while keeping their tweens and their place
        /// in the sequence. The nested lock in ClearQueueEffects re-enters the same monitor, which
        /// a C# lock allows.
        /// </summary>
        public void ClearAllEffects()
        {
            lock (syncRoot)
            {
                Cumulative = new SpriteContinuousTransformation();
                foreach (var queueKey in _queueSets.Keys.ToArray())
                {
                    ClearQueueEffects(queueKey);
                }
            }
        }

        /// <summary>
        /// Replaces the queue's History and Cumulative, so its remaining tweens run from the
        /// untransformed state instead of building on the finished ones.
        /// </summary>
        public void ClearQueueEffects(string queueKey)
        {
            lock (syncRoot)
            {
                var tmpQ = _queueSets.Keys.ToArray();
                foreach (var q in tmpQ)
                {
                    if (q == queueKey)
                    {
                        _queueSets[q].Cumulative = new SpriteContinuousTransformation();
                        _queueSets[q].History = new SpriteContinuousTransformation();
                    }
                }
            }
        }
    }
}
