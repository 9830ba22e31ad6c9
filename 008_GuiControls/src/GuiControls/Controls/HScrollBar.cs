/*
 * Implements a horizontal scroll bar: a track drawn by the base control plus a SliderButton child
 * whose left edge is the scroll position in absolute pixels. The slider's mouse-down and mouse-up
 * reach this bar through Pipeline sinks named by GUID strings. Mouse-down records the grab offset
 * and claims the input gesture. While the flag stays set, ProcessInput drags the slider each frame
 * through MoveSlider, and mouse-up releases it. A mouse-up on the track jumps the slider under the
 * cursor. Positions convert to a viewport slide in content units or to a percentage of the
 * slider's travel.
 */
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.LinkableAction;
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using System;
using System.Collections.Immutable;

namespace GuiControls.Controls
{
   public class HScrollBar: SimpleControl
   {
      protected bool mouseButtonPressed;

      /// <summary>
      /// True between the slider's mouse-down and mouse-up sink calls; MoveSlider drags only while
      /// it is set.
      /// </summary>
      private bool _sliderMouseDown;

      public  SliderButton Slider           { get; set; }
      /// <summary>
      /// The difference VirtualSize minus ViewportSize is the scroll range in content units for the
      /// viewport slide conversions, and their ratio sizes the slider in GetButtonSize.
      /// </summary>
      public  int          VirtualSize      { get; set; }
      public  int          ViewportSize     { get; set; }
      public  bool         IsSliderDown        => _sliderMouseDown;

      /// <summary>
      /// Distance from the slider's left edge to the cursor at mouse-down, so a drag keeps the
      /// grabbed point under the cursor instead of snapping the slider's edge to it.
      /// </summary>
      private int          _deltaX;

      /// <summary>
      /// Slider offset from the client left edge, kept as a double; UpdateMainStructure reapplies
      /// it (truncated) on every Refresh, so the position survives a layout rebuild only if this is
      /// updated after each move.
      /// </summary>
      private double       _sliderShift;

      private string       _sink_MouseDown_hnd;
      private string       _sink_MouseUp_hnd;

      /// <summary>
      /// The setter unregisters the old name before registering Slider_MouseUp under the new one,
      /// so the handler stays bound under a single name.
      /// </summary>
      public string Sink_MouseUp_hnd
      {
         get { return _sink_MouseUp_hnd; }
         set
         {
            Pipeline.Instance.UnregisterSink(Sink_MouseUp_hnd);
            _sink_MouseUp_hnd = value;
            Pipeline.Instance.RegisterSink(Sink_MouseUp_hnd, Slider_MouseUp);
         }
      }

      public string Sink_MouseDown_hnd
      {
         get { return _sink_MouseDown_hnd; }
         set
         {
            Pipeline.Instance.UnregisterSink(_sink_MouseDown_hnd);
            _sink_MouseDown_hnd = value;
            Pipeline.Instance.RegisterSink(_sink_MouseDown_hnd, Slider_MouseDown);
         }
      }

      /// <summary>
      /// Converts the slider's pixel offset into content units: offset * (VirtualSize -
      /// ViewportSize) / travel. Example: client X 10, width 200, slider width 50, AnchorX 85 gives
      /// offset 75 and travel 150; with VirtualSize 1000 and ViewportSize 400 the result is 75 *
      /// 600 / 150 = 300. The exact anchor is read only while it still rounds to AnchorX; otherwise
      /// the integer anchor is taken as the newer value.
      /// </summary>
      public double GetViewportSlide()
      {
         double offset;

         if ((int)Math.Round(Slider.AnchorXExact, 0) != Slider.AnchorX)
         {
            offset = Slider.AnchorX - _clientRectangle.X;
         }
         else
         {
            offset = Slider.AnchorXExact - _clientRectangle.X;
         }

         // Travel is zero when the slider fills the track; returning 0 avoids dividing by zero.
         int denominator = _clientRectangle.Width - Slider.Width;

         if (denominator == 0)
         {
            return 0.0;
         }

         return 1.0 *offset * (VirtualSize - ViewportSize) / denominator;
      }

