/*
 * Keeps a mouse cursor, a "clicker" variant of it and a tooltip frame as components of a screen
 * layer, and does work only when the game reports a mouse OS. Init swaps any existing three
 * controls for fresh ones from ControlsFactory and records their ids. Serialize appends those ids
 * and TooltipedControl after the base block, and Deserialize finds the controls again by id in
 * _components, so the base restore must already have put them there. Each frame, the update
 * methods move the cursor and clicker to the mouse and place the tooltip beside the cursor, held
 * inside a 1920x1080 area.
 */
using System.Collections.Generic;
using System.Linq;
using GuiCommons;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GameControls.Common.Factory;
using GuiCommons.Input;
using GuiCommons.Types.LayerTypes;

namespace GameScreen.Common.Layers
{
    public class CursorAndTooltipLayer : BaseLayer, ICursorAndTooltipLayer
    {
        /// <summary>
        /// Ids are stored so that Serialize can save them and Deserialize can look the controls up
        /// again in _components.
        /// </summary>
        private string _cursorId, _cursorClickerId;
        private string _tooltipId;

        /// <summary>
        /// These stay null until Init or Deserialize sets them, so every method checks for null
        /// before using them.
        /// </summary>
        private IFrameControl _cursor, _cursorClicker;
        private IFrameControl _tooltip;

        /// <summary>
        /// Default constructor required for serialization to work.
        /// </summary>
        public CursorAndTooltipLayer() : base()
        {
        }

        /// <summary>
        /// Default class constructor.
        /// </summary>
        /// <param name="parentScreen">A reference to the owner game screen.</param>
        public CursorAndTooltipLayer(IGameScreen parentScreen)
            : base(parentScreen)
        {
            _name = "CursorAndTooltip";
        }

        public override SaveBlock Serialize()
        {
            var block = base.Serialize();

            // These four children must stay in this order, because Deserialize reads them back at
            // positions count to count+3.
            block.Childs.Add(_cursorId.ToBlock());
            block.Childs.Add(_cursorClickerId.ToBlock());
            block.Childs.Add(_tooltipId.ToBlock());
            block.Childs.Add(TooltipedControl.ToBlock());

            return block;
        }

        /// <summary>
        /// Restores the object state from provided <see cref="SaveBlock"/>.
        /// </summary>
        /// <param name="block">The <see cref="SaveBlock"/> that contains the saved object state.</param>
        /// <returns>A total amount of members read from <see cref="SaveBlock"/>.</returns>
        public override int Deserialize(SaveBlock block)
        {
            var count = base.Deserialize(block);

            _cursorId = block.Childs[count].ToStr();
            _cursorClickerId = block.Childs[count + 1].ToStr();
            _tooltipId = block.Childs[count + 2].ToStr();

            TooltipedControl = block.Childs[count + 3].ToIBlockSerializable<IGuiControl>();

            // The casts require the components restored by base.Deserialize under these ids to be
            // frame controls.
            _cursor = (IFrameControl)_components[_cursorId];
            _cursorClicker = (IFrameControl)_components[_cursorClickerId];
            _tooltip = (IFrameControl)_components[_tooltipId];

            RegisterSinks();

            // Returns the base count plus the four children read here, so that a reader of a
            // derived block would know where to continue.
            return count + 3 + 1;
        }

