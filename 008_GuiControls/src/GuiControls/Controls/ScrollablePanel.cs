/*
 * Hosts guest controls inside a content container and lets the user scroll them with vertical and
 * horizontal scroll bars, the mouse wheel, or a press-and-drag swipe. Init builds the scroll bars,
 * corner square and inner panel and parents them to this panel, and Refresh then lays them out
 * from the content container's virtual size. Each frame, UpdateBeforeInput, ProcessInput,
 * UpdateAfterInput and Draw forward to the children in a fixed order. UpdateMyViewport turns the
 * scroll bars' positions into negative slide offsets, which reach the guests through a combined
 * viewport. Swipe tracking keeps private fields plus shared gesture flags on
 * Singleton.Instance.UserInputState, so one panel can hold a drag across frames while other panels
 * ignore it.
 */
#nullable enable

#region Using Directives

using System;
using System.Collections.Concurrent;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;
using Engine3DProxy.Helpers.Drawing;

#endregion

namespace GuiControls.Controls {

	/// <summary>
	/// Implements IPanel by forwarding every guest-control operation to _contentContainer; the
	/// bars, corner and inner panel are internal chrome around it.
	/// </summary>
	public class ScrollablePanel : SimpleControl, IPanel {

		#region Attribs

		/// <summary>
		/// The content container is created in the constructor and the other four children in Init,
		/// or all five are replaced in Deserialize; members that use them without null checks need
		/// one of those to have run first.
		/// </summary>
		protected VScrollBar? _vScroll;
		protected HScrollBar? _hScroll;
		protected SimpleControl? _cornerButton;
		protected SimpleControl? _innerPanel;
		protected FakePanel? _contentContainer;

		/// <summary>
		/// When set, UpdateMainStructure shows the vertical bar even if the content fits, but with
		/// its slider disabled.
		/// </summary>
		public bool ForceVScrollVisible { get; set; }

		#endregion

		#region Properties

		/// <summary>
		/// Only children that already exist receive the value; Init copies the current Transparency
		/// into the children it creates, so setting it before or after Init gives the same result.
		/// </summary>
		public override float Transparency {
			get => base.Transparency;
			set {
				base.Transparency = value;
				if (_vScroll != null) {
					_vScroll.Transparency = value;
				}
				if (_hScroll != null) {
					_hScroll.Transparency = value;
				}
				if (_cornerButton != null) {
					_cornerButton.Transparency = value;
				}
				if (_innerPanel != null) {
					_innerPanel.Transparency = value;
				}
				if (_contentContainer != null) {
					_contentContainer.Transparency = value;
				}
			}
		}

		public int ScrollbarSize => SysConfig.Gui.Scrollbar.ScrollbarWidth;
		/// <summary>
		/// Reflects visibility as decided by the last layout; CheckSwipe uses it to ignore drags
		/// when nothing can scroll.
		/// </summary>
		public bool HasScrollbar => _vScroll.Visible || _hScroll.Visible;

		#endregion

		#region Methods

		#region Init State

		#region Serialization

		/// <summary>
		/// Appends six blocks after the base blocks in a fixed order (flag, vertical bar,
		/// horizontal bar, corner, inner panel, content container); Deserialize reads them back at
		/// the same offsets.
		/// </summary>
		public override SaveBlock Serialize() {
			SaveBlock block = base.Serialize();
			block.Childs.Add(ForceVScrollVisible.ToBlock());
			block.Childs.Add(_vScroll.ToBlock());
			block.Childs.Add(_hScroll.ToBlock());
			block.Childs.Add(_cornerButton.ToBlock());
			block.Childs.Add(_innerPanel.ToBlock());
			block.Childs.Add(_contentContainer.ToBlock());
			return block;
		}