      /// <summary>
      /// Inverse of GetViewportSlide: exactOffset = value * travel / (VirtualSize - ViewportSize).
      /// With the numbers above, 300 * 150 / 600 = 75, so the anchor returns to 85. The result is
      /// then clamped to the track and the shift is recorded.
      /// </summary>
      public void SetViewportSlide(double value)
      {
         int maxRange = _clientRectangle.Width - Slider.Width;

         if (maxRange == 0)
         {
            return;
         }

         double exactOffset = value * maxRange / (VirtualSize - ViewportSize);

         // Writes whichever anchor form GetViewportSlide would read back, using the same rounding
         // test.
         if ((int)Math.Round(Slider.AnchorXExact, 0) != Slider.AnchorX)
         {
            Slider.AnchorX = (int)(exactOffset + _clientRectangle.X);
         }
         else
         {
            Slider.AnchorXExact = exactOffset + _clientRectangle.X;
         }

         // Clamps so the slider's left edge stays within [client X, client right - slider width].
         if (Slider.AnchorX < _clientRectangle.X)
         {
            Slider.AnchorX = _clientRectangle.X;
         }

         if (Slider.AnchorX > _clientRectangle.X + _clientRectangle.Width - Slider.Width)
         {
            Slider.AnchorX = _clientRectangle.X + _clientRectangle.Width - Slider.Width;
         }

         UpdateSliderShift();
      }

      /// <summary>
      /// Same conversion as SetViewportSlide, but it neither clamps nor updates _sliderShift. The
      /// next Refresh therefore puts the slider back at the previously recorded shift.
      /// </summary>
      public void SetViewportSlide_Careless(double value)
      {
         int maxRange = _clientRectangle.Width - Slider.Width;

         if (maxRange == 0)
         {
            return;
         }

         double exactOffset = value * maxRange / (VirtualSize - ViewportSize);

         if ((int)Math.Round(Slider.AnchorXExact, 0) != Slider.AnchorX)
         {
            Slider.AnchorX = (int)(exactOffset + _clientRectangle.X);
         }
         else
         {
            Slider.AnchorXExact = exactOffset + _clientRectangle.X;
         }
      }

      public bool HasSlide
      {
         get
         {
            return VirtualSize > ViewportSize;
         }
      }

      /// <summary>
      /// Slider is created only in Init, hence the null check before passing the value down.
      /// </summary>
      public override float Transparency
      {
         get{ return base.Transparency; }
         set
         {
            base.Transparency = value;
            if (Slider != null)
            {
               Slider.Transparency = value;
            }
         }
      }

      //--------------------------
      #region serialization methods


      public override SaveBlock Serialize()
      {
         // The order of child blocks here must match the indices read in Deserialize.
         SaveBlock sb = base.Serialize();

         //WARNING! tending code must reflect to deserialization accordingly
         sb.Childs.Add(mouseButtonPressed.ToBlock());
         sb.Childs.Add(Slider.ToBlock());
         sb.Childs.Add(VirtualSize.ToBlock());
         sb.Childs.Add(ViewportSize.ToBlock());

         sb.Childs.Add(_sliderMouseDown.ToBlock());
         sb.Childs.Add(_deltaX.ToBlock());

         sb.Childs.Add(_sink_MouseDown_hnd.ToBlock());
         sb.Childs.Add(_sink_MouseUp_hnd.ToBlock());

         return sb;
      }

