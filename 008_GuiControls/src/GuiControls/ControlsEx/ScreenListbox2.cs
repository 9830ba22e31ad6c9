/*
 * Builds a vertically scrolling list of controls stacked top to bottom, with an optional
 * screen-covering color drawn behind it. Controls come in through AddToListbox. It drops any
 * pending temporary label, places the new cell at the running _nextCellTop cursor via AddCell, and
 * grows the panel height up to the limit set by LockHeight. When the vertical scrollbar appears or
 * disappears, it shifts every guest sideways. UpdateCell and DeleteCell keep the stack contiguous
 * by moving every guest below the changed cell, adjusting the cursor and restoring the scroll
 * position afterwards. Input handling replaces the base routine, so the mouse wheel scrolls the
 * list and a press that started on the panel still completes after the mouse leaves it.
 */
using Engine3DProxy.Helpers;
using GuiCommons;
using GuiCommons.Exceptions;
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;
using System;
using System.Collections.Generic;
using Drawing = Engine3DProxy.Helpers.Drawing;

namespace GuiControls.ControlsEx
{
    public class ScreenListbox2 : ScrollablePanel
    {
        public float ScreenBlockerTransparency { get; set; }
        public string ScreenBlockerColor { get; set; }
        /// <summary>
        /// Fixed area covered by the screen blocker in Draw, independent of the panel's own bounds.
        /// </summary>
        private Rectangle _screenRectangle = new Rectangle(0, 0, 1920, 1080);
        public bool DrawBackground { get; set; } = true;