		/// <summary>
		/// Returns the index after the last block read, so a subclass continues there: if the base
		/// consumed blocks 0..3 it returns 4, this reads 4..9 and returns 10.
		/// </summary>
		public override int Deserialize(SaveBlock block) {
			int i = base.Deserialize(block);
			ForceVScrollVisible = block.Childs[i].ToBool();
			_vScroll = block.Childs[i + 1].ToIBlockSerializable<VScrollBar>();
			_hScroll = block.Childs[i + 2].ToIBlockSerializable<HScrollBar>();
			_cornerButton = block.Childs[i + 3].ToIBlockSerializable<SimpleControl>();
			_innerPanel = block.Childs[i + 4].ToIBlockSerializable<SimpleControl>();
			_contentContainer = block.Childs[i + 5].ToIBlockSerializable<FakePanel>();

			return i + 5 + 1;
		}

		public override void RestoreReferences() {
			base.RestoreReferences();
			_vScroll?.RestoreReferences();
			_hScroll?.RestoreReferences();
			_cornerButton?.RestoreReferences();
			_innerPanel?.RestoreReferences();
			_contentContainer?.RestoreReferences();
		}

		public override void RegisterSinks() {
			base.RegisterSinks();
			_vScroll?.RegisterSinks();
			_hScroll?.RegisterSinks();
			_cornerButton?.RegisterSinks();
			_innerPanel?.RegisterSinks();
			_contentContainer?.RegisterSinks();
		}

		/// <summary>
		/// Unlike RegisterSinks, these calls have no null-conditionals, so all five children must
		/// be set.
		/// </summary>
		public override void UnregisterSinks() {
			base.UnregisterSinks();
			_vScroll.UnregisterSinks();
			_hScroll.UnregisterSinks();
			_cornerButton.UnregisterSinks();
			_innerPanel.UnregisterSinks();
			_contentContainer.UnregisterSinks();
		}

		#endregion

		/// <summary>
		/// Only the content container exists this early, so guest controls can be added before Init
		/// runs.
		/// </summary>
		public ScrollablePanel() {
			_contentContainer = new FakePanel();
		}

		/// <summary>
		/// Children receive Container = this before base.Init is called, so base initialization
		/// runs with all children already present and parented.
		/// </summary>
		public override void Init() {
			_vScroll = new VScrollBar(false) {
				Transparency = Transparency
			};
			_hScroll = new HScrollBar(false) {
				Transparency = Transparency
			};
			_cornerButton = new SimpleControl {
				Border = new Sides(0),
				Transparency = Transparency
			};
			_innerPanel = new SimpleControl {
				Transparency = Transparency
			};

			_vScroll.Container = this;
			_hScroll.Container = this;
			_cornerButton.Container = this;
			_innerPanel.Container = this;
			_contentContainer.Container = this;

			base.Init();
		}

		/// <summary>
		/// Layout follows base.Refresh so it uses the client rectangle as the base leaves it.
		/// </summary>
		public override void Refresh() {
			base.Refresh();
			UpdateMainStructure();
		}