      public override int Deserialize(SaveBlock block)
      {
         int index = base.Deserialize(block);

         // Indices continue after the base class's blocks, in Serialize's order.
         mouseButtonPressed = block.Childs[index + 0].ToBool();      // !WARNING! update the indices when serialization schema changes
         Slider             = block.Childs[index + 1].ToIBlockSerializable<SliderButton>();
         VirtualSize        = block.Childs[index + 2].ToInt();
         ViewportSize       = block.Childs[index + 3].ToInt();

         _sliderMouseDown   = block.Childs[index + 4].ToBool();
         _deltaX            = block.Childs[index + 5].ToInt();

         _sink_MouseDown_hnd = block.Childs[index + 6].ToStr();
         _sink_MouseUp_hnd   = block.Childs[index + 7].ToStr();

         // Eight blocks are consumed; the returned index is where a subclass continues reading.
         return index + 7 + 1;                                        // !WARNING! update the last value, when serialization schema changes
      }

      public override void RestoreReferences()
      {
         base.RestoreReferences();
         Slider?.RestoreReferences();
      }

      /// <summary>
      /// Deserialize writes the sink name fields directly, bypassing the property setters, so the
      /// handlers are bound to those names only here.
      /// </summary>
      public override void RegisterSinks()
      {
         base.RegisterSinks();

         Pipeline.Instance.RegisterSink(Sink_MouseDown_hnd, Slider_MouseDown);
         Pipeline.Instance.RegisterSink(Sink_MouseUp_hnd, Slider_MouseUp);

         Slider?.RegisterSinks();
      }

      public override void UnregisterSinks()
      {
         base.UnregisterSinks();
         Pipeline.Instance.UnregisterSink(Sink_MouseDown_hnd);
         Pipeline.Instance.UnregisterSink(Sink_MouseUp_hnd);
         Slider?.UnregisterSinks();
      }
      #endregion
      //--------------------------

      public HScrollBar()
      {
      }

      /// <summary>
      /// The flag is not read. This overload creates fresh GUID sink names through the setters,
      /// which also registers the handlers, and applies scrollbar colors. The parameterless
      /// constructor leaves the names null until Deserialize sets them.
      /// </summary>
      public HScrollBar(bool invokedBySerializer)
      {
         Sink_MouseDown_hnd  = Guid.NewGuid().ToString();
         Sink_MouseUp_hnd    = Guid.NewGuid().ToString();

         FaceTintColor  = SysConfig.Gui.Scrollbar.Tint;
         BorderTintColor = SysConfig.Gui.Scrollbar.Tint;

         ColorSetName = SysConfig.Gui.Scrollbar.ColorsetName;
      }

      /// <summary>
      /// Takes an absolute pixel position, in the same coordinates as GetScroll, and pulls values
      /// past the right end back to GetMaxScroll before recording the shift.
      /// </summary>
      public void TrySetScroll(int position)
      {
         Slider.AnchorX = position;
         if (Slider.AnchorX + Slider.Width > ClientRectangle.Width + ClientRectangle.Left)
         {
            Slider.AnchorX = ClientRectangle.Width + ClientRectangle.Left - Slider.Width;
         }
         UpdateSliderShift();
      }


      /// <summary>
      /// Largest allowed left edge for the slider. Example: Left 10, width 200, slider 50 gives
      /// 160.
      /// </summary>
      public int GetMaxScroll()
      {
         return ClientRectangle.Width + ClientRectangle.Left - Slider.Width;
      }

      public int GetMinScroll()
      {
         return ClientRectangle.Left;
      }

      public int GetScroll()
      {
         return Slider.AnchorX;
      }

      /// <summary>
      /// The slider is positioned in absolute coordinates, not relative to this bar, so it must be
      /// moved along with it.
      /// </summary>
      public override void Offset(int x, int y)
      {
         Slider.Offset(x, y);
         base.Offset(x, y);
      }

      //--------------------->
      #region methods

      public override void Init()
      {
         // Slider exists only after Init. Draw, input, Offset and the conversion methods
         // dereference it without a check, so Init must run before any of them.
         Slider = new SliderButton();
         Slider.FaceTintColor   = SysConfig.Gui.ScrollbarSlider.Tint;
         Slider.BorderTintColor = SysConfig.Gui.ScrollbarSlider.Tint;
         Slider.ColorSetName    = SysConfig.Gui.ScrollbarSlider.ColorsetName;

         Slider.Transparency  = Transparency;
         Slider.Container     = this;

         base.Init();
      }