        public override void Init()
        {
            // On a non-mouse OS nothing is created and the fields keep their current values.
            if (!Singleton.Instance.Game.IsMouseOS())
            {
                return;
            }

            // Old controls are removed first so that calling Init again, or after Deserialize,
            // leaves no stale entries in _components.
            if (_cursor != null)
            {
                IGuiControl control;
                _components.TryRemove(_cursor.Id, out control);
                _cursor = null;
            }

            if (_cursorClicker != null)
            {
                IGuiControl control;
                _components.TryRemove(_cursorClicker.Id, out control);
                _cursorClicker = null;
            }

            if (_tooltip != null)
            {
                IGuiControl control;
                _components.TryRemove(_tooltip.Id, out control);
                _tooltip = null;
            }

            _cursor = ControlsFactory.CreateCursor();
            _cursorId = _cursor.Id;
            _cursorClicker = ControlsFactory.CreateCursorClicker();
            _cursorClickerId = _cursorClicker.Id;
            _tooltip = ControlsFactory.CreateTooltipFrame();
            _tooltipId = _tooltip.Id;

            // The layer starts with the normal cursor visible and the clicker hidden.
            ShowClicker(false);

            _components.TryAdd(_cursor.Id, _cursor);
            _components.TryAdd(_cursorClicker.Id, _cursorClicker);
            _components.TryAdd(_tooltip.Id, _tooltip);
        }

        /// <summary>
        /// Cursor and clicker are mutually exclusive: true shows the clicker and hides the cursor,
        /// false does the reverse.
        /// </summary>
        public void ShowClicker(bool on)
        {
            if (!Singleton.Instance.Game.IsMouseOS())
            {
                return;
            }

            if (_cursorClicker != null)
            {
                _cursorClicker.Visible = on;
            }

            if (_cursor != null)
            {
                _cursor.Visible = !on;
            }
        }

        /// <summary>
        /// SetTooltipPosition2 dereferences this control, so it must be set whenever the tooltip
        /// has content and a cursor exists.
        /// </summary>
        public IGuiControl TooltipedControl { get; set; }

        /// <summary>
        /// Specifies a tooltip to show.
        /// </summary>
        /// <remarks>
        /// Putting a null to this property will hide the tooltip.
        /// </remarks>
        public IGuestContent TooltipContent
        {
            get => _tooltip == null ? null : _tooltip.Content;
            set
            {
                if (_tooltip == null) return;

                _tooltip.Content = value;
                // Tooltip visibility follows the content, so assigning null hides the frame.
                _tooltip.Visible = _tooltip.Content != null;
            }
        }

        /// <summary>
        /// Processes player input and does tooltip manipulation.
        /// </summary>
        public override void ProcessInput()
        {
            if (!Singleton.Instance.Game.IsMouseOS())
            {
                return;
            }

            // The press target is saved before base input handling and restored after it, so a
            // press on the cursor or tooltip does not replace the control chosen underneath.
            var result = Singleton.Instance.UserInputState.MousePressControl;

            base.ProcessInput();

            Singleton.Instance.UserInputState.MousePressControl = result;
        }

        /// <summary>
        /// The set of actions to execute before user input processing.
        /// </summary>
        public override void UpdateBeforeInput()
        {
            if (!Singleton.Instance.Game.IsMouseOS())
            {
                return;
            }

            MouseState mState = Singleton.Instance.UserInputState.MouseState;

            if (_cursor != null)
            {
                _cursor.AnchorX = mState.X;
                _cursor.AnchorY = mState.Y;
                _cursor.UpdateBeforeInput();
            }

            if (_cursorClicker != null)
            {
                _cursorClicker.AnchorX = mState.X;
                _cursorClicker.AnchorY = mState.Y;
                _cursorClicker.UpdateBeforeInput();

                // Update the position of attached tooltip (temporally), because it is needed to check if cursor dwells over the controls below.
                if (_tooltip?.Content != null && _cursor != null)
                {
                    SetTooltipPosition2(Singleton.Instance.UserInputState.MouseState);
                }
            }

            // The tooltip updates after its anchor is set, so the new position takes effect in
            // this pass.
            _tooltip?.UpdateBeforeInput();
        }