		/// <summary>
		/// Layout takes several passes because each bar's visibility depends on the other. The
		/// content container is first sized as if both bars were shown, so its virtual size is
		/// known. The vertical bar is sized from that, the horizontal bar's width then depends on
		/// whether the vertical bar slides, and the vertical bar's and content's heights are
		/// relocked once the horizontal bar is known. Finally the content container and inner panel
		/// get the exact remaining area and are initialized again.
		/// </summary>
		protected virtual void UpdateMainStructure() {
			#region Content container

			_contentContainer.AnchorType = EAnchorType.TopLeft;
			_contentContainer.AnchorX = _clientRectangle.Left;
			_contentContainer.AnchorY = _clientRectangle.Top;
			_contentContainer.LockHeight(_clientRectangle.Height - SysConfig.Gui.Scrollbar.ScrollbarWidth - SysConfig.Gui.ScrollablePanel.VSpacing);
			_contentContainer.LockWidth(_clientRectangle.Width - SysConfig.Gui.Scrollbar.ScrollbarWidth - SysConfig.Gui.ScrollablePanel.HSpacing);
			_contentContainer.FrameDrawingMethod = EFrameDrawingMethod.Color;
			_contentContainer.Init();
			_contentContainer.UpdateBeforeInput();

			#endregion

			#region Right scroll bar

			_vScroll.Anchor(_clientRectangle.Left + _clientRectangle.Width - SysConfig.Gui.Scrollbar.ScrollbarWidth, _clientRectangle.Top, EAnchorType.TopLeft);
			_vScroll.LockHeight(_clientRectangle.Height - SysConfig.Gui.Scrollbar.ScrollbarWidth - SysConfig.Gui.ScrollablePanel.VSpacing);
			_vScroll.LockWidth(SysConfig.Gui.Scrollbar.ScrollbarWidth);
			_vScroll.Border = new Sides(SysConfig.Gui.Common.Border);
			_vScroll.Padding = new Sides(0);
			_vScroll.ControlState = EControlState.Disabled;
			_vScroll.FrameDrawingMethod = EFrameDrawingMethod.Surface;
			// Reserves the bottom strip when the content is wider than the client area: a client
			// of 300x200 with 16-pixel bars and content 400 wide gives a viewport of 184.
			_vScroll.ViewportSize = _clientRectangle.Height - (_contentContainer.VirtualWidth > _clientRectangle.Width ? SysConfig.Gui.Scrollbar.ScrollbarWidth : 0);
			// Including the bottom padding lets the last content scroll fully into view.
			_vScroll.VirtualSize = _contentContainer.VirtualHeight + _contentContainer.Padding.Bottom;
			_vScroll.Init();
			_vScroll.Slider.Enabled = true;
			// HasSlide is read after Init so it reflects the sizes set above.
			_vScroll.Visible = _vScroll.HasSlide;

			#endregion

			#region Bottom scroll bar

			// Anchored along the bottom edge; its width leaves room on the right only when the
			// vertical bar slides.
			_hScroll.Anchor(_clientRectangle.Left, _clientRectangle.Top + _clientRectangle.Height - SysConfig.Gui.Scrollbar.ScrollbarWidth, EAnchorType.TopLeft);
			_hScroll.LockHeight(SysConfig.Gui.Scrollbar.ScrollbarWidth);
			_hScroll.LockWidth(_clientRectangle.Width - (_vScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth : 0) - SysConfig.Gui.ScrollablePanel.HSpacing);
			_hScroll.Border = new Sides(SysConfig.Gui.Common.Border);
			_hScroll.Padding = new Sides(0);
			_hScroll.ControlState = EControlState.Disabled;
			_hScroll.FrameDrawingMethod = EFrameDrawingMethod.Surface;
			_hScroll.VirtualSize = _contentContainer.VirtualWidth + _contentContainer.Padding.Right;
			_hScroll.ViewportSize = _clientRectangle.Width - (_vScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth : 0);
			_hScroll.Init();
			_hScroll.Visible = _hScroll.HasSlide;

			// Adjust size according to h_scrollbar and v_scrollbar visibility
			_vScroll.LockHeight(_clientRectangle.Height - (_hScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth : 0) - SysConfig.Gui.ScrollablePanel.VSpacing);
			// Gives back the reserved bottom strip when the horizontal bar does not slide: with a
			// client height of 200, 16-pixel bars and VSpacing 2, the height becomes 198 instead
			// of 182.
			_contentContainer.LockHeight(_clientRectangle.Height - (_hScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth : 0) - SysConfig.Gui.ScrollablePanel.VSpacing);

			#endregion

			#region Corner button

			// The square fills the gap where the two bars meet and is visible only when both
			// slide.
			_cornerButton.AnchorType = EAnchorType.TopLeft;
			_cornerButton.AnchorX = _clientRectangle.Left + _clientRectangle.Width - SysConfig.Gui.Scrollbar.ScrollbarWidth;
			_cornerButton.AnchorY = _clientRectangle.Top + _clientRectangle.Height - SysConfig.Gui.Scrollbar.ScrollbarWidth;
			_cornerButton.LockHeight(SysConfig.Gui.Scrollbar.ScrollbarWidth);
			_cornerButton.LockWidth(SysConfig.Gui.Scrollbar.ScrollbarWidth);
			_cornerButton.ControlState = EControlState.Disabled;
			_cornerButton.FrameDrawingMethod = EFrameDrawingMethod.Surface;
			_cornerButton.Visible = _hScroll.HasSlide && _vScroll.HasSlide;
			_cornerButton.FaceTintColor = SysConfig.Gui.Scrollbar.Tint;
			_cornerButton.BorderTintColor = SysConfig.Gui.Scrollbar.Tint;
			_cornerButton.ColorSetName = SysConfig.Gui.Scrollbar.ColorsetName;
			_cornerButton.Border = new Sides(0);

			#endregion

			#region Inner panel

			// Covers the client area minus the strips of bars that slide; UpdateBeforeInput hands
			// its viewport rectangle to every guest as its clip area.
			_innerPanel.FrameDrawingMethod = EFrameDrawingMethod.Surface;
			_innerPanel.ControlState = EControlState.Disabled;
			_innerPanel.AnchorType = EAnchorType.TopLeft;
			_innerPanel.AnchorX = _clientRectangle.Left;
			_innerPanel.AnchorY = _clientRectangle.Top;
			_innerPanel.LockHeight(_clientRectangle.Height - (_hScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth + SysConfig.Gui.ScrollablePanel.VSpacing : 0));
			_innerPanel.LockWidth(_clientRectangle.Width - (_vScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth + SysConfig.Gui.ScrollablePanel.HSpacing : 0));
			_innerPanel.Init();
			_innerPanel.UpdateBeforeInput();

			#endregion

			#region Final fixes
			// Makes the content container the same size as the inner panel, then reinitializes it.
			// The vertical bar is reinitialized because its height changed after its first Init.
			_contentContainer.LockHeight(_clientRectangle.Height - (_hScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth + SysConfig.Gui.ScrollablePanel.VSpacing : 0));
			_contentContainer.LockWidth(_clientRectangle.Width - (_vScroll.HasSlide ? SysConfig.Gui.Scrollbar.ScrollbarWidth + SysConfig.Gui.ScrollablePanel.HSpacing : 0));
			_contentContainer.Init();
			_contentContainer.UpdateBeforeInput();

			_vScroll.Init();
			_vScroll.UpdateBeforeInput();
			#endregion

			// The sizing above used HasSlide, so forcing the bar visible here does not change the
			// other children's sizes; disabling the slider keeps it from being dragged.
			if (ForceVScrollVisible && !_vScroll.Visible) {
				_vScroll.Visible = true;
				_vScroll.Slider.Enabled = false;
			}
		}