      /// <summary>
      /// UpdateMainStructure lays the slider out again from the current client rectangle and
      /// _sliderShift.
      /// </summary>
      public override void Refresh()
      {
         base.Refresh();
         UpdateMainStructure();
      }

      private void UpdateMainStructure()
      {
         // The slider fills the track height and takes its width from GetButtonSize. Its sink
         // targets point at this bar's handler names, which routes its mouse events here.
         Slider.AnchorType    = EAnchorType.TopLeft;
         Slider.AnchorX       = _clientRectangle.X + (int)_sliderShift;
         Slider.AnchorY       = _clientRectangle.Y;
         Slider.LockHeight(_clientRectangle.Height);
         Slider.LockWidth(GetButtonSize(_clientRectangle.Width));
         Slider.Border        = new Sides(SysConfig.Gui.Common.Border);
         Slider.Padding       = new Sides(0);
         Slider.FrameDrawingMethod = EFrameDrawingMethod.All;
         Slider.Sink_MouseDown_Trg = Sink_MouseDown_hnd;
         Slider.Sink_MouseUp_Trg   = Sink_MouseUp_hnd;
      }

      /// <summary>
      /// Keeps the sub-pixel exact position when it agrees with AnchorX; otherwise falls back to
      /// the integer anchor.
      /// </summary>
      private void UpdateSliderShift()
      {
         if ((int)Math.Round(Slider.AnchorXExact, 0) == Slider.AnchorX)
         {
            _sliderShift = Slider.AnchorXExact - _clientRectangle.X;
         }
         else
         {
            _sliderShift = Slider.AnchorX - _clientRectangle.X;
         }
      }

      /// <summary>
      /// Releases the gesture only if this slider owns it, so a gesture held by another control is
      /// left alone.
      /// </summary>
      private void Slider_MouseUp(object sender, EventArgs e)
      {
         _sliderMouseDown = false;

         if (Singleton.Instance.UserInputState.GestureInProgress &&
             Singleton.Instance.UserInputState.GestureHandler == Slider.Id)
         {
            Singleton.Instance.UserInputState.GestureInProgress = false;
            Singleton.Instance.UserInputState.GestureHandler = "";
         }
      }

      /// <summary>
      /// Claims the gesture for the slider's Id; ProcessInput then suppresses the track's own press
      /// tracking until mouse-up.
      /// </summary>
      private void Slider_MouseDown(object sender, EventArgs e)
      {
         _sliderMouseDown = true;

         Singleton.Instance.UserInputState.GestureInProgress = true;
         Singleton.Instance.UserInputState.GestureHandler = Slider.Id;

         GetClickDelta();
      }

      /// <summary>
      /// Slider width scales with the visible fraction, with a floor of a quarter of the track
      /// height. Example: maxSize 200, ViewportSize 400, VirtualSize 1000 gives floor(200 * 0.4) -
      /// 1 = 79; a height of 16 gives a minimum of 4, so 79 is returned. Without scrolling, the
      /// slider fills the track.
      /// </summary>
      private int GetButtonSize(int maxSize)
      {
         if (ViewportSize >= VirtualSize)
         {
            return maxSize;
         }

         double percentageVisible = 1f * ViewportSize / VirtualSize;
         int result = (int)Math.Floor(maxSize * percentageVisible) - 1;

         int min = _clientRectangle.Height / 4;

         if (result > min)
         {
            return result;
         }
         else
         {
            return min;
         }
      }