        public int Spacing_InBetween { get; set; } = 8;
        public int Spacing_Left { get; set; } = 8;
        public int Spacing_Right { get; set; } = 8;
        /// <summary>
        /// Width handed to AddCell for centering cells; kept in step with the LockWidth override
        /// and restored by Deserialize.
        /// </summary>
        private int _availableWidth;
        /// <summary>
        /// Ceiling for the height AddToListbox grows the panel to; recorded by the LockHeight
        /// override only.
        /// </summary>
        private int _maxHeightLimit;
        /// <summary>
        /// Offset cursor for the next cell. AddCell moves each new cell by these values and then
        /// advances _nextCellTop by the cell height. UpdateCell, DeleteCell and Clear adjust it so
        /// it stays at the bottom of the stack.
        /// </summary>
        private int _nextCellLeft;
        protected int _nextCellTop;
        private int _leftPadding;
        private int _topPadding;
        /// <summary>
        /// Ids of cells added with spacing false; DeleteCell subtracts no extra 8 pixels for these,
        /// matching what AddCell added for them.
        /// </summary>
        private readonly HashSet<string> _cellsWithoutSpacing = new HashSet<string>();
        /// <summary>
        /// Appends seven values after the base block; Deserialize reads them back in the same
        /// order, so both lists must change together.
        /// </summary>
        public override SaveBlock Serialize()
        {
            var block = base.Serialize();
            block.Childs.Add(_nextCellLeft.ToBlock());
            block.Childs.Add(_nextCellTop.ToBlock());
            block.Childs.Add(_leftPadding.ToBlock());
            block.Childs.Add(_topPadding.ToBlock());
            block.Childs.Add(DrawBackground.ToBlock());
            block.Childs.Add(_availableWidth.ToBlock());
            block.Childs.Add(_maxHeightLimit.ToBlock());
            return block;
        }
        public override int Deserialize(SaveBlock block)
        {
            int pos = base.Deserialize(block);
            _nextCellLeft = block.Childs[pos].ToInt();
            _nextCellTop = block.Childs[pos+1].ToInt();
            _leftPadding = block.Childs[pos+2].ToInt();
            _topPadding = block.Childs[pos+3].ToInt();
            DrawBackground = block.Childs[pos + 4].ToBool();
            _availableWidth = block.Childs[pos + 5].ToInt();
            _maxHeightLimit = block.Childs[pos + 6].ToInt();
            // Returns the index just past the seven values read here (pos + 7), so a subclass can
            // continue reading from there.
            return pos + 6 + 1;
        }
        /// <summary>
        /// Adds a placeholder text row named tempLabel that spans the available width and grows in
        /// height with its text. The next AddToListbox call deletes it before adding its control,
        /// so it lasts only until something else is added.
        /// </summary>
        public void AddTempLabel(string text, string tooltip)
        {
            var button = new Button()
            {
                Enabled = true,
                Padding = new Sides(0),
                FrameDrawingMethod = EFrameDrawingMethod.None,
                FaceDrawingMethod = EFaceDrawingMethod.BuildInColor,
                FaceBuiltInColor = "ColorBlack",
                Transparency = 1f,
                AnchorType = EAnchorType.LeftTop,
                AnchorX = 4,
                AnchorY = 0,
                Border = new Sides(SysConfig.Gui.Common.Border),
                Visible = true,
                LinkedAction = "",
                Name = "tempLabel",
                Content = new TextContent()
                {
                    Text = text,
                    HAlign = EHorizontalAlignment.Left,
                    VAlign = EVerticalAlignment.Center
                }
            };
            button.LockWidth(GetAvailableWidth());
            button.UnlockHeight(SysConfig.Gui.Common.MIN_HEIGHT, int.MaxValue);
            // A tooltip is attached only for non-empty text.
            if (!string.IsNullOrEmpty(tooltip))
            {
                button.Tooltip = new TextContent()
                {
                    Text = tooltip
                };
            }
            button.Init();
            AddToListbox(button);
        }
        /// <summary>
        /// Adds a disabled, transparent, zero-width cell whose locked height creates a vertical gap
        /// in the stack.
        /// </summary>
        public void AddSeparator(int height)
        {
            var button = new Button()
            {
                Enabled = false,
                Padding = new Sides(0),
                FrameDrawingMethod = EFrameDrawingMethod.None,
                FaceDrawingMethod = EFaceDrawingMethod.Transparent,
                Transparency = 1f,
                AnchorType = EAnchorType.LeftTop,
                AnchorX = 0,
                AnchorY = 0,
                Border = new Sides(0),
                Visible = true,
                LinkedAction = ""
            };
            button.LockWidth(0);
            button.LockHeight(height);
            button.Init();
            AddToListbox(button);
        }
        public int GetAvailableWidth()
        {
            return _availableWidth;
        }
        /// <summary>
        /// Besides locking the width, records it as the width cells are centered in.
        /// </summary>
        public override void LockWidth(int value)
        {
            _availableWidth = value;
            base.LockWidth(value);
        }
        /// <summary>
        /// Besides locking the height, records it as the ceiling AddToListbox may grow to.
        /// </summary>
        public override void LockHeight(int value)
        {
            _maxHeightLimit = value;
            base.LockHeight(value);
        }
        public void AddToListbox(IFrameControl control)
        {
            // Removing the temporary label first lets the new control take its place at the
            // cursor.
            var tempLabel = GetGuestByName("tempLabel");
            if (tempLabel != null)
            {
                DeleteCell(tempLabel.Id);
            }
            Refresh();
            // Scrollbar visibility before the add is kept so that the sideways shift below happens
            // only when visibility changes.
            var vScrollWasVisible = _vScroll.Visible;
            Refresh();
            AddCell(control, _availableWidth);
            // Grows the panel to fit the cells plus one gap, capped by the LockHeight limit. For
            // example, a limit of 250 and a cursor of 300 give min(250, 308) = 250, and the rest
            // is reached by scrolling.
            OnSetInternalHeight(Math.Min(_maxHeightLimit, _nextCellTop + Spacing_InBetween));
            Refresh();
            // When the scrollbar has just appeared, every guest moves 17 pixels left; when it has
            // just vanished, they move 17 right. This is the same amount AddCell subtracts from
            // AnchorX while the bar is visible.
            if (_vScroll.Visible && !vScrollWasVisible)
            {
                foreach (var guest in _contentContainer.GuestContentDictionary.Keys)
                {
                    _contentContainer.GuestContentDictionary[guest].Offset(-17, 0);
                }
            }
            else if(vScrollWasVisible && !_vScroll.Visible)
            {
                foreach (var guest in _contentContainer.GuestContentDictionary.Keys)
                {
                    _contentContainer.GuestContentDictionary[guest].Offset(17, 0);
                }
            }
            Refresh();
        }

