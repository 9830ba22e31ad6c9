/*
 * A vertical scrollbar whose thumb is a child SliderButton placed in pixels inside the client
 * rectangle; the thumb's offset maps to a scroll offset in a larger virtual area by the ratio
 * (VirtualSize - ViewportSize) / (track height - thumb height). Dragging works through pipeline
 * sinks named by GUID handles: the thumb fires its mouse-down and mouse-up to those sinks, the
 * handlers claim or release the shared gesture, and ProcessInput calls MoveSlider each frame while
 * the thumb is held. A mouse-up on the track itself centres the thumb on the pointer. Every move
 * records the thumb's offset in _sliderShift, which Refresh uses to place the thumb again. Slider
 * is created in Init, and most members use it without a null check, so Init has to run first.
 */
using System;
using Engine3DProxy.Helpers;
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Controls
{
    /// <summary>
    /// Vertical scrollbar displayed as a slider, with -/+ buttons.
    /// </summary>
    public class VScrollBar : SimpleControl
    {
        #region Serialization Members

        /// <summary>
        /// Eight children are appended after the base data; Deserialize reads them back at offsets
        /// i to i + 7, so both lists must change together. _sliderShift is not stored.
        /// </summary>
        public override SaveBlock Serialize()
        {
            var saveBlock = base.Serialize();

            saveBlock.Childs.Add(mouseButtonPressed.ToBlock());
            saveBlock.Childs.Add(Slider.ToBlock());
            saveBlock.Childs.Add(VirtualSize.ToBlock());
            saveBlock.Childs.Add(ViewportSize.ToBlock());
            saveBlock.Childs.Add(_sliderMouseDown.ToBlock());
            saveBlock.Childs.Add(_deltaY.ToBlock());
            saveBlock.Childs.Add(_sink_MouseDown_hnd.ToBlock());
            saveBlock.Childs.Add(_sink_MouseUp_hnd.ToBlock());

            return saveBlock;
        }

        public override int Deserialize(SaveBlock block)
        {
            var i = base.Deserialize(block);

            mouseButtonPressed = block.Childs[i].ToBool();
            // The thumb is stored as a nested serializable block and rebuilt here as a
            // SliderButton.
            Slider = block.Childs[i + 1].ToIBlockSerializable<SliderButton>();
            VirtualSize = block.Childs[i + 2].ToInt();
            ViewportSize = block.Childs[i + 3].ToInt();
            _sliderMouseDown = block.Childs[i + 4].ToBool();
            _deltaY = block.Childs[i + 5].ToInt();
            // The handle fields are written directly, bypassing the property setters, so no sink
            // is registered here; RegisterSinks does that later under the restored handles.
            _sink_MouseDown_hnd = block.Childs[i + 6].ToStr();
            _sink_MouseUp_hnd = block.Childs[i + 7].ToStr();

            return i + 8;
        }

        /// <summary>
        /// The thumb is a separate object, so its references are restored through its own call.
        /// </summary>
        public override void RestoreReferences()
        {
            base.RestoreReferences();

            Slider?.RestoreReferences();
        }
        #endregion


        protected bool mouseButtonPressed;

        /// <summary>
        /// Set by the thumb's mouse-down sink and cleared by its mouse-up sink; MoveSlider does
        /// nothing while it is false.
        /// </summary>
        private bool _sliderMouseDown;
        /// <summary>
        /// Distance from the thumb's top to the pointer at the moment of the grab, so the thumb
        /// keeps its grip point during a drag: with the top at 100 and the pointer at 112 it is 12,
        /// and a pointer at 150 then puts AnchorY at 138.
        /// </summary>
        private int _deltaY;
        /// <summary>
        /// Thumb offset from the track top, fractional when AnchorYExact is in use;
        /// UpdateMainStructure truncates it to place the thumb.
        /// </summary>
        private double _sliderShift;
        private string _sink_MouseDown_hnd;
        private string _sink_MouseUp_hnd;

        /// <summary>
        /// Inner slider on the scrollbar.
        /// </summary>
        public SliderButton Slider { get; set; }

        /// <summary>
        /// Total height of the region to scroll. Should be larger than the viewport size to enable scrolling.
        /// </summary>
        public int VirtualSize { get; set; }
        /// <summary>
        /// Height of the viewport to scroll.
        /// </summary>
        public int ViewportSize { get; set; }

        public bool IsSliderDown { get => _sliderMouseDown; }

        /// <summary>
        /// Handle of the sink receiving mouse up of the slider.
        /// </summary>
        public string Sink_MouseUp_hnd
        {
            get
            {
                return _sink_MouseUp_hnd;
            }
            set
            {
                // The old handle is unregistered before the new one is stored, so each scrollbar
                // keeps a single mouse-up sink.
                Pipeline.Instance.UnregisterSink(Sink_MouseUp_hnd);
                _sink_MouseUp_hnd = value;
                Pipeline.Instance.RegisterSink(Sink_MouseUp_hnd, new EventHandler<EventArgs>(Slider_MouseUp));
            }
        }

        /// <summary>
        /// Handle of the sink receiving mouse down of the slider.
        /// </summary>
        public string Sink_MouseDown_hnd
        {
            get
            {
                return _sink_MouseDown_hnd;
            }
            set
            {
                Pipeline.Instance.UnregisterSink(Sink_MouseDown_hnd);
                _sink_MouseDown_hnd = value;
                Pipeline.Instance.RegisterSink(Sink_MouseDown_hnd, new EventHandler<EventArgs>(Slider_MouseDown));
            }
        }

        /// <summary>
        /// Indicates whether the virtual size of scrollbars viewport is large enough to require scrolling.
        /// </summary>
        public bool HasSlide
        {
            get
            {
                // A virtual area no taller than the viewport has nothing to scroll; GetButtonSize
                // then gives the thumb the full track.
                return VirtualSize > ViewportSize;
            }
        }

        public override float Transparency
        {
            get
            {
                return base.Transparency;
            }

            set
            {
                // The value is passed on to the thumb so that both fade together; Slider is null
                // until Init.
                base.Transparency = value;

                if (Slider != null)
                {
                    Slider.Transparency = value;
                }
            }
        }

        public override void RegisterSinks()
        {
            base.RegisterSinks();

            Pipeline.Instance.RegisterSink(Sink_MouseDown_hnd, new EventHandler<EventArgs>(Slider_MouseDown));
            Pipeline.Instance.RegisterSink(Sink_MouseUp_hnd, new EventHandler<EventArgs>(Slider_MouseUp));
            Slider?.RegisterSinks();
        }

        public override void UnregisterSinks()
        {
            base.UnregisterSinks();

            Pipeline.Instance.UnregisterSink(Sink_MouseDown_hnd);
            Pipeline.Instance.UnregisterSink(Sink_MouseUp_hnd);
            Slider?.UnregisterSinks();
        }

        /// <summary>
        /// Gets the current viewport shift within the virtual area, computed from the slider position.
        /// </summary>
        /// <returns></returns>
        public double GetViewportSlide()
        {
            // AnchorYExact holds a fractional position, but when its rounded value differs from
            // AnchorY, AnchorY is taken as the newer value and used instead. Example: track at Y 0
            // with height 200 and a thumb 50 high leaves 150; with VirtualSize 1000 and
            // ViewportSize 250 the range is 750, so a thumb at 30 gives 30 * 750 / 150 = 150.
            var sliderPosition = (int)System.Math.Round(Slider.AnchorYExact, 0) != Slider.AnchorY ? Slider.AnchorY - _clientRectangle.Y : Slider.AnchorYExact - _clientRectangle.Y;
            var heightDifference = _clientRectangle.Height - Slider.Height;
            // Zero when the thumb fills the track, which is the case whenever HasSlide is false.
            if (heightDifference == 0)
            {
                return 0.0;
            }

            var result = 1.0 * sliderPosition * (VirtualSize - ViewportSize) / heightDifference;
            return result;
        }
        /// <summary>
        /// Affects viewport slide, allows passing the vertical size of whole virtual, which then gets mapped inside of the sliders clientRectangle. 
        /// Shift in viewport is then computed.
        /// </summary>
        /// <param name="value"></param>
        public void SetViewportSlide(double value)
        {
            // The inverse of GetViewportSlide: with the numbers above, a value of 150 gives a
            // shift of 30.
            var targetSpace = _clientRectangle.Height - Slider.Height;
            if (targetSpace == 0)
            {
                return;
            }
            var shift = value * targetSpace / (VirtualSize - ViewportSize);
            // It writes to whichever of the two anchors the rule in GetViewportSlide currently
            // takes as valid.
            if ((int)System.Math.Round(Slider.AnchorYExact, 0) != Slider.AnchorY)
            {
                Slider.AnchorY = (int)(shift + _clientRectangle.Y);
            }
            else
            {
                Slider.AnchorYExact = shift + _clientRectangle.Y;
            }

            // The thumb is clamped to the range from the track top to the track bottom minus its
            // height.
            if (Slider.AnchorY < _clientRectangle.Y)
            {
                Slider.AnchorY = _clientRectangle.Y;
            }
            if (Slider.AnchorY > (_clientRectangle.Y + _clientRectangle.Height - Slider.Height))
            {
                Slider.AnchorY = _clientRectangle.Y + _clientRectangle.Height - Slider.Height;
            }
            // _sliderShift must follow every move, or the next Refresh puts the thumb back at its
            // old place.
            UpdateSliderShift();
        }


        /// <summary>
        /// Affects only the sliders virtual position based on an absolute value of a virtual/viewport area.
        /// Careful, the left over part (descimal) of the position gets lost (always lower), so scrolling up is impossible.
        /// </summary>
        /// <param name="value"></param>
        public void SetViewportSlide_Careless(double value)
        {
            // Uses the same mapping as SetViewportSlide but does not clamp or update _sliderShift,
            // so the thumb can leave the track and a later Refresh places it from the earlier
            // shift.
            var targetSpace = _clientRectangle.Height - Slider.Height;
            if (targetSpace == 0)
            {
                return;
            }
            var shift = value * targetSpace / (VirtualSize - ViewportSize);
            if ((int)System.Math.Round(Slider.AnchorYExact, 0) != Slider.AnchorY)
            {
                Slider.AnchorY = (int)(shift + _clientRectangle.Y);
            }
            else
            {
                Slider.AnchorYExact = shift + _clientRectangle.Y;
            }
        }
        #region Constructors
        public VScrollBar()
        {
        }
        /// <summary>
        /// Only this overload creates new GUID sink handles and registers the handlers through the
        /// setters; the parameterless one leaves the handles unset.
        /// </summary>
        public VScrollBar(bool invokedBySerializer)
        {
            Sink_MouseDown_hnd = Guid.NewGuid().ToString();
            Sink_MouseUp_hnd = Guid.NewGuid().ToString();

            FaceTintColor = SysConfig.Gui.Scrollbar.Tint;
            BorderTintColor = SysConfig.Gui.Scrollbar.Tint;
            ColorSetName = SysConfig.Gui.Scrollbar.ColorsetName;
        }
        #endregion

        /// <summary>
        /// Immediately sets the slider to indicated position while respecting the sliders bounds.
        /// </summary>
        /// <param name="position"></param>
        public void TrySetScroll(int position)
        {
            // Only the bottom edge is enforced, so the thumb's bottom never passes the track's
            // bottom.
            Slider.AnchorY = position;

            if (Slider.AnchorY + Slider.Height > ClientRectangle.Height + ClientRectangle.Top)
            {
                Slider.AnchorY = ClientRectangle.Height + ClientRectangle.Top - Slider.Height;
            }
            UpdateSliderShift();
        }
        /// <summary>
        /// Gets maximal scroll in pixels, the largest position Slider.AnchorY can take.
        /// </summary>
        /// <returns></returns>
        public int GetMaxScroll()
        {
            // Example: track top 10, height 200 and a thumb 50 high give 160.
            return ClientRectangle.Height + ClientRectangle.Top - Slider.Height;
        }
        /// <summary>
        /// Gets minimal scroll in pixels. Try not to touch it, top anchor of the scrollbar isn't allowed to be shifted.
        /// </summary>
        /// <returns></returns>
        public int GetMinScroll()
        {
            return ClientRectangle.Top;
        }
        /// <summary>
        /// Gets current scroll state in pixels. Same as Slider.AnchorY.
        /// </summary>
        /// <returns></returns>
        public int GetScroll()
        {
            return Slider.AnchorY;
        }

        /// <summary>
        /// The thumb is anchored in absolute coordinates, so it has to be moved together with the
        /// track.
        /// </summary>
        public override void Offset(int x, int y)
        {
            Slider.Offset(x, y);
            base.Offset(x, y);
        }
        public override void Init()
        {
            // Container = this links the thumb to this scrollbar, and UpdateMyViewport later
            // writes into the thumb's ParentViewport.
            Slider = new SliderButton()
            {
                FaceTintColor = SysConfig.Gui.ScrollbarSlider.Tint,
                BorderTintColor = SysConfig.Gui.ScrollbarSlider.Tint,
                ColorSetName = SysConfig.Gui.ScrollbarSlider.ColorsetName,
                Transparency = this.Transparency,
                Container = this
            };

            base.Init();
        }

        public override void Refresh()
        {
            base.Refresh();
            UpdateMainStructure();
        }
        #region UpdateHelpers
        /// <summary>
        /// Runs on every Refresh and rebuilds the thumb from the track: it takes the track's X and
        /// width, sets its Y from the stored shift and its height from the view ratio, and points
        /// its mouse-down and mouse-up targets at this scrollbar's sink handles, which is how the
        /// drag handlers get called.
        /// </summary>
        private void UpdateMainStructure()
        {
            Slider.AnchorType = EAnchorType.Absolute;
            Slider.AnchorX = _clientRectangle.X;
            Slider.AnchorY = _clientRectangle.Y + (int)_sliderShift;
            Slider.LockHeight(GetButtonSize(_clientRectangle.Height));
            Slider.LockWidth(_clientRectangle.Width);
            Slider.Border = new Sides(SysConfig.Gui.Common.Border);
            Slider.Padding = new Sides(0);
            Slider.FrameDrawingMethod = EFrameDrawingMethod.Full;
            Slider.Sink_MouseDown_Trg = Sink_MouseDown_hnd;
            Slider.Sink_MouseUp_Trg = Sink_MouseUp_hnd;
        }

        private void UpdateSliderShift()
        {
            // A zero AnchorYExact is taken to mean no exact position has been set, so the integer
            // anchor is used instead.
            if (Slider.AnchorYExact != 0)
            {
                _sliderShift = Slider.AnchorYExact - _clientRectangle.Y;
            }
            else
            {
                _sliderShift = Slider.AnchorY - _clientRectangle.Y;
            }
        }
        #endregion

        #region sinkImplementations

        private void Slider_MouseUp(object sender, EventArgs e)
        {
            _sliderMouseDown = false;
            // The gesture is released only if this thumb owns it, so a gesture started by another
            // control is not cancelled.
            if (Singleton.Instance.UserInputState.GestureInProgress &&
                Singleton.Instance.UserInputState.GestureHandler == Slider.Id)
            {
                Singleton.Instance.UserInputState.GestureInProgress = false;
                Singleton.Instance.UserInputState.GestureHandler = "";
            }
        }
        private void Slider_MouseDown(object sender, EventArgs e)
        {
            _sliderMouseDown = true;
            // Claiming the shared gesture makes ProcessInput reset this track's press flags during
            // the drag, and the offset is captured before the thumb moves.
            Singleton.Instance.UserInputState.GestureInProgress = true;
            Singleton.Instance.UserInputState.GestureHandler = Slider.Id;
            GetClickDelta();
        }

        /// <summary>
        /// The thumb height is proportional to the visible share, minus one pixel, with a floor of
        /// a quarter of the track width. Example: maxSize 200 with ViewportSize 250 and VirtualSize
        /// 1000 gives floor(200 * 0.25) - 1 = 49, and a track 16 wide sets the floor at 4, so the
        /// result is 49.
        /// </summary>
        private int GetButtonSize(int maxSize)
        {
            if (ViewportSize >= VirtualSize)
            {
                return maxSize;
            }

            var multiplier = 1f * ViewportSize / VirtualSize;

            var result = (int)System.Math.Floor(maxSize * multiplier) - 1;
            var minResult = _clientRectangle.Width / 4;


            if (result > minResult)
            {
                return result;
            }
            else
            {
                return minResult;
            }
        }
        #endregion

        #region Processing
        public override void Draw()
        {
            if (!Visible)
            {
                return;
            }

            // The thumb is drawn after the track so that it appears on top.
            base.Draw();
            Slider.Draw();
        }
        public override void DrawToTexture()
        {
            if (!Visible)
            {
                return;
            }

            base.DrawToTexture();
            Slider.DrawToTexture();
        }

        public override void UpdateBeforeInput()
        {
            base.UpdateBeforeInput();
            Slider.UpdateBeforeInput();
        }
        public override void UpdateAfterInput()
        {
            base.UpdateAfterInput();
            Slider.UpdateAfterInput();
        }

        /// <summary>
        /// A release over the track moves the thumb to the pointer, in addition to the base
        /// mouse-up handling.
        /// </summary>
        protected override void FireMouseUp()
        {
            base.FireMouseUp();
            var mouseState = Singleton.Instance.UserInputState.MouseState;
            if (IsMouseOver(mouseState))
            {
                JumpOnClick(mouseState);
            }
        }

        public override void ProcessInput()
        {
            // While any gesture runs, the base press flags are reset so the track does not read a
            // drag as its own press.
            if (Singleton.Instance.UserInputState.GestureInProgress)
            {
                _mouseWasPressed = false;
                _mouseWasNOTPressed = true;
            }

            if (!Singleton.Instance.UserInputState.MouseInputHandled && Visible && Enabled)
            {
                // The thumb handles input first; whether it claimed the mouse then becomes
                // MouseOverChild, which the base processing reads afterwards.
                Slider.ProcessInput();
                var inputIsHandled = Singleton.Instance.UserInputState.MouseInputHandled;

                //If mousepress was performed by a different control something is definitely wrong and as such it should be ignored
                if (string.IsNullOrEmpty(Singleton.Instance.UserInputState.MousePressControl) || Singleton.Instance.UserInputState.MousePressControl == Slider.Id)
                {
                    MoveSlider();
                }

                MouseOverChild = inputIsHandled;

                base.ProcessInput();
            }
        }

        /// <summary>
        /// The thumb is centred on the pointer and then clamped to the track: with the pointer at
        /// 120 and a thumb 50 high, AnchorY becomes 95.
        /// </summary>
        private void JumpOnClick(MouseState mouseState)
        {
            Slider.Enabled = false;

            Slider.AnchorY = mouseState.Position.Y - Slider.Rectangle.Height / 2;

            if (Slider.AnchorY < _clientRectangle.Y)
            {
                Slider.AnchorY = _clientRectangle.Y;
            }
            if (Slider.AnchorY > (_clientRectangle.Y + _clientRectangle.Height - Slider.Height))
            {
                Slider.AnchorY = _clientRectangle.Y + _clientRectangle.Height - Slider.Height;
            }
            UpdateSliderShift();
            Slider.Enabled = true;
        }

        private void GetClickDelta()
        {
            var mouseState = Singleton.Instance.UserInputState.MouseState;

            _deltaY = mouseState.Position.Y - Slider.Rectangle.Top;
        }

        /// <summary>
        /// The grab point is kept at _deltaY below the pointer, and the position is clamped at the
        /// top and at the bottom of the track. A click fires only when the thumb actually moved, so
        /// holding the thumb still sends no scroll events.
        /// </summary>
        private void MoveSlider()
        {
            if (!_sliderMouseDown)
            {
                return;
            }
            var mouseState = Singleton.Instance.UserInputState.MouseState;
            var startX = Slider.AnchorX;
            var startY = Slider.AnchorY;

            if (mouseState.Position.Y - _deltaY <= _clientRectangle.Y)
            {
                Slider.AnchorY = _clientRectangle.Y;
                UpdateSliderShift();
                if (startX != Slider.AnchorX || startY != Slider.AnchorY)
                {
                    FireClick();
                }
                return;
            }
            if (mouseState.Position.Y - _deltaY >=
                _clientRectangle.Y + _clientRectangle.Height - Slider.Height)
            {
                Slider.AnchorY = _clientRectangle.Y + _clientRectangle.Height - Slider.Height;
                UpdateSliderShift();
                if (startX != Slider.AnchorX || startY != Slider.AnchorY)
                {
                    FireClick();
                }
                return;
            }

            Slider.AnchorY = mouseState.Position.Y - _deltaY;
            UpdateSliderShift();
            if (startX != Slider.AnchorX || startY != Slider.AnchorY)
            {
                FireClick();
            }
        }

        protected override void DoFireClick(object sender)
        {
            // LinkedAction takes priority over Sink_Click_Trg, and LinkedActionAlt is evaluated in
            // either case.
            if (!string.IsNullOrEmpty(LinkedAction))
            {
                Pipeline.Instance.FireLinkedAction(this, EventArgs.Empty);
            }
            else if (!string.IsNullOrEmpty(Sink_Click_Trg))
            {
                Pipeline.Instance.FireTo(Sink_Click_Trg, this, EventArgs.Empty, "");
            }

            GuiCommons.LinkableAction.LinkedAction.Evaluate(LinkedActionAlt);
        }

        protected override void MarkMouseHandled()
        {
            //Do not mark as handled - to allow for other features
            return;
        }

        /// <summary>
        /// The input is divided by the virtual-per-pixel ratio, so it is treated as an offset in
        /// virtual space rather than a percentage: with a ratio of 5, 150 gives 30 pixels. Both
        /// anchors are set to matching values and nothing is clamped.
        /// </summary>
        public void SetSliderPercentage_OLD(int percentage)
        {
            var startEnabled = Slider.Enabled;
            Slider.Enabled = false;

            var verticalDifference = _clientRectangle.Height - Slider.Height;
            if (verticalDifference == 0)
            {
                Slider.AnchorY = _clientRectangle.Y;
                UpdateSliderShift();
                Slider.Enabled = startEnabled;
                return;
            }

            // Zero when VirtualSize equals ViewportSize; the thumb then goes to the top instead of
            // dividing by zero.
            var indexRatio = 1.0 * (VirtualSize - ViewportSize) / verticalDifference;
            if (indexRatio == 0)
            {
                Slider.AnchorY = _clientRectangle.Y;
                UpdateSliderShift();
                Slider.Enabled = startEnabled;
                return;
            }
            var target = 1.0 * percentage / indexRatio;
            Slider.AnchorY = (int)System.Math.Round(target, 0) + _clientRectangle.Y;
            Slider.AnchorYExact = target + _clientRectangle.Y;
            UpdateSliderShift();
            Slider.Enabled = startEnabled;
        }

        public void SetSliderPercentage(double percentage)
        {
            var startEnabled = Slider.Enabled;
            Slider.Enabled = false;

            var verticalDifference = _clientRectangle.Height - Slider.Height;
            if (verticalDifference == 0)
            {
                Slider.AnchorY = _clientRectangle.Y;
                UpdateSliderShift();
                Slider.Enabled = startEnabled;
                return;
            }

            // Maps 0 to 100 onto the free track height, so 20 with 150 free pixels gives 30;
            // values outside that range are not clamped. Setting both anchors to matching values
            // makes AnchorYExact the one that GetViewportSlide reads.
            var target = 1 * percentage * 0.01 * verticalDifference;
            Slider.AnchorY = (int)System.Math.Round(target, 0) + _clientRectangle.Y;
            Slider.AnchorYExact = target + _clientRectangle.Y;
            UpdateSliderShift();
            Slider.Enabled = startEnabled;
        }

        public double GetSliderPercentage()
        {
            var verticalDifference = _clientRectangle.Height - Slider.Height;
            if (verticalDifference == 0)
            {
                return 0;
            }

            // Reads the integer anchor only, so any fractional part is dropped; 30 of 150 free
            // pixels gives 20.
            var shift = Slider.AnchorY - _clientRectangle.Top;

            var result = 100.0 * shift / verticalDifference;
            return result;
        }
        #endregion

        /// <summary>
        /// Replaces the base viewport computation: the track rectangle is moved by the parent's
        /// slide and passed through General.AdjustDrawingRectangles with the parent viewport, and
        /// the thumb receives the same rectangle and Y slide, so it is drawn within the track's
        /// area.
        /// </summary>
        protected override void UpdateMyViewport()
        {
            Viewport = new ContainerViewport();
            var predViewport = new Rectangle(Rectangle.Left + ParentViewport.XSlide, Rectangle.Top + ParentViewport.YSlide,
                Rectangle.Width, Rectangle.Height);
            Rectangle toBeComputed = new Rectangle();
            General.AdjustDrawingRectangles(ref predViewport, ref toBeComputed, ParentViewport);
            Viewport.Viewport = predViewport;

            Slider.ParentViewport.YSlide = ParentViewport.YSlide;
            Slider.ParentViewport.Viewport = predViewport;
        }

        /// <summary>
        /// IsMouseOver is protected in this hierarchy, so this exposes the inherited hit test to
        /// outside callers.
        /// </summary>
        public bool GetIsMouseOver(MouseState mouseState)
        {
            return base.IsMouseOver(mouseState);
        }
    }
}
