/*
 * Draws and updates the visible sprites of ScreenData's collection whose Layer names this layer,
 * in ascending ZIndex, and then this layer's controls over them. After all sprites are updated, it
 * runs the linked actions their tweening queues have gathered, once each.
 */
using System.Collections.Generic;
using System.Linq;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls;
using GuiControls.SpriteStructures;

namespace GameScreen.Common.Layers
{
    /// <summary>
    /// Draws and updates the sprites placed on this layer (by name), by ZIndex, and runs the actions of finished tweens.
    /// </summary>
    public class SpritesLayer : BaseLayer
    {
        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public SpritesLayer()
        {
        }

        public SpritesLayer(IGameScreen parentScreen) : base(parentScreen)
        {
            _name = "Sprites";
        }

        private IEnumerable<SpriteStructure> MySprites()
        {
            // A snapshot list, so a sprite's update or draw may change the collection without
            // breaking the loop.
            return ScreenData.Instance.AllSprites.Sprites.Values.Where(x => x.Visible && x.Layer == _name).OrderBy(x => x.ZIndex).ToList();
        }

        public override void Draw()
        {
            foreach (var sprite in MySprites())
            {
                sprite.Draw();
            }
            base.Draw();
        }

        public override void UpdateBeforeInput()
        {
            var linkedActions = new List<string>();
            var linkedActionAlts = new List<LinkedAction>();
            foreach (var sprite in MySprites())
            {
                // Hidden sprites are not in the list, so they are not updated.
                sprite.Update();
                var cumulative = sprite.TweeningQueue.Cumulative;
                if (!string.IsNullOrEmpty(cumulative.LinkedAction))
                {
                    linkedActions.Add(cumulative.LinkedAction);
                    // Cleared once taken, so each action runs only once.
                    cumulative.LinkedAction = "";
                }
                if (cumulative.LinkedActionAlt != null)
                {
                    linkedActionAlts.Add(cumulative.LinkedActionAlt);
                    cumulative.LinkedActionAlt = null;
                }
            }
            // The actions run after every sprite is updated, string actions before any
            // LinkedAction.
            foreach (var action in linkedActions)
            {
                // With no parent screen, the string actions are still cleared but never called.
                ParentScreen?.CallScript(action);
            }
            foreach (var action in linkedActionAlts)
            {
                LinkedAction.Evaluate(action);
            }
            base.UpdateBeforeInput();
        }
    }
}
