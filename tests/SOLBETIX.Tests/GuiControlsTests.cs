/*
 * Drives a bare GUI layer with made-up mouse frames, with no screen flow or game loop, to check
 * which button a click reaches. Frame sets the shared input state and runs the layer's update,
 * input and update steps in that order; Click is a frame with the button up, one with it down and
 * one with it up again at a single point. PuzzleBoardTests uses Frame to drag pieces.
 */
using System.Collections.Generic;
using GameScreen.Common.Layers;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Controls;
using Xunit;

namespace SOLBETIX.Tests
{
    [Collection("Engine")]
    public class GuiControlsTests
    {
        /// <summary>
        /// MouseInputHandled is cleared every frame so the layer handles the new state;
        /// MousePressControl is emptied only when the button is up, so while the button is held it
        /// keeps whatever the layer put there.
        /// </summary>
        internal static void Frame(BaseLayer layer, int x, int y, bool pressed)
        {
            var input = Singleton.Instance.UserInputState;
            var released = EButtonState.Released;
            input.MouseState = new MouseState(x, y, 0, pressed ? EButtonState.Pressed : released, released, released, released, released);
            input.MouseInputHandled = false;
            if (!pressed)
            {
                input.MousePressControl = "";
            }
            layer.UpdateBeforeInput();
            layer.ProcessInput();
            layer.UpdateAfterInput();
        }

        private static void Click(BaseLayer layer, int x, int y)
        {
            Frame(layer, x, y, false);
            Frame(layer, x, y, true);
            Frame(layer, x, y, false);
        }

        /// <summary>
        /// Each button is 200 by 50 with its top at y 100, so "under" at x 100 spans 100 to 300,
        /// "top" at 200 spans 200 to 400, and they overlap from 200 to 300.
        /// </summary>
        private static Button MakeButton(BaseLayer layer, int x, int zIndex, List<string> clicks, string name)
        {
            var button = new Button
            {
                ZIndex = zIndex,
                LinkedActionAlt = LinkedAction.FromAction((caller, id, parameters) => clicks.Add(id), name)
            };
            button.Anchor(x, 100, EAnchorType.TopLeft);
            button.LockWidth(200);
            button.LockHeight(50);
            button.Init();
            layer.AddComponent(button.Id, button);
            return button;
        }

        [Fact]
        public void ClickRunsTheTopEnabledButtonsActionOnce()
        {
            var layer = new CommonGUILayer(null);
            var clicks = new List<string>();
            var under = MakeButton(layer, 100, 2, clicks, "under");
            MakeButton(layer, 200, 1, clicks, "top");

            // x 150 lies only on "under".
            Click(layer, 150, 120);
            Assert.Equal(new[] { "under" }, clicks);

            // where the buttons overlap, only the nearer one (smaller ZIndex) gets the click
            Click(layer, 250, 120);
            Assert.Equal(new[] { "under", "top" }, clicks);

            // a press that starts outside and ends over the button is no click
            Frame(layer, 10, 10, true);
            Frame(layer, 150, 120, true);
            Frame(layer, 150, 120, false);
            Assert.Equal(2, clicks.Count);

            under.Enabled = false;
            Click(layer, 150, 120);
            Assert.Equal(2, clicks.Count);
        }
    }
}
