using System.Collections.Generic;
using GameControls.Controls.CommonGui;
using GuiCommons.Types;

namespace GameScreen.Common.Layers
{
    /// <summary>
    /// Shows tips and flyers one after another: the oldest waiting one is placed, and when it expires it leaves the queue.
    /// </summary>
    public class FlyersQueueLayer : BaseLayer
    {
        /// <summary>
        /// Keys in arrival order. Only the head is placed, and the rest wait as components without
        /// being placed.
        /// </summary>
        private readonly Queue<string> _queue = new Queue<string>();

        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public FlyersQueueLayer()
        {
        }

        public FlyersQueueLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            _name = "FlyersQueue";
        }

        public override void AddComponent(string key, IFrameControl component)
        {
            _queue.Enqueue(key);
            base.AddComponent(key, component);
        }

        public override void ClearComponents()
        {
            _queue.Clear();
            base.ClearComponents();
        }

        public override void UpdateBeforeInput()
        {
            // Drops heads whose control is gone (null) or has expired, then places the first live
            // one. Place runs every frame for the current head.
            while (_queue.Count > 0)
            {
                var first = GetComponent(_queue.Peek());
                if (first != null && !IsExpired(first))
                {
                    Place(first);
                    break;
                }
                RemoveComponent(_queue.Dequeue());
            }
            // Runs after the queue pass, so controls removed above are no longer updated.
            base.UpdateBeforeInput();
        }

        /// <summary>
        /// Tips and flyers only tell: the mouse goes through them to the layers below.
        /// </summary>
        public override void ProcessInput()
        {
        }

        private static bool IsExpired(IFrameControl control)
        {
            // A control that is neither a Flyer nor a Tip never expires, so it holds the head of
            // the queue until it is removed.
            return control is Flyer flyer ? flyer.IsExpired : control is Tip tip && tip.IsExpired;
        }

        private static void Place(IFrameControl control)
        {
            if (control is Flyer flyer)
            {
                flyer.Placed = true;
            }
            else if (control is Tip tip)
            {
                tip.Placed = true;
            }
        }
    }
}