		#endregion

		#region _draw_scroll_

		/// <summary>
		/// The bars and corner are drawn after the content, so they paint over it.
		/// </summary>
		public override void Draw() {
			if (!Visible) {
				return;
			}

			base.Draw();
			_contentContainer.Draw();
			_vScroll.Draw();
			_hScroll.Draw();
			_cornerButton.Draw();
		}

		public override void DrawToTexture() {
			if (!Visible) {
				return;
			}

			base.DrawToTexture();
			_contentContainer.DrawToTexture();
			_vScroll.DrawToTexture();
			_hScroll.DrawToTexture();
			_cornerButton.DrawToTexture();
		}

		#endregion

		#region _viewport_

		/// <summary>
		/// The content container's parent slide is the sum of this panel's own slide and its
		/// parent's, so guests move with every scrolling ancestor. Each guest's clip rectangle is
		/// then replaced by the inner panel's rectangle, which keeps guests out of the scroll-bar
		/// strips.
		/// </summary>
		public override void UpdateBeforeInput() {
			base.UpdateBeforeInput();
			_contentContainer.ParentViewport = CreateCombinedViewport(Viewport, ParentViewport);
			_contentContainer.UpdateBeforeInput();

			_vScroll.UpdateBeforeInput();
			_hScroll.UpdateBeforeInput();

			_cornerButton.UpdateBeforeInput();
			_innerPanel.UpdateBeforeInput();

			// Update container viewport
			foreach (IGuiControl guestControl in _contentContainer.GuestContentDictionary.Values) {
				guestControl.ParentViewport.Viewport = _innerPanel.Viewport.Viewport;
				guestControl.UpdateBeforeInput();
			}
		}