      /// <summary>
      /// The slider is drawn after the track so that it appears on top.
      /// </summary>
      public override void Draw()
      {
         if (!Visible)
         {
            return;
         }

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
      /// A mouse-up over the track moves the slider to the click point.
      /// </summary>
      protected override void FireMouseUp()
      {
         base.FireMouseUp();

         MouseState mouseState = Singleton.Instance.UserInputState.MouseState;

         if (IsMouseOver(mouseState))
         {
            JumpOnClick(mouseState);
         }
      }

      /// <summary>
      /// While any gesture is in progress, the base press flags are reset so that a slider drag
      /// ending over the track is not taken as a track click.
      /// </summary>
      public override void ProcessInput()
      {
         if (Singleton.Instance.UserInputState.GestureInProgress)
         {
            _mouseWasPressed = false;
            _mouseWasNOTPressed = true;
         }

         if (Singleton.Instance.UserInputState.MouseInputHandled || !Visible || !Enabled)
         {
            return;
         }

         // The slider handles input first; whether it marked the mouse handled decides
         // MouseOverChild for the base pass.
         Slider.ProcessInput();
         bool slider_Handled = Singleton.Instance.UserInputState.MouseInputHandled;

         // Drags only when no control owns the mouse press or the slider owns it.
         if (string.IsNullOrEmpty(Singleton.Instance.UserInputState.MousePressControl) || Singleton.Instance.UserInputState.MousePressControl == Slider.Id)
         {
            MoveSlider();
         }

         MouseOverChild = slider_Handled;

         base.ProcessInput();
      }

      /// <summary>
      /// Centres the slider on the cursor, then clamps. Example: cursor X 100 and slider width 50
      /// give AnchorX 75.
      /// </summary>
      private void JumpOnClick(MouseState mouseState)
      {
         Slider.Enabled = false;

         Slider.AnchorX = mouseState.Position.X - Slider.Rectangle.Width / 2;

         if (Slider.AnchorX < _clientRectangle.X)
         {
            Slider.AnchorX = _clientRectangle.X;
         }

         if (Slider.AnchorX > _clientRectangle.X + _clientRectangle.Width - Slider.Width)
         {
            Slider.AnchorX = _clientRectangle.X + _clientRectangle.Width - Slider.Width;
         }

         UpdateSliderShift();
         Slider.Enabled = true;
      }

      private void GetClickDelta()
      {
         MouseState mouseState = Singleton.Instance.UserInputState.MouseState;
         _deltaX = mouseState.Position.X - Slider.Rectangle.Left;
      }

      /// <summary>
      /// Places the slider's left edge at the cursor minus _deltaX, clamped to the track's ends.
      /// Each branch fires a click only when the anchor actually changed, so listeners get one
      /// notification per real movement.
      /// </summary>
      private void MoveSlider()
      {
         if (!_sliderMouseDown)
         {
            return;
         }

         MouseState mouseState = Singleton.Instance.UserInputState.MouseState;
         int prevAnchorX = Slider.AnchorX;
         int prevAnchorY = Slider.AnchorY;

         if (mouseState.Position.X - _deltaX <= _clientRectangle.X)
         {
            Slider.AnchorX = _clientRectangle.X;
            UpdateSliderShift();

            if (prevAnchorX != Slider.AnchorX || prevAnchorY != Slider.AnchorY)
            {
               FireClick();
            }
         }
         else if (mouseState.Position.X - _deltaX >= _clientRectangle.X + _clientRectangle.Width - Slider.Width)
         {
            Slider.AnchorX = _clientRectangle.X + _clientRectangle.Width - Slider.Width;
            UpdateSliderShift();

            if (prevAnchorX != Slider.AnchorX || prevAnchorY != Slider.AnchorY)
            {
               FireClick();
            }
         }
         else
         {
            Slider.AnchorX = mouseState.Position.X - _deltaX;
            UpdateSliderShift();

            if (prevAnchorX != Slider.AnchorX || prevAnchorY != Slider.AnchorY)
            {
               FireClick();
            }
         }
      }

      /// <summary>
      /// A linked action takes precedence over the click sink; LinkedActionAlt is evaluated in both
      /// cases.
      /// </summary>
      protected override void DoFireClick(object sender)
      {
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

      /// <summary>
      /// Empty body, so this control sets no handled flag through this path.
      /// </summary>
      protected override void MarkMouseHandled()
      {
      }

      /// <summary>
      /// Treats the argument as content units, not as a share of the travel: offset = value /
      /// ((VirtualSize - ViewportSize) / travel). Both anchor forms are set so that they agree. A
      /// zero travel or zero range puts the slider at the start. Slider.Enabled is restored on
      /// every exit.
      /// </summary>
      public void SetSliderPercentage_OLD(int percentage)
      {
         bool enabled = Slider.Enabled;
         Slider.Enabled = false;

         int maxRange = _clientRectangle.Width - Slider.Width;

         if (maxRange == 0)
         {
            Slider.AnchorX = _clientRectangle.X;
            UpdateSliderShift();
            Slider.Enabled = enabled;
            return;
         }

         double ratio = 1.0 * (VirtualSize - ViewportSize) / maxRange;

         if (ratio == 0)
         {
            Slider.AnchorX = _clientRectangle.X;
            UpdateSliderShift();
            Slider.Enabled = enabled;
            return;
         }

         double exactOffset = 1.0 * percentage / ratio;
         Slider.AnchorX       = (int)Math.Round(exactOffset, 0) + _clientRectangle.X;
         Slider.AnchorXExact = exactOffset + _clientRectangle.X;
         UpdateSliderShift();

         Slider.Enabled = enabled;
      }

      /// <summary>
      /// Maps 0 to 100 onto the travel. Example: 25 percent of a travel of 150 gives 37.5, so
      /// AnchorX becomes X + 38 and AnchorXExact becomes X + 37.5. No clamping is applied.
      /// </summary>
      public void SetSliderPercentage(double percentage)
      {
         bool enabled = Slider.Enabled;
         Slider.Enabled = false;

         int maxRange = _clientRectangle.Width - Slider.Width;

         if (maxRange == 0)
         {
            Slider.AnchorX = _clientRectangle.X;
            UpdateSliderShift();
            Slider.Enabled = enabled;
            return;
         }
                  
         double ratio = 0.01 * percentage;

         double exactOffset = ratio * maxRange;
         Slider.AnchorX = (int)Math.Round(exactOffset, 0) + _clientRectangle.X;
         Slider.AnchorXExact = exactOffset + _clientRectangle.X;
         UpdateSliderShift();

         Slider.Enabled = enabled;
      }

      /// <summary>
      /// Inverse of SetSliderPercentage using the integer anchor. Example: an offset of 38 over 150
      /// gives about 25.33.
      /// </summary>
      public double GetSliderPercentage()
      {
         int maxRange = _clientRectangle.Width - Slider.Width;
         if (maxRange == 0)
         {
            return 0.0;
         }

         int offset = Slider.AnchorX - _clientRectangle.Left;
         return 100.0 * offset / maxRange;
      }

      #endregion
      //---------------------<

      protected override void UpdateMyViewport()
      {
         // Shifts the bar's rectangle by the parent's slide and clips it against the parent
         // viewport; only the first adjusted rectangle is used.
         Viewport = new ContainerViewport();

         Rectangle unclipped = new Rectangle(
            Rectangle.Left + ParentViewport.XSlide,
            Rectangle.Top + ParentViewport.YSlide,
            Rectangle.Width,
            Rectangle.Height
            );

         Rectangle ignored = new Rectangle();
         Engine3DProxy.Helpers.Drawing.General.AdjustDrawingRectangles(ref unclipped, ref ignored, ParentViewport);

         Viewport.Viewport = unclipped;

         // The slider gets the same slide and clipped viewport, so it is clipped exactly like the
         // track.
         Slider.ParentViewport.XSlide = ParentViewport.XSlide;
         Slider.ParentViewport.YSlide = ParentViewport.YSlide;
         Slider.ParentViewport.Viewport = unclipped;
      }

      public bool GetIsMouseOver(MouseState mouseState)
      {
         return base.IsMouseOver(mouseState);
      }
   }
}