        /// <summary>
        /// Sets the height through base.LockHeight, leaving the _maxHeightLimit ceiling unchanged.
        /// It then moves all guests by none of the realized change for top anchors, half of it for
        /// center anchors and all of it for bottom anchors. The change is measured after Refresh,
        /// so only what actually took effect counts. For example, a center-anchored panel growing
        /// from 200 to 250 shifts guests by -25, and a change of 51 also gives -25 because integer
        /// division truncates.
        /// </summary>
        private void OnSetInternalHeight(int value)
        {
            var originalHeight = Height;
            base.LockHeight(value);
            Refresh();
            var realizedHeightDifference = Height - originalHeight;
            int offset;
            switch (_anchorType)
            {
                case EAnchorType.LeftTop:
                case EAnchorType.TopCenter:
                case EAnchorType.RightTop:
                    offset = 0;
                    break;
                case EAnchorType.LeftCenter:
                case EAnchorType.CenterCenter:
                case EAnchorType.RightCenter:
                    offset = -realizedHeightDifference / 2;
                    break;
                case EAnchorType.LeftBottom:
                case EAnchorType.BottomCenter:
                case EAnchorType.RightBottom:
                    offset = -realizedHeightDifference;
                    break;
                default:
                    // Anchor values outside the nine handled cases throw.
                    throw UnknowEnumMemberException.Create(_anchorType);
            }
            foreach (var guest in _contentContainer.GuestContentDictionary.Keys)
            {
                _contentContainer.GuestContentDictionary[guest].Offset(0, offset);
            }
        }
        ////////////////////////////////////////
        ///Overriden input handling + innerPanel only
        public override void UpdateBeforeInput()
        {
            // Resets to the default state before the base update, so this frame's input handling
            // sets the state anew.
            SetDefaultState();
            base.UpdateBeforeInput();
        }
        public override void ProcessInput()
        {
            if (!Visible)
                return;

            // With the mouse outside, only the press and release handling in MyUpdateStateForMouse
            // runs, and the child controls get no input.
            if (IsNotMouseOver(Singleton.Instance.UserInputState.MouseState))
            {
                MyUpdateStateForMouse();
                return;
            }

            var wheelScrolled = false;

            if (!Visible)
                return;

            var mouseState = Singleton.Instance.UserInputState.MouseState;

            if (!Singleton.Instance.UserInputState.MouseWheelHandled && IsMouseOver(mouseState) &&
                Singleton.Instance.UserInputState.MouseState.ScrollWheel != 0)
            {
                int maxScroll = _vScroll.GetMaxScroll();
                int minScroll = _vScroll.GetMinScroll();

                // Each wheel unit moves the scroll by a tenth in the opposite direction;
                // ScrollWheel 120 gives -12. The result is clamped to the scrollbar's range before
                // it is applied.
                double mreduction = -0.1 * Singleton.Instance.UserInputState.MouseState.ScrollWheel;
                int toTransform = _vScroll.GetScroll() + (int)mreduction;
                if (toTransform < minScroll) toTransform = minScroll;
                if (toTransform > maxScroll) toTransform = maxScroll;

                _vScroll.TrySetScroll(toTransform);

                wheelScrolled = true;
            }

            // Child controls receive input after the wheel scroll has been applied, in this fixed
            // order.
            _contentContainer.ProcessInput();
            _vScroll.ProcessInput();
            _hScroll.ProcessInput();
            _cornerButton.ProcessInput();
            _innerPanel.ProcessInput();

            if (wheelScrolled)
            {
                // The wheel is marked handled only when no control holds the mouse press, or this
                // control does.
                if (string.IsNullOrEmpty(Singleton.Instance.UserInputState.MousePressControl) ||
                    Singleton.Instance.UserInputState.MousePressControl == Id)
                {
                    Singleton.Instance.UserInputState.MouseWheelHandled = true;
                    Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = true;
                }
            }
        }

        protected bool IsNotMouseOver(MouseState mouseState)
        {
            return !base.IsMouseOver(mouseState);
        }