		/// <summary>
		/// Only the slides are combined and the rectangle is left at its default: parent YSlide -10
		/// plus own YSlide -50 gives -60.
		/// </summary>
		private ContainerViewport CreateCombinedViewport(ContainerViewport viewport1, ContainerViewport viewport2) {
			ContainerViewport resultViewport = new ContainerViewport();
			int xs = viewport2.XSlide + viewport1.XSlide;
			int ys = viewport2.YSlide + viewport1.YSlide;
			resultViewport.XSlide = xs;
			resultViewport.YSlide = ys;
			return resultViewport;
		}

		/// <summary>
		/// Builds this panel's visible rectangle by shifting it by the parent's slide and clipping
		/// it with General.AdjustDrawingRectangles against the parent viewport, with an empty
		/// second rectangle. It then stores the scroll positions as negative slides.
		/// </summary>
		protected override void UpdateMyViewport() {
			Viewport = new ContainerViewport();
			Rectangle testRect = new Rectangle(Rectangle.Left + ParentViewport.XSlide, Rectangle.Top + ParentViewport.YSlide, Rectangle.Width, Rectangle.Height);
			Rectangle nullRect = default(Rectangle);
			General.AdjustDrawingRectangles(ref testRect, ref nullRect, ParentViewport);
			Viewport.Viewport = testRect;

			if (_hScroll != null) {
				double xSlide = _hScroll.GetViewportSlide();
				// Rounded to the nearest pixel and negated: a bar slide of 37.6 becomes XSlide
				// -38, shifting content left.
				Viewport.XSlide = -(int)Math.Round(xSlide, 0);
			}

			if (_vScroll != null) {
				double ySlide = _vScroll.GetViewportSlide();
				Viewport.YSlide = -(int)Math.Round(ySlide, 0);
			}

			// The chrome children get only the parent's slide, not this panel's, so they stay
			// fixed while the content scrolls, and they clip to this panel's visible rectangle.
			_cornerButton.ParentViewport.YSlide = ParentViewport.YSlide;
			_innerPanel.ParentViewport.YSlide = ParentViewport.YSlide;
			_vScroll.ParentViewport.YSlide = ParentViewport.YSlide;
			_hScroll.ParentViewport.YSlide = ParentViewport.YSlide;

			_vScroll.Slider.ParentViewport.YSlide = ParentViewport.YSlide;
			_hScroll.Slider.ParentViewport.YSlide = ParentViewport.YSlide;

			_cornerButton.ParentViewport.XSlide = ParentViewport.XSlide;
			_innerPanel.ParentViewport.XSlide = ParentViewport.XSlide;
			_vScroll.ParentViewport.XSlide = ParentViewport.XSlide;
			_hScroll.ParentViewport.XSlide = ParentViewport.XSlide;

			_vScroll.Slider.ParentViewport.XSlide = ParentViewport.XSlide;
			_hScroll.Slider.ParentViewport.XSlide = ParentViewport.XSlide;

			_cornerButton.ParentViewport.Viewport = testRect;
			_innerPanel.ParentViewport.Viewport = testRect;
			_vScroll.ParentViewport.Viewport = testRect;
			_hScroll.ParentViewport.Viewport = testRect;

			_vScroll.Slider.ParentViewport.Viewport = testRect;
			_hScroll.Slider.ParentViewport.Viewport = testRect;

		}
		#endregion

		#region _update_scroll_

		public override void UpdateAfterInput() {
			base.UpdateAfterInput();
			_contentContainer.UpdateAfterInput();
			_vScroll.UpdateAfterInput();
			_hScroll.UpdateAfterInput();
			_cornerButton.UpdateAfterInput();
			_innerPanel.UpdateAfterInput();
		}

		#endregion

		#region _process_input_scroll_