        /// <summary>
        /// The set of actions to execute after user input processing.
        /// </summary>
        public override void UpdateAfterInput()
        {
            if (!Singleton.Instance.Game.IsMouseOS())
            {
                return;
            }

            _cursor?.UpdateAfterInput();
            _cursorClicker?.UpdateAfterInput();

            // The tooltip is positioned again after input, because the tooltiped control or the
            // tooltip content may have changed during input.
            if (_tooltip?.Content != null && _cursor != null)
            {
                SetTooltipPosition2(Singleton.Instance.UserInputState.MouseState);
            }

            _tooltip?.UpdateAfterInput();
        }

        /// <summary>
        /// Places the tooltip to the right of the cursor and moves it when it would cross the edge
        /// of a 1920x1080 area; the tooltip is updated first so its Width and Height are current.
        /// </summary>
        private void SetTooltipPosition2(MouseState mouseState)
        {
            // Update control state for correct size calculations.
            _tooltip.UpdateBeforeInput();

            int Top, Left;
            // This rectangle is the tooltiped control's position with its viewport slide added;
            // only the top-edge fallback below uses it.
            Rectangle tooltipedRect = new Rectangle(
                TooltipedControl.Rectangle.Left + TooltipedControl.ParentViewport.XSlide,
                TooltipedControl.Rectangle.Top + TooltipedControl.ParentViewport.YSlide,
                TooltipedControl.Rectangle.Width, TooltipedControl.Rectangle.Height);

            int shiftHoryz = SysConfig.Gui.Cursor.CursorPointShiftH;
            int shiftVert = SysConfig.Gui.Cursor.CursorPointShiftV;
            int sz = SysConfig.Gui.Cursor.CursorSize;

            // With CursorSize 32, shifts 8 and the mouse at (100, 200), the default spot is Left
            // 140, Top 208.
            Left = mouseState.X + sz + shiftHoryz;
            Top = mouseState.Y + shiftVert;

            if (Top < 0)
            {
                Top = shiftVert;
            }

            // If the tooltip would run past the bottom edge, it is pulled up so its bottom sits
            // shiftVert above 1080.
            if ((Top + _tooltip.Height) > (1080 - shiftVert))
            {
                Top = 1080 - _tooltip.Height - shiftVert;
            }

            if (Left > mouseState.X && Left < (mouseState.X + sz + shiftHoryz))
            {
                Left = mouseState.X + sz + shiftHoryz;
            }

            // If it overflows the right edge, it is pinned to that edge and moved below the cursor
            // instead, e.g. X 1800, width 300 gives Left 1612 and Top Y+40 with the numbers above.
            if ((Left + _tooltip.Width) > (1920 - shiftHoryz))
            {
                Left = 1920 - _tooltip.Width - shiftHoryz;

                Top = mouseState.Y + sz + shiftVert;
                if (Top > mouseState.Y && Top < (mouseState.Y + sz + shiftVert))
                {
                    Top = mouseState.Y + sz + shiftVert;
                }

                // If the spot below the cursor is still above the screen, the tooltip goes just
                // under the tooltiped control.
                if (Top < 0)
                {
                    Top = tooltipedRect.Top + tooltipedRect.Height + shiftVert;
                    if (Top > mouseState.Y && Top < (mouseState.Y + sz + shiftVert))
                    {
                        Top = mouseState.Y + sz + shiftVert;
                    }
                }

                // If the spot below the cursor runs past the bottom edge, the tooltip goes above
                // the cursor at Y minus its height minus shiftVert.
                if ((Top + _tooltip.Height) > (1080 - shiftVert))
                {
                    Top = mouseState.Y - _tooltip.Height - shiftVert;
                    if (Top > mouseState.Y && Top < (mouseState.Y + sz + shiftVert))
                    {
                        Top = mouseState.Y + sz + shiftVert;
                    }
                }
            }

            // The last clamp keeps the tooltip's left edge on screen when it is wider than the
            // space left of the right edge.
            if (Left < 0)
            {
                Left = shiftHoryz;
            }

            _tooltip.AnchorX = Left;
            _tooltip.AnchorY = Top;
        }
    }
}