        /// <summary>
        /// Handle input for the mouse and update the state
        /// </summary>
        protected void MyUpdateStateForMouse()
        {
            // Acts only when no handler has taken the mouse yet this frame, the panel is visible,
            // the mouse is outside the panel and MousePressControl equals this panel's Id.
            if (!Singleton.Instance.UserInputState.MouseInputHandled)
            {
                if (!Visible)
                    return;

                var mouseState = Singleton.Instance.UserInputState.MouseState;

                var checkMouse = IsNotMouseOver(mouseState);
                if (!checkMouse)
                    return;
                if (Singleton.Instance.UserInputState.MousePressControl != Id)
                    return;

                Singleton.Instance.UserInputState.MouseInputHandled = true;

                if (mouseState.LeftButton == EButtonState.Pressed)
                {
                    SetMouseDownState();

                    // The two flags make MouseDown fire once per press rather than on every frame
                    // the button is held.
                    if (!_mouseWasPressed && _mouseWasNOTPressed)
                    {
                        _mouseWasNOTPressed = false;
                        _mouseWasPressed = true;

                        if (Enabled)
                            FireMouseDown();
                    }
                }
                else
                {
                    _mouseWasNOTPressed = true;

                    SetHoveredState();
                    FireTooltipAvailable();

                    // Releasing after a recorded press fires MouseUp and then Click, even though
                    // the mouse is outside the panel.
                    if (Enabled && _mouseWasPressed)
                    {
                        FireMouseUp();
                        FireClick();
                    }

                    _mouseWasPressed = false;
                }
            }
        }
        public override void Draw()
        {
            // The blocker is drawn before base.Draw so the panel paints over it, filling
            // _screenRectangle with ScreenBlockerColor at ScreenBlockerTransparency.
            if (DrawBackground)
            {
                Drawing.Face.DrawBuildInColor(ScreenBlockerColor, ScreenBlockerTransparency, _screenRectangle, ParentViewport);
            }
            base.Draw();
        }
        public ScreenListbox2()
        {
            ForceVScrollVisible = true;
            Name = "Scrollable area - listbox";

            AnchorType = EAnchorType.LeftTop;
            AnchorX = 0;
            AnchorY = 0;

            // These calls go through the overrides, so _maxHeightLimit and _availableWidth both
            // start at 250.
            LockHeight(250);
            LockWidth(250);

            Border = new Sides(0);
            Padding = new Sides(0);

            FrameDrawingMethod = EFrameDrawingMethod.None;
            FaceDrawingMethod = EFaceDrawingMethod.BuildInColor_With_Gradient;

            FaceTrueColor = SysConfig.Gui.Common.TrueColor;
            FaceTintColor = SysConfig.Gui.Common.FaceTint;
            BorderTintColor = SysConfig.Gui.Common.BorderTint;
        }

        public override void Init()
        {
            base.Init();
            // Padding built from _leftPadding and _topPadding is applied after base.Init. The
            // container is then marked changed and reinitialized so the padding takes effect.
            _contentContainer.Padding = new Sides(_leftPadding, _topPadding, _leftPadding, _topPadding);
            _contentContainer.MarkChanged();
            _contentContainer.Init();
            _contentContainer.UpdateBeforeInput();
        }

        /// <summary>
        /// Centers a control horizontally in availableWidth between Spacing_Left and Spacing_Right
        /// and places it at the cursor. With width 250, a 200-wide cell and both spacings 8,
        /// AnchorX = 8 + (250 - 200 - 16) / 2 = 25 using integer division, or 8 while the vertical
        /// scrollbar is visible.
        /// </summary>
        public void AddCell(IFrameControl cellContent, int availableWidth, bool spacing = false)
        {
            cellContent.AnchorType = EAnchorType.LeftTop;
            cellContent.AnchorX = Spacing_Left + ((availableWidth - cellContent.Width - Spacing_Left - Spacing_Right) / 2);
            if (_vScroll.Visible)
            {
                cellContent.AnchorX = Spacing_Left + ((availableWidth - cellContent.Width - Spacing_Left - Spacing_Right) / 2) - 17;
            }
            // Every cell sits Spacing_InBetween below its offset, which makes the gap between
            // rows.
            cellContent.AnchorY = Spacing_InBetween;

            cellContent.Init();
            cellContent.Offset(_nextCellLeft, _nextCellTop);

            AddGuestControl(cellContent);
            Refresh();
            cellContent.Refresh();

            _nextCellLeft = 0;
            // The cursor advances by the cell height, plus 8 only when spacing is true. Cells
            // added without that 8 are recorded so DeleteCell removes the right amount.
            _nextCellTop += cellContent.Height + (spacing ? 8 : 0);
            if (!spacing) _cellsWithoutSpacing.Add(cellContent.Id);
        }