		/// <summary>
		/// When false, ProcessInput skips all swipe tracking.
		/// </summary>
		public bool ControlHandlesSwipes { get; set; } = true;

		/// <summary>
		/// The initializer applies only to _prevY, so _prevX starts at 0. Both are overwritten when
		/// an origin is recorded and are read only after that.
		/// </summary>
		private int _prevX, _prevY = int.MinValue;
		private bool _hasSwipeOrigin;
		private bool _isSwipeInProgress;
		private bool _swipeJustEnded;
		private const int DRAG_TOLERANCE_BASE = 5;
		/// <summary>
		/// Compared with the squared movement on each axis separately, so 25 means a movement of at
		/// least 5 pixels on either axis.
		/// </summary>
		private const int DRAG_TOLERANCE = 25;
		/// <summary>
		/// Viewport slides captured when the origin is recorded; during a swipe the slides are set
		/// to these plus the total drag since the press.
		/// </summary>
		private double _preSwipeX, _preSwipeY;

		/// <summary>
		/// Swipe tracking runs before anything else so a swipe that has just ended can mark the
		/// mouse as handled before the bars and children see it.
		/// </summary>
		public override void ProcessInput() {
			bool beforeHandler = Singleton.Instance.UserInputState.MouseInputHandled;
			bool isScroll = false;

			if (!Visible) {
				return;
			}

			MouseState mouseState = Singleton.Instance.UserInputState.MouseState;

			if (!SwipingAllowsMoreInputProcessing(mouseState, beforeHandler)) {
				return;
			}

			bool isMouseOver = IsMouseOver(mouseState);
			// Re-read because CheckSwipe may have set the handled flag; MouseOverChild is measured
			// against this value.
			beforeHandler = Singleton.Instance.UserInputState.MouseInputHandled;

			#region scroll
			// If mouse is over this control and this control is the first to handle the mouse
			// Set the viewport's scroll according to the mouseState.ScrollWheel
			if (isMouseOver && !Singleton.Instance.UserInputState.MouseWheelHandled && Singleton.Instance.UserInputState.MouseState.ScrollWheel != 0) {
				// The wheel value is scaled by -0.1 and then clamped: a reading of 120 gives a
				// delta of -12, moving 12 units toward the minimum but not past it.
				int maxScroll = _vScroll.GetMaxScroll();
				int minScroll = _vScroll.GetMinScroll();
				double delta = -1 * 0.1 * Singleton.Instance.UserInputState.MouseState.ScrollWheel;
				int scrollTo = _vScroll.GetScroll() + (int)delta;
				if (scrollTo < minScroll) {
					scrollTo = minScroll;
				}
				if (scrollTo > maxScroll) {
					scrollTo = maxScroll;
				}

				_vScroll.TrySetScroll(scrollTo);
				isScroll = true;
			}

			#endregion
			// The bars get input even when the children below are skipped.
			_vScroll.ProcessInput();
			_hScroll.ProcessInput();

			#region _processing_children_

			// While either slider is dragged, the content, corner, inner panel and base get no
			// input, so a drag that crosses the content does not trigger it.
			if (!_vScroll.IsSliderDown && !_hScroll.IsSliderDown) {
				// process controls for corner and inner panel
				_contentContainer.ProcessInput();
				_cornerButton.ProcessInput();
				_innerPanel.ProcessInput();

				bool afterHandler = Singleton.Instance.UserInputState.MouseInputHandled;

				// True only when one of these children changed the handled flag from false to true
				// during this call.
				MouseOverChild = (!beforeHandler && afterHandler);

				#endregion

				// process this control
				base.ProcessInput();

				// The wheel is marked handled only if no control holds the mouse press or this
				// panel does, which stops enclosing panels from scrolling too.
				if (isScroll) {
					if (string.IsNullOrEmpty(Singleton.Instance.UserInputState.MousePressControl) || Singleton.Instance.UserInputState.MousePressControl == Id) {
						Singleton.Instance.UserInputState.MouseWheelHandled = true;
						Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = true;

					}
				}
			}
		}

