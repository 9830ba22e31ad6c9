/*
 * Lays out, draws and drives one control over each update: UpdateBeforeInput recomputes the
 * rectangles and the viewport handed to the guests, ProcessInput turns the shared mouse state into
 * hover, press, drag, click and tooltip events, and Draw paints the face, the border and the
 * content in that order. The size comes from the width and height locks or from the content's
 * Measure within the minimum and maximum, and the top left from the anchor point and type. Layout
 * setters only raise a changed flag that Draw acts on, and mouse fields carry the previous
 * update's state to detect edges.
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
using GuiCommons.Types.GUI;
using GuiControls.Content;

namespace GuiControls.Controls
{
    /// <summary>
    /// The base of every control: an anchored rectangle made of a border, a padding and the client area, with a face,
    /// a frame and content drawn through the engine, and the mouse handling (hover, press, drag, click, tooltip).
    /// Its Rectangle is in the coordinates of its container's content; on screen it is shifted by the parent viewport's
    /// slides and clipped to the parent viewport.
    /// </summary>
    public class SimpleControl : IFrameControl, IBasicControl, IAnchorable, IDrawableItem, ILinkedToLinkedToAction, IMouseEventSource
    {
        /// <summary>
        /// Used for the full-screen viewport when no parent viewport is given, and by sprites
        /// clipped to the whole screen.
        /// </summary>
        public const int SCREEN_WIDTH = 1920;
        public const int SCREEN_HEIGHT = 1080;

        #region Fields

        /// <summary>
        /// The control less its border and padding, in the same coordinates as the control's
        /// Rectangle; the content is measured for it and drawn into it.
        /// </summary>
        protected Rectangle _clientRectangle;
        protected bool _enabled = true;
        protected EControlState _buttonState = EControlState.Normal;
        /// <summary>
        /// True from a press that began on this control until the button is released; together with
        /// _mouseWasNOTPressed it makes a press count only when it starts on the control.
        /// </summary>
        protected bool _mouseWasPressed;
        /// <summary>
        /// The button was up in the previous update, so a button already held when the mouse
        /// arrives is not a new press.
        /// </summary>
        protected bool _mouseWasNOTPressed = true;
        protected string _name = "";
        protected EAnchorType _anchorType = EAnchorType.TopLeft;
        protected Sides _border = new Sides(0);
        /// <summary>
        /// Raised by the layout setters and cleared by UpdateRectangles; Draw lays out again only
        /// while it is set.
        /// </summary>
        protected bool _changed = true;
        protected ILinkedToAction _linkedToActionComponent;

        private Sides _padding = new Sides(0);
        private Rectangle _rectangle;
        /// <summary>
        /// When locked, _width is the whole width including border and padding; when unlocked the
        /// width is measured and _width is not read.
        /// </summary>
        private bool _widthLocked;
        private bool _heightLocked;
        private int _anchorX;
        private int _anchorY;
        private int _width;
        private int _height;
        private int _minWidth;
        /// <summary>
        /// int.MaxValue means no upper bound; UpdateRectangles keeps sums with it from overflowing.
        /// </summary>
        private int _maxWidth = int.MaxValue;
        private int _minHeight;
        private int _maxHeight = int.MaxValue;
        private bool _mouseWasOver;
        private bool _mouseWasOverChild;
        private IGuestContent _content;
        private IGuestContent _tooltip;
        private bool _disposed;

        #endregion

        public SimpleControl()
        {
            // A fresh GUID per instance, which Deserialize replaces with the saved one.
            Id = Guid.NewGuid().ToString();
            // The action component points back at this control, so the tooltip and the clicker
            // cursor are tied to it.
            _linkedToActionComponent = new LinkedToAction("") { GuiControl = this };
            // A control with no container is clipped to the whole screen with no slide until a
            // container assigns its own viewport.
            ParentViewport = FullScreenViewport();
            Viewport = new ContainerViewport();
        }

        private static ContainerViewport FullScreenViewport()
        {
            return new ContainerViewport { Viewport = new Rectangle(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT) };
        }

        #region Identity and layout

        public string Id { get; protected set; }

        public virtual string Name
        {
            get => _name;
            set => _name = value;
        }

        public int ZIndex { get; set; }

        public virtual bool Visible { get; set; } = true;

        public virtual bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                MarkChanged();
            }
        }

        public int AnchorX
        {
            get => _anchorX;
            set
            {
                _anchorX = value;
                MarkChanged();
            }
        }

        public int AnchorY
        {
            get => _anchorY;
            set
            {
                _anchorY = value;
                MarkChanged();
            }
        }

        public EAnchorType AnchorType
        {
            get => _anchorType;
            set => _anchorType = value;
        }

        public void Anchor(int x, int y)
        {
            // Each anchor setter only marks the control changed; the position moves at the next
            // Draw, Refresh or UpdateBeforeInput.
            AnchorX = x;
            AnchorY = y;
        }

        public void Anchor(int x, int y, EAnchorType anchorType)
        {
            _anchorType = anchorType;
            Anchor(x, y);
        }

        public virtual void Offset(int x, int y)
        {
            // Unlike Anchor, an offset re-lays the control out at once, so Rectangle is current
            // right after the call.
            AnchorX += x;
            AnchorY += y;
            UpdateRectangles();
        }

        public virtual void LockWidth(int width)
        {
            // The width is exactly this, border and padding included; the content is measured
            // inside what remains.
            _widthLocked = true;
            _width = width;
            MarkChanged();
        }

        public virtual void LockHeight(int height)
        {
            _heightLocked = true;
            _height = height;
            MarkChanged();
        }

        public virtual void UnlockWidth(int minWidth = 0, int maxWidth = int.MaxValue)
        {
            // The new bounds replace the old ones; with the defaults the measured width is kept as
            // it is, above 0.
            _widthLocked = false;
            _minWidth = minWidth;
            _maxWidth = maxWidth;
            MarkChanged();
        }

        public virtual void UnlockHeight(int minHeight = 0, int maxHeight = int.MaxValue)
        {
            _heightLocked = false;
            _minHeight = minHeight;
            _maxHeight = maxHeight;
            MarkChanged();
        }

        /// <summary>
        /// These report the last layout, so they lag behind setters until the next layout.
        /// </summary>
        public int Width => _rectangle.Width;

        public int Height => _rectangle.Height;

        public int Left => _rectangle.Left;

        public int Top => _rectangle.Top;

        public Rectangle Rectangle => _rectangle;

        public Rectangle ClientRectangle => _clientRectangle;

        public virtual Sides Border
        {
            get => _border;
            set
            {
                _border = value;
                MarkChanged();
            }
        }

        public virtual Sides Padding
        {
            get => _padding;
            set
            {
                _padding = value;
                MarkChanged();
            }
        }

        /// <summary>
        /// The control this one stands in.
        /// </summary>
        public IFrameControl Container { get; set; }

        /// <summary>
        /// The clip window and slides of the container this control stands in.
        /// </summary>
        public ContainerViewport ParentViewport { get; set; }

        /// <summary>
        /// The clip window and slides this control hands to what it holds: its client area.
        /// </summary>
        public ContainerViewport Viewport { get; set; }

        public bool MouseOverChild { get; set; }

        /// <summary>
        /// Measures the control from its locks and its content, and places it by its anchor.
        /// </summary>
        public virtual void Refresh()
        {
            // Subclasses override this to lay out what they hold besides their own rectangles.
            UpdateRectangles();
        }

        protected void UpdateRectangles()
        {
            // Border and padding on both sides: border 2 and padding 5 on left and right give 14.
            int horizontal = _border.Left + _border.Right + _padding.Left + _padding.Right;
            int vertical = _border.Top + _border.Bottom + _padding.Top + _padding.Bottom;

            int width = _width;
            int height = _height;
            // The content is measured only when at least one side is free; with both locked the
            // locked sizes are used as they are.
            if (!_widthLocked || !_heightLocked)
            {
                // A locked side offers its size less border and padding, at least 0; a free side
                // offers its maximum capped at int.MaxValue less the border and padding, so adding
                // those back cannot overflow.
                var max = new Size(
                    _widthLocked ? Math.Max(0, _width - horizontal) : Clamp(_maxWidth, 0, int.MaxValue - horizontal),
                    _heightLocked ? Math.Max(0, _height - vertical) : Clamp(_maxHeight, 0, int.MaxValue - vertical));
                // With no content the measured size is 0 by 0, so a free side is just border,
                // padding and minimum.
                var measured = _content == null ? new Size(0, 0) : _content.Measure(max);
                if (!_widthLocked)
                {
                    // A content 100 wide with 14 of border and padding gives 114, then kept
                    // between the minimum and maximum width.
                    width = Clamp(measured.Width + horizontal, _minWidth, _maxWidth);
                }
                if (!_heightLocked)
                {
                    height = Clamp(measured.Height + vertical, _minHeight, _maxHeight);
                }
            }

            // The top left is found from the anchor point, the anchor type and the final size, so
            // the same anchor gives a different corner for a larger control.
            PositionHelper.CalculateTopLeft(AnchorX, AnchorY, _anchorType, width, height, out int x, out int y);
            _rectangle = new Rectangle(x, y, width, height);
            // The client area is inset by border and padding and never negative in size, even when
            // they are wider than the control.
            _clientRectangle = new Rectangle(x + _border.Left + _padding.Left, y + _border.Top + _padding.Top,
                Math.Max(0, width - horizontal), Math.Max(0, height - vertical));
            // Cleared here so Draw does not lay out again until a setter raises it.
            _changed = false;
        }

        private static int Clamp(int value, int min, int max)
        {
            // When min is above max, min wins: Clamp(5, 10, 8) gives 10.
            return Math.Max(min, Math.Min(max, value));
        }

        /// <summary>
        /// The viewport handed to the guests: the client area on screen, inside the parent's viewport.
        /// </summary>
        protected virtual void UpdateMyViewport()
        {
            // The client area is moved by the parent's slides to screen coordinates, then cut to
            // the parent viewport; ignored only fills the call's second rectangle.
            var parent = ParentViewport ?? FullScreenViewport();
            var onScreen = new Rectangle(_clientRectangle.X + parent.XSlide, _clientRectangle.Y + parent.YSlide,
                _clientRectangle.Width, _clientRectangle.Height);
            var ignored = new Rectangle();
            General.AdjustDrawingRectangles(ref onScreen, ref ignored, parent);
            // The existing Viewport object is changed in place, so guests already holding it see
            // the new window. The control passes its parent's slides on unchanged.
            Viewport.Viewport = onScreen;
            Viewport.XSlide = parent.XSlide;
            Viewport.YSlide = parent.YSlide;
        }

        public void MarkChanged()
        {
            _changed = true;
        }

        #endregion

        #region Look

        public EFaceDrawingMethod FaceDrawingMethod { get; set; } = EFaceDrawingMethod.None;

        public EFrameDrawingMethod FrameDrawingMethod { get; set; } = EFrameDrawingMethod.None;

        public string ColorSetName { get; set; }

        /// <summary>
        /// A registered GUI texture (a plain colour), or a colour by name or hex, that fills the face.
        /// </summary>
        public string FaceBuiltInColor { get; set; }

        public string FaceBuiltInGuiTexture { get; set; }

        public Color FaceTrueColor { get; set; } = Color.White;

        public Color FaceTintColor { get; set; } = Color.White;

        public Color BorderTintColor { get; set; } = Color.White;

        /// <summary>
        /// A registered GUI texture (a plain colour), or a colour by name or hex, that fills the frame.
        /// </summary>
        public string FrameColor { get; set; }

        public EControlState ControlState
        {
            get => _buttonState;
            set => _buttonState = value;
        }

        public virtual float Transparency { get; set; }

        /// <summary>
        /// The transparency every drawing step uses; subclasses override it to vary it by state.
        /// </summary>
        protected virtual float GetTransparency()
        {
            return Transparency;
        }

        public virtual IGuestContent Content
        {
            get => _content;
            set
            {
                // A new content is initialized and the control marked changed, so the next layout
                // measures it.
                _content = value;
                _content?.Init();
                MarkChanged();
            }
        }

        public virtual IGuestContent Tooltip
        {
            get => _tooltip;
            set
            {
                _tooltip = value;
                _tooltip?.Init();
                // The component carries the tooltip the screen shows when the mouse is over the
                // control.
                _linkedToActionComponent.Tooltip = value;
            }
        }

        /// <summary>
        /// The face's rectangle: the control less its border.
        /// </summary>
        protected Rectangle FaceRectangle => new Rectangle(_rectangle.X + _border.Left, _rectangle.Y + _border.Top,
            Math.Max(0, _rectangle.Width - _border.Left - _border.Right), Math.Max(0, _rectangle.Height - _border.Top - _border.Bottom));

        public virtual void Draw()
        {
            if (!Visible)
            {
                return;
            }
            // Layout is redone only when something has changed since the last one.
            if (_changed)
            {
                UpdateRectangles();
            }
            // Face, then border, then content, so the content is painted over both.
            DrawFace();
            DrawBorder();
            DrawConent();
        }

        public virtual void DrawToTexture()
        {
        }

        protected virtual void DrawFace()
        {
            DrawFace(GetTransparency());
        }

        protected virtual void DrawBorder()
        {
            DrawBorder(GetTransparency());
        }

        protected virtual void DrawConent()
        {
            DrawConent(GetTransparency());
        }

        protected virtual void DrawFace(float transparency)
        {
            var face = FaceRectangle;
            switch (FaceDrawingMethod)
            {
                case EFaceDrawingMethod.None:
                    break;
                case EFaceDrawingMethod.Image:
                    // With Image, the face is filled by the frame's method and colour: the colour
                    // set, FrameColor, or FaceTrueColor; any other frame method leaves it empty.
                    switch (FrameDrawingMethod)
                    {
                        case EFrameDrawingMethod.Color:
                            DrawColorSetFace(face, transparency);
                            break;
                        case EFrameDrawingMethod.BuiltInColor:
                            DrawBuiltInColor(FrameColor, face, transparency, FaceTintColor);
                            break;
                        case EFrameDrawingMethod.TrueColor:
                            Face.DrawTrueColor(FaceTrueColor, transparency, face, ParentViewport);
                            break;
                    }
                    break;
                case EFaceDrawingMethod.Color:
                    DrawColorSetFace(face, transparency);
                    break;
                case EFaceDrawingMethod.BuiltInGuiTexture:
                    // An unregistered texture name draws nothing rather than failing.
                    if (TextureRectangles.Instance.IsRegistered(FaceBuiltInGuiTexture))
                    {
                        Face.DrawBuiltInGuiTexture(FaceBuiltInGuiTexture, transparency, face, ParentViewport, FaceTintColor);
                    }
                    break;
                case EFaceDrawingMethod.BuiltInColor:
                    DrawBuiltInColor(FaceBuiltInColor, face, transparency, FaceTintColor);
                    break;
                case EFaceDrawingMethod.TrueColor:
                    Face.DrawTrueColor(FaceTrueColor, transparency, face, ParentViewport);
                    break;
            }
        }

        private void DrawColorSetFace(Rectangle face, float transparency)
        {
            // Drawn only when the colour set has borders for the current state.
            if (ButtonRectangles.Instance.GetBorders(_buttonState, ColorSetName) != null)
            {
                Face.DrawButtonFace(_buttonState, transparency, face, ParentViewport, ColorSetName, FaceTintColor);
            }
        }

        private void DrawBuiltInColor(string builtInColor, Rectangle target, float transparency, Color tint)
        {
            // A null or empty name draws nothing.
            if (string.IsNullOrEmpty(builtInColor))
            {
                return;
            }
            // The name is tried as a registered GUI texture, then as a colour set, and only then
            // converted as a colour by hex or name.
            if (TextureRectangles.Instance.IsRegistered(builtInColor))
            {
                Face.DrawBuildInColor(builtInColor, transparency, target, ParentViewport, tint);
            }
            else if (ButtonRectangles.Instance.GetBorders(_buttonState, builtInColor) != null)
            {
                Face.DrawButtonFace(_buttonState, transparency, target, ParentViewport, builtInColor, tint);
            }
            else
            {
                Face.DrawTrueColor(builtInColor.ConvertFromHexOrName(), transparency, target, ParentViewport);
            }
        }

        protected virtual void DrawBorder(float transparency)
        {
            // With no border on any side, no frame method is drawn at all.
            if (_border.Left + _border.Top + _border.Right + _border.Bottom == 0)
            {
                return;
            }
            var face = FaceRectangle;
            switch (FrameDrawingMethod)
            {
                case EFrameDrawingMethod.None:
                    break;
                case EFrameDrawingMethod.Color:
                    if (ButtonRectangles.Instance.GetBorders(_buttonState, ColorSetName) != null)
                    {
                        // The frame is drawn from the control's outer top left, with the border
                        // widths and the face's size between them.
                        Borders.DrawGUIButtonFrame(_buttonState, transparency, _rectangle.X, _rectangle.Y,
                            _border.Left, _border.Top, _border.Right, _border.Bottom, face.Width, face.Height,
                            ParentViewport, ColorSetName, BorderTintColor);
                    }
                    break;
                case EFrameDrawingMethod.BuiltInColor:
                    if (string.IsNullOrEmpty(FrameColor))
                    {
                        break;
                    }
                    if (TextureRectangles.Instance.IsRegistered(FrameColor))
                    {
                        Borders.DrawGUIColorFrame(FrameColor, transparency, _rectangle.X, _rectangle.Y,
                            _border.Left, _border.Top, _border.Right, _border.Bottom, face.Width, face.Height,
                            ParentViewport, BorderTintColor);
                    }
                    else
                    {
                        // A FrameColor that is not a registered texture is converted as a colour
                        // by hex or name.
                        Borders.DrawTrueColorFrame(FrameColor.ConvertFromHexOrName(), transparency, _rectangle.X, _rectangle.Y,
                            _border.Left, _border.Top, _border.Right, _border.Bottom, face.Width, face.Height, ParentViewport);
                    }
                    break;
                case EFrameDrawingMethod.TrueColor:
                    Borders.DrawTrueColorFrame(FaceTrueColor, transparency, _rectangle.X, _rectangle.Y,
                        _border.Left, _border.Top, _border.Right, _border.Bottom, face.Width, face.Height, ParentViewport);
                    break;
            }
        }

        protected virtual void DrawConent(float transparency)
        {
            if (_content == null)
            {
                return;
            }
            // The content is drawn into the client area in container coordinates and clipped to
            // the parent viewport, not to this control's own Viewport.
            _content.ParentContainerViewport = ParentViewport;
            _content.Draw(_clientRectangle, transparency);
        }

        #endregion

        #region Mouse

        public virtual bool HasAction
        {
            get => _linkedToActionComponent.HasAction;
            set => _linkedToActionComponent.HasAction = value;
        }

        /// <summary>
        /// The BrileDex call a click runs.
        /// </summary>
        public string LinkedAction
        {
            get => _linkedToActionComponent.LinkedAction;
            set
            {
                _linkedToActionComponent.LinkedAction = value;
                EvaluateHasAction();
            }
        }

        /// <summary>
        /// The C# action a click runs.
        /// </summary>
        public GuiCommons.LinkableAction.LinkedAction LinkedActionAlt
        {
            get => _linkedActionAlt;
            set
            {
                _linkedActionAlt = value;
                EvaluateHasAction();
            }
        }

        private GuiCommons.LinkableAction.LinkedAction _linkedActionAlt;

        public string PlannedLinkedAction { get; set; }

        public GuiCommons.LinkableAction.LinkedAction PlannedLinkedActionAlt { get; set; }

        public ILinkedToAction LinkedToActionComponent
        {
            get => _linkedToActionComponent;
            set => _linkedToActionComponent = value;
        }

        public string Sink_Click_Trg { get; set; }

        public string Sink_TooltipAvailable_Trg { get; set; }

        public string Sink_MouseDown_Trg { get; set; }

        public string Sink_MouseUp_Trg { get; set; }

        public string ScriptOnMouseOverControl { get; set; }

        public string ScriptOnMouseOut { get; set; }

        public string ScriptOnMouseOverChild { get; set; }

        public string ScriptOnMouseGetsOverControl { get; set; }

        public string ScriptOnMouseGetsOut { get; set; }

        public string ScriptOnMouseGetsOverChild { get; set; }

        protected virtual void EvaluateHasAction()
        {
            // True when either a linked action string or a C# action is set; the setters of both
            // and Init recompute it.
            HasAction = !string.IsNullOrEmpty(LinkedAction) || _linkedActionAlt != null;
        }

        /// <summary>
        /// Whether the mouse is over the control on screen.
        /// </summary>
        protected virtual bool IsMouseOver(MouseState mouseState)
        {
            var parent = ParentViewport ?? FullScreenViewport();
            // The control's rectangle is moved by the parent's slides into screen coordinates
            // before the hit test.
            return new Rectangle(_rectangle.X + parent.XSlide, _rectangle.Y + parent.YSlide, _rectangle.Width, _rectangle.Height)
                .Contains(mouseState.X, mouseState.Y);
        }

        /// <summary>
        /// Whether the mouse is inside the part of the container the control can be seen in.
        /// </summary>
        protected virtual bool MouseInHostsVisibleArea(MouseState mouseState)
        {
            // Together with IsMouseOver, this keeps a control from catching the mouse over the
            // part its container clips away.
            return (ParentViewport ?? FullScreenViewport()).Viewport.Contains(mouseState.X, mouseState.Y);
        }

        protected virtual void SetDefaultState()
        {
            // Each state has an enabled and a disabled form, so a disabled control still shows
            // hover and press.
            UpdateButtonState(_enabled ? EControlState.Normal : EControlState.Disabled);
        }

        protected virtual void SetHoveredState()
        {
            UpdateButtonState(_enabled ? EControlState.Hovered : EControlState.DisabledHovered);
        }

        protected virtual void SetMouseDownState()
        {
            UpdateButtonState(_enabled ? EControlState.Selected : EControlState.DisabledSelected);
        }

        protected void UpdateButtonState(EControlState state)
        {
            _buttonState = state;
        }

        protected virtual void MarkMouseHandled()
        {
            // Shared by every control in the update; a control asked later sees it set and treats
            // the mouse as not over it.
            Singleton.Instance.UserInputState.MouseInputHandled = true;
        }

        public virtual void ProcessInput()
        {
            if (!Visible)
            {
                // A hidden control drops any press in progress and records the button, so on
                // reappearing a button already held is not a new press.
                _mouseWasPressed = false;
                _mouseWasNOTPressed = Singleton.Instance.UserInputState.MouseState.LeftButton == EButtonState.Released;
                return;
            }
            MonitorMouseEvents();
        }

        /// <summary>
        /// Hover, press, drag and release: a press that starts on the control and ends over it is a click.
        /// The first control over the mouse (the top-most, which is asked first) takes the input.
        /// </summary>
        protected virtual void MonitorMouseEvents()
        {
            var input = Singleton.Instance.UserInputState;
            var mouseState = input.MouseState;
            bool pressed = mouseState.LeftButton == EButtonState.Pressed;

            // Over only when no control took the mouse before, the mouse is in the host's visible
            // area, and it is over this control on screen.
            bool over = !input.MouseInputHandled && MouseInHostsVisibleArea(mouseState) && IsMouseOver(mouseState);
            // Links of a text content are hovered only while the control is over; passing null
            // clears the hover of every link.
            var link = (_content as TextContent)?.HoverLinks(over ? mouseState : null);
            if (over)
            {
                MarkMouseHandled();
                // The gets-over scripts run once on entering, the over scripts every update while
                // over.
                if (!_mouseWasOver)
                {
                    CallScript(ScriptOnMouseGetsOverControl);
                }
                FireMouseOver();
                CallScript(ScriptOnMouseOverControl);
                if (MouseOverChild)
                {
                    if (!_mouseWasOverChild)
                    {
                        CallScript(ScriptOnMouseGetsOverChild);
                    }
                    CallScript(ScriptOnMouseOverChild);
                }
                SetHoveredState();
                // A link under the mouse shows its own tooltip and action instead of the
                // control's.
                if (link == null)
                {
                    FireTooltipAvailable();
                }
                else
                {
                    FireLinkTooltipAvailable(link);
                }

                if (pressed)
                {
                    // A press starts only on the edge of the button going down, when this control
                    // is not already pressed and no control has claimed the press; a button held
                    // while moving onto the control starts nothing.
                    if (_mouseWasNOTPressed && !_mouseWasPressed && string.IsNullOrEmpty(input.MousePressControl))
                    {
                        _mouseWasPressed = true;
                        input.MousePressControl = Id;
                        FireTrueMouseDown();
                        FireMouseDown();
                    }
                    // The selected look shows only while this control owns the press.
                    if (_mouseWasPressed)
                    {
                        SetMouseDownState();
                    }
                }
                else if (_mouseWasPressed)
                {
                    // Releasing over the control ends the press; a hovered link runs its own
                    // action in place of the click, and the default ShouldFireClick needs the
                    // control enabled.
                    _mouseWasPressed = false;
                    FireTrueMouseUp();
                    FireMouseUp();
                    if (link != null)
                    {
                        CallScript(link.LinkedAction);
                    }
                    else if (ShouldFireClick())
                    {
                        FireClick();
                    }
                }
            }
            else
            {
                // Out of the control, the gets-out script runs once on leaving and
                // ScriptOnMouseOut every update.
                if (_mouseWasOver)
                {
                    CallScript(ScriptOnMouseGetsOut);
                }
                CallScript(ScriptOnMouseOut);
                FireMouseNotOver();
                SetDefaultState();
                // Releasing outside fires the up events but never a click.
                if (!pressed && _mouseWasPressed)
                {
                    _mouseWasPressed = false;
                    FireTrueMouseUp();
                    FireMouseUp();
                }
            }

            // Drag fires every update the button stays held after a press began here, over the
            // control or not.
            if (pressed && _mouseWasPressed)
            {
                FireMouseDrag();
            }

            // Kept for the next update, whose edges compare against them.
            _mouseWasOver = over;
            _mouseWasOverChild = over && MouseOverChild;
            _mouseWasNOTPressed = !pressed;
        }

        private void CallScript(string script)
        {
            if (!string.IsNullOrEmpty(script))
            {
                // The script is sent through the pipeline as an external call with this control as
                // sender.
                Pipeline.Instance.FirerMakeExternalCall(this, new MakeExternalCallEventArgs(script));
            }
        }

        protected virtual void FireMouseOver()
        {
        }

        protected virtual void FireMouseNotOver()
        {
        }

        protected virtual void FireMouseDown()
        {
            Pipeline.Instance.FireTo(Sink_MouseDown_Trg, this, EventArgs.Empty, "");
        }

        protected virtual void FireMouseUp()
        {
            Pipeline.Instance.FireTo(Sink_MouseUp_Trg, this, EventArgs.Empty, "");
        }

        protected virtual void FireTrueMouseDown()
        {
        }

        protected virtual void FireTrueMouseUp()
        {
        }

        protected virtual void FireMouseDrag()
        {
            DoFireMouseDrag(this);
        }

        protected virtual void DoFireMouseDrag(object sender)
        {
        }

        protected virtual bool ShouldFireClick()
        {
            // A disabled control still gets down and up events but no click.
            return _enabled;
        }

        protected void FireClick()
        {
            DoFireClick(this);
        }

        /// <summary>
        /// Runs the click's linked action: the BrileDex call, else the click sink; then the C# action.
        /// </summary>
        protected virtual void DoFireClick(object sender)
        {
            // The linked action takes precedence over the click sink; the C# action is evaluated
            // in either case.
            if (!string.IsNullOrEmpty(LinkedAction))
            {
                Pipeline.Instance.FireLinkedAction(this, EventArgs.Empty);
            }
            else if (!string.IsNullOrEmpty(Sink_Click_Trg))
            {
                Pipeline.Instance.FireTo(Sink_Click_Trg, this, EventArgs.Empty, "");
            }

            GuiCommons.LinkableAction.LinkedAction.Evaluate(_linkedActionAlt);
        }

        protected virtual bool ShouldTooltipAvailable(object source)
        {
            // The event is raised only when there is a tooltip to show or an action that calls for
            // the clicker cursor.
            return _tooltip != null || HasAction;
        }

        /// <summary>
        /// Carries a LinkedToAction built for a link to the pipeline without touching the control's
        /// own component.
        /// </summary>
        private sealed class LinkTooltip : ILinkedToLinkedToAction
        {
            public ILinkedToAction LinkedToActionComponent { get; set; }
        }

        /// <summary>
        /// A link of the rich text under the mouse: its tooltip, and the clicker cursor.
        /// </summary>
        private void FireLinkTooltipAvailable(GuiCommons.RichText.Drawables.IRTDrawable link)
        {
            // A link with no tooltip text gets no tooltip but still raises the event, so its
            // action shows the clicker cursor; the tooltip font falls back to the configured one.
            var tooltip = string.IsNullOrEmpty(link.TooltipText) ? null : new TextContent
            {
                Text = link.TooltipText,
                Font = string.IsNullOrEmpty(link.TooltipFont) ? SysConfig.Gui.Tooltip.Font : link.TooltipFont,
                TextColor = link.TooltipTextColor,
                Margins = new Sides(SysConfig.Gui.Tooltip.Margins)
            };
            var carrier = new LinkTooltip
            {
                LinkedToActionComponent = new LinkedToAction(link.LinkedAction) { Tooltip = tooltip, GuiControl = this }
            };
            Pipeline.Instance.FireTooltipAvailable(carrier, EventArgs.Empty);
        }

        protected void FireTooltipAvailable()
        {
            if (ShouldTooltipAvailable(this))
            {
                DoFireTooltipAvailable(this);
            }
        }

        /// <summary>
        /// Tells the screen the control under the mouse: it shows the tooltip, and the clicker cursor when it has an action.
        /// </summary>
        protected virtual void DoFireTooltipAvailable(IGuiControl control)
        {
            // The component is brought up to date before the event so its handlers read the
            // current control and tooltip.
            _linkedToActionComponent.GuiControl = control;
            _linkedToActionComponent.Tooltip = _tooltip;
            Pipeline.Instance.FireTooltipAvailable(this, EventArgs.Empty);
            Pipeline.Instance.FireTo(Sink_TooltipAvailable_Trg, this, EventArgs.Empty, "");
        }

        #endregion

        #region Frame

        public virtual void Init()
        {
            // HasAction is recomputed from both actions before the first layout.
            EvaluateHasAction();
            Refresh();
        }

        public virtual void LoadContent()
        {
        }

        /// <summary>
        /// Once an update, drawn or not: the content's own update (a clock counts), the rectangles, then the viewport
        /// handed to the guests (after Init and Refresh have set up what the viewport of a derived control reads).
        /// </summary>
        public virtual void UpdateBeforeInput()
        {
            (_content as TextContent)?.UpdateContent();
            // The rectangles are laid out every update whatever the changed flag says, and the
            // viewport is then computed from them.
            UpdateRectangles();
            UpdateMyViewport();
        }

        public virtual void UpdateAfterInput()
        {
        }

        public virtual void RegisterSinks()
        {
        }

        public virtual void UnregisterSinks()
        {
        }

        #endregion

        #region Serialization

        public virtual SaveBlock Serialize()
        {
            var block = new SaveBlock();
            // The order of the children is the format Deserialize reads back by index; subclasses
            // append after these 36.
            block.Childs.Add(Id.ToBlock());
            block.Childs.Add(_name.ToBlock());
            block.Childs.Add(ZIndex.ToBlock());
            block.Childs.Add(Visible.ToBlock());
            block.Childs.Add(_enabled.ToBlock());
            block.Childs.Add(AnchorX.ToBlock());
            block.Childs.Add(AnchorY.ToBlock());
            block.Childs.Add(((int)_anchorType).ToBlock());
            block.Childs.Add(_widthLocked.ToBlock());
            block.Childs.Add(_width.ToBlock());
            block.Childs.Add(_minWidth.ToBlock());
            block.Childs.Add(_maxWidth.ToBlock());
            block.Childs.Add(_heightLocked.ToBlock());
            block.Childs.Add(_height.ToBlock());
            block.Childs.Add(_minHeight.ToBlock());
            block.Childs.Add(_maxHeight.ToBlock());
            block.Childs.Add(_border.ToBlock());
            block.Childs.Add(_padding.ToBlock());
            block.Childs.Add(((int)FaceDrawingMethod).ToBlock());
            block.Childs.Add(((int)FrameDrawingMethod).ToBlock());
            block.Childs.Add(ColorSetName.ToBlock());
            block.Childs.Add(FaceBuiltInColor.ToBlock());
            block.Childs.Add(FaceBuiltInGuiTexture.ToBlock());
            block.Childs.Add(FaceTrueColor.ToBlock());
            block.Childs.Add(FaceTintColor.ToBlock());
            block.Childs.Add(BorderTintColor.ToBlock());
            block.Childs.Add(FrameColor.ToBlock());
            block.Childs.Add(Transparency.ToBlock());
            block.Childs.Add(LinkedAction.ToBlock());
            block.Childs.Add(Sink_Click_Trg.ToBlock());
            block.Childs.Add(Sink_TooltipAvailable_Trg.ToBlock());
            block.Childs.Add(Sink_MouseDown_Trg.ToBlock());
            block.Childs.Add(Sink_MouseUp_Trg.ToBlock());
            block.Childs.Add(_content.ToBlock());
            block.Childs.Add(_tooltip.ToBlock());
            // The parent viewport is saved with the control; Deserialize falls back to the whole
            // screen when the block gives none.
            block.Childs.Add(ParentViewport.ToBlock());
            return block;
        }

        public virtual int Deserialize(SaveBlock saveBlock)
        {
            var c = saveBlock.Childs;
            // Most fields are set directly, bypassing their setters, and one MarkChanged at the
            // end covers them all.
            Id = c[0].ToStr();
            _name = c[1].ToStr();
            ZIndex = c[2].ToInt();
            Visible = c[3].ToBool();
            _enabled = c[4].ToBool();
            AnchorX = c[5].ToInt();
            AnchorY = c[6].ToInt();
            _anchorType = (EAnchorType)c[7].ToInt();
            _widthLocked = c[8].ToBool();
            _width = c[9].ToInt();
            _minWidth = c[10].ToInt();
            _maxWidth = c[11].ToInt();
            _heightLocked = c[12].ToBool();
            _height = c[13].ToInt();
            _minHeight = c[14].ToInt();
            _maxHeight = c[15].ToInt();
            _border = c[16].ToSides();
            _padding = c[17].ToSides();
            FaceDrawingMethod = (EFaceDrawingMethod)c[18].ToInt();
            FrameDrawingMethod = (EFrameDrawingMethod)c[19].ToInt();
            ColorSetName = c[20].ToStr();
            FaceBuiltInColor = c[21].ToStr();
            FaceBuiltInGuiTexture = c[22].ToStr();
            FaceTrueColor = c[23].ToColor();
            FaceTintColor = c[24].ToColor();
            BorderTintColor = c[25].ToColor();
            FrameColor = c[26].ToStr();
            Transparency = c[27].ToFloat();
            // Set through the property so HasAction is recomputed.
            LinkedAction = c[28].ToStr();
            Sink_Click_Trg = c[29].ToStr();
            Sink_TooltipAvailable_Trg = c[30].ToStr();
            Sink_MouseDown_Trg = c[31].ToStr();
            Sink_MouseUp_Trg = c[32].ToStr();
            // The content is set directly, so it is not initialized here, while the tooltip goes
            // through its setter, which initializes it and hands it to the action component.
            _content = c[33].ToIBlockSerializable<IGuestContent>();
            Tooltip = c[34].ToIBlockSerializable<IGuestContent>();
            ParentViewport = c[35].ToContainerViewport() ?? FullScreenViewport();
            MarkChanged();
            // The next free index, from which a subclass reads its own children.
            return 36;
        }

        public virtual void RestoreReferences()
        {
            _content?.RestoreReferences();
            _tooltip?.RestoreReferences();
        }

        #endregion

        #region Disposing

        public bool IsDisposed => _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose does nothing, so the guests are disposed at most once.
            if (_disposed)
            {
                return;
            }
            // The content and the tooltip are disposed only when called through Dispose.
            if (disposing)
            {
                _content?.Dispose();
                _tooltip?.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