        /// <summary>
        /// Replaces the guest with originalControlId by control, which takes over the old cell's
        /// top-left position, tooltip sink and spacing record; originalControlId must be a current
        /// guest. Guests lower than the old cell move by the height change. For example, replacing
        /// a 40-high cell at top 100 with a 60-high one moves every guest with Top greater than 100
        /// down 20, and the cursor down 20.
        /// </summary>
        public void UpdateCell(string originalControlId, IFrameControl control)
        {
            // Refreshing first makes control's Top, Left and Height current before the offsets are
            // measured from them.
            control.Refresh();
            var originalControlBasic = (IBasicControl)GuestContentDictionary[originalControlId];
            var originalTop = originalControlBasic.Top;
            var originalLeft = originalControlBasic.Left;
            var originalHeight = originalControlBasic.Height;

            var tempTop = control.Top;
            var tempLeft = control.Left;
            var tempHeight = control.Height;

            var offsetTop = originalTop - tempTop;
            var offsetLeft = originalLeft - tempLeft;
            var offsetHeight = tempHeight - originalHeight;

            control.Offset(offsetLeft, offsetTop);
            control.Sink_TooltipAvailable_Trg = Sink_TooltipAvailable_Trg;

            // The old entry is removed before the loop and the new one added after it, so neither
            // is shifted along with the cells below.
            GuestContentDictionary.TryRemove(originalControlId, out IGuiControl originalControl);
            control.Init();

            foreach (var item in GuestContentDictionary.Values)
            {
                if (item.Top > originalTop)
                {
                    item.Offset(0, offsetHeight);
                }
            }
            GuestContentDictionary.TryAdd(control.Id, control);
            if (_cellsWithoutSpacing.Remove(originalControlId)) _cellsWithoutSpacing.Add(control.Id);
            // The scroll value is saved and restored around Refresh so the view stays where it
            // was.
            var setScroll = _vScroll.GetScroll();
            Refresh();
            _vScroll.TrySetScroll(setScroll);
            _nextCellTop += offsetHeight;
        }

        /// <summary>
        /// Removes a guest and closes the gap by moving every guest below it up by its height plus
        /// 8, or by its height alone when it was added without spacing. For example, deleting a
        /// 40-high cell added through AddToListbox moves those guests up 40 and the cursor up 40.
        /// </summary>
        public void DeleteCell(string originalControlId)
        {
            var originalControlBasic = (IBasicControl)GuestContentDictionary[originalControlId];
            var originalTop = originalControlBasic.Top;
            var originalHeight = originalControlBasic.Height;
            var cellSpacing = _cellsWithoutSpacing.Remove(originalControlId) ? 0 : 8;

            GuestContentDictionary.TryRemove(originalControlId, out IGuiControl originalControl);

            foreach (var item in GuestContentDictionary.Values)
            {
                if (item.Top > originalTop)
                {
                    item.Offset(0, -originalHeight - cellSpacing);
                }
            }
            var setScroll = _vScroll.GetScroll();
            _innerPanel.Refresh();
            Refresh();
            _vScroll.TrySetScroll(setScroll);
            _nextCellTop -= originalHeight + cellSpacing;
        }

        /// <summary>
        /// Removes all guests and moves the cursor back to the top, so the next AddCell starts at
        /// offset 0.
        /// </summary>
        public void Clear()
        {
            GuestContentDictionary.Clear();
            Refresh();
            _nextCellLeft = 0;
            _nextCellTop = 0;
        }

        public int GetSliderPos()
        {
            return _vScroll.GetScroll();
        }

        public void SetSliderPos(int pos)
        {
            _vScroll.TrySetScroll(pos);
        }

        /// <summary>
        /// Narrows the guest area to the client width minus the scrollbar width and one border,
        /// keeping the base X, Y and height.
        /// </summary>
        public override Rectangle GuestArea
        {
            get
            {
                var area = base.GuestArea;
                return new Rectangle(area.X, area.Y, ClientRectangle.Width - SysConfig.Gui.Scrollbar.ScrollbarWidth - SysConfig.Gui.Common.Border,
                    area.Height);
            }
        }
    }
}