		#endregion

		#region Position methods

		/// <summary>
		/// Every child moves by the same delta as the panel, so their layout stays consistent
		/// without a new Refresh.
		/// </summary>
		public override void Offset(int x, int y) {
			_vScroll.Offset(x, y);
			_hScroll.Offset(x, y);
			_cornerButton.Offset(x, y);
			_innerPanel.Offset(x, y);
			_contentContainer.Offset(x, y);
			base.Offset(x, y);
		}

		#endregion

		#region scroll & slider

		/// <summary>
		/// Position and percentage accessors for both axes delegate directly to the matching scroll
		/// bar.
		/// </summary>
		public int GetVSliderPos() {
			return _vScroll.GetScroll();
		}

		public double GetVSliderPercent() {
			return _vScroll.GetSliderPercentage();
		}

		public void SetVSliderPercent(double percentage) {
			_vScroll.SetSliderPercentage(percentage);
		}

		public double GetHSliderPercent() {
			return _hScroll.GetSliderPercentage();
		}

		public void SetHSliderPercent(double percentage) {
			_hScroll.SetSliderPercentage(percentage);
		}

		public void SetVSliderPos(int pos) {
			_vScroll.TrySetScroll(pos);
		}

		public int GetHSliderPos() {
			return _hScroll.GetScroll();
		}

		public void SetHSliderPos(int pos) {
			_hScroll.TrySetScroll(pos);
		}

		#endregion

		#region Swipe

		/// <summary>
		/// A press on either scroll bar is excluded, so dragging a bar is never taken as a swipe.
		/// </summary>
		private bool IsMouseOverSwiperTriggeringArea(MouseState mouseState) {
			if(IsMouseOver(mouseState) == false) {
				return false;
			}

			if(_hScroll.GetIsMouseOver(mouseState)){
				return false;
			}

			if(_vScroll.GetIsMouseOver(mouseState)){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Always returns true; when swipes are enabled it updates the swipe state first.
		/// </summary>
		private bool SwipingAllowsMoreInputProcessing(MouseState mouseState, bool mouseHandled) {
			if(ControlHandlesSwipes) {
				bool isMouseOver = IsMouseOverSwiperTriggeringArea(mouseState);
				CheckSwipe(mouseState, isMouseOver, mouseHandled);
			}
			return true;
		}

		/// <summary>
		/// A press inside the area records an origin. While the button is held, a move of 5 pixels
		/// on either axis starts the swipe and claims the shared gesture, and the viewport then
		/// follows the pointer. On release the slides are re-applied, and if a swipe happened the
		/// release is consumed and _swipeJustEnded is set.
		/// </summary>
		private void CheckSwipe(MouseState mouseState, bool isMouseOver, bool mouseHandled) {
			// The call after a swipe ends consumes the mouse once more and clears the shared
			// gesture flags, so the release is not taken as a click on the content beneath.
			if(_swipeJustEnded) {
				Singleton.Instance.UserInputState.MousePressControl = Id;
				Singleton.Instance.UserInputState.MouseInputHandled = true;

				_swipeJustEnded = false;
	            Singleton.Instance.UserInputState.GestureInProgress = false;
				Singleton.Instance.UserInputState.GestureHandler = "";
				Singleton.Instance.UserInputState.MouseState.LeftButton = EButtonState.Released;

				return;
			}

            // Another control owns the current gesture.
            if (Singleton.Instance.UserInputState.GestureInProgress && Singleton.Instance.UserInputState.GestureHandler != Id) {
				return;
			}

			if (!HasScrollbar) {
				return;
			}

			// The button is up or the panel is hidden, so any drag ends; the current slides are
			// re-applied through SetViewportSlide after the _Careless setter calls made during the
			// drag.
			if (!Visible || mouseState.LeftButton != EButtonState.Pressed) {
				if (_hasSwipeOrigin) {
					_vScroll.SetViewportSlide(_vScroll.GetViewportSlide());
					_hScroll.SetViewportSlide(_hScroll.GetViewportSlide());

					_prevX = int.MinValue;
					_prevY = int.MinValue;
					_hasSwipeOrigin = false;

					if (_isSwipeInProgress) {
						Singleton.Instance.UserInputState.MousePressControl = Id;
						Singleton.Instance.UserInputState.MouseInputHandled = true;
						Singleton.Instance.UserInputState.MouseState.LeftButton = EButtonState.Released;

						_swipeJustEnded = true;
					}
					_isSwipeInProgress = false;
				}
				return;
			}

			// A press already handled by an earlier control starts no swipe tracking.
			if (mouseHandled || (_hScroll == null && _vScroll == null)) {
				return;
			}

			// Below the threshold, the first pressed frame inside the area records the origin, and
			// frames outside the area do not count toward the threshold.
			if (!_isSwipeInProgress) {
				if (!_hasSwipeOrigin) {
					if (isMouseOver) {
						_prevX = mouseState.X;
						_prevY = mouseState.Y;
						_hasSwipeOrigin = true;

						if (_hScroll != null) { _preSwipeX = _hScroll.GetViewportSlide(); }
						if (_vScroll != null) { _preSwipeY = _vScroll.GetViewportSlide(); }
					}
					return;
				}
				
				if (!isMouseOver) {
					return;
				}
			}
			
			// Deltas are measured from the fixed origin, not from the previous frame: origin X 100
			// and current X 93 give dX 7, and 49 ≥ 25 starts the swipe.
			int dX = _prevX - mouseState.X;
			int dY = _prevY - mouseState.Y;
			double distSq;

			distSq = 1.0 * dX * dX;
			if (distSq >= DRAG_TOLERANCE) {
				_isSwipeInProgress = true;
                Singleton.Instance.UserInputState.GestureInProgress = true;
                Singleton.Instance.UserInputState.GestureHandler = Id;
            }

			distSq = 1.0 * dY * dY;
			if (distSq >= DRAG_TOLERANCE) {
				_isSwipeInProgress = true;
                Singleton.Instance.UserInputState.GestureInProgress = true;
                Singleton.Instance.UserInputState.GestureHandler = Id;
            }

			if (!_isSwipeInProgress) {
				return;
			}

			// The content follows the pointer: with a pre-swipe slide of 40 and a drag 30 pixels
			// upward, the vertical slide becomes 70.
			_vScroll.SetViewportSlide_Careless(_preSwipeY + _prevY - mouseState.Y);
			_hScroll.SetViewportSlide_Careless(_preSwipeX + _prevX - mouseState.X);
		}

		#endregion

		#region GuestArea and content container methods

		/// <summary>
		/// This settable dictionary is separate from the content container's;
		/// ApparentGuestContentDictionary exposes the container's dictionary, which holds the
		/// guests that UpdateBeforeInput iterates.
		/// </summary>
		public ConcurrentDictionary<string, IGuiControl>? GuestContentDictionary { get; set; }
		public virtual ConcurrentDictionary<string, IGuiControl> ApparentGuestContentDictionary => _contentContainer.GuestContentDictionary;
		public virtual Rectangle GuestArea => _contentContainer.GuestArea;

		/// <summary>
		/// Guests go into the content container, so they are positioned, scrolled and clipped with
		/// it.
		/// </summary>
		public virtual void AddGuestControl(IGuiControl? control) {
			_contentContainer.AddGuestControl(control);
		}

		public virtual void RemoveGuestControl(IGuiControl? control) {
			_contentContainer.RemoveGuestControl(control);
		}

		public virtual void ClearGuestControls() {
			_contentContainer.ClearGuestControls();
		}

		public virtual IGuiControl? GetGuestByName(string? guestName) {
			return _contentContainer.GetGuestByName(guestName);
		}

		public virtual IGuiControl? GetGuestById(string? guestId) {
			return _contentContainer.GetGuestById(guestId);
		}

		public virtual IGuiControl? FindById(string id) {
			return _contentContainer.FindById(id);
		}

		#endregion

		#endregion
	}
}
