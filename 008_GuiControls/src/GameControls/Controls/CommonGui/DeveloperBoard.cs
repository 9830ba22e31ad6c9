/*
 * A full-screen developer overlay that shows the developer text lines, but only while the game
 * data's developer panel flag is set. A label sits inside a scrollable panel, which sits inside
 * this panel. When the flag switches from off to on, UpdateBeforeInput rebuilds the label's text
 * and the board's look from the developer settings. If the text then fits without a scrollbar, the
 * label is centred vertically and widened. While the board is shown it marks mouse, wheel and
 * keyboard input as handled, and when hidden it neither draws nor processes input.
 */
namespace GameControls.Controls.CommonGui
{
    using GuiCommons;
    using GuiCommons.Serialization;
    using GuiCommons.Types;

    using GuiControls.Content;
    using GuiControls.Controls;

    using System;

    public class DeveloperBoard : Panel
    {
        #region Constructors and Destructors

        /// <summary>
        /// Inset of the scrollable panel and of the board from the screen edge, applied on every
        /// side.
        /// </summary>
        private const int _indentOfScrollablePanel = 10;
        /// <summary>
        /// Inset of the label inside the scrollable panel, also used on both sides when the label
        /// width is computed.
        /// </summary>
        private const int _indentOfContentLabel = 50;

        private readonly ScrollablePanel _scrollablePanel;
        private readonly IFrameControl _label;

        public DeveloperBoard()
        {
            _scrollablePanel = new ScrollablePanel();
            _scrollablePanel.Anchor(_indentOfScrollablePanel, _indentOfScrollablePanel);
            _scrollablePanel.Padding = new Sides(0);
            _scrollablePanel.Border = new Sides(0);
            // Sizes assume a 1920x1080 screen less the inset on both sides, giving 1060 high and
            // 1900 wide.
            _scrollablePanel.LockHeight(1080 - 2 * _indentOfScrollablePanel);
            _scrollablePanel.LockWidth(1920 - 2 * _indentOfScrollablePanel);
            _scrollablePanel.FaceDrawingMethod = EFaceDrawingMethod.UseNoColor;
            _scrollablePanel.Transparency = 0.00f;
            _scrollablePanel.Init();
            AddGuestControl(_scrollablePanel);

            _label = new SimpleControl();
            _label.Anchor(_indentOfContentLabel, _indentOfContentLabel);
            _label.UnlockWidth();
            _label.UnlockHeight();
            _label.Border = new Sides(0);
            _label.Padding = new Sides(0);
            _label.Transparency = 0.00f;
            _scrollablePanel.AddGuestControl(_label);

            Padding = new Sides(0);
            Border = new Sides(0);
            Anchor(_indentOfScrollablePanel, _indentOfScrollablePanel);
            LockHeight(1080 - 2 * _indentOfScrollablePanel);
            LockWidth(1920 - 2 * _indentOfScrollablePanel);
            FaceDrawingMethod = EFaceDrawingMethod.UseSpecialColor;
            Transparency = 0.00f;
        }

        /// <summary>
        /// Deserialization path: it builds the same control tree, then gives the board an empty
        /// text content.
        /// </summary>
        public DeveloperBoard(bool invokedByDeserializer)
            : this()
        {
            Content = new TextContent();
        }

        #endregion

        #region Public Methods and Operators

        public override void ProcessInput()
        {
            // While hidden, input processing is skipped and the handled flags are left alone, so
            // input reaches other controls.
            if (!GameData.Singleton.Instance.GameData.Developer.PanelVisible)
            {
                return;
            }
            base.ProcessInput();
            // The flag is read again after base processing and copied into all three handled
            // flags.
            var consume = GameData.Singleton.Instance.GameData.Developer.PanelVisible;
            Singleton.Instance.UserInputState.MouseInputHandled = consume;
            Singleton.Instance.UserInputState.MouseWheelHandled = consume;
            Singleton.Instance.UserInputState.KeyboardInputHandled = consume;
        }

        /// <summary>
        /// Tracks whether the board was shown on the last update, so the label is rebuilt only on
        /// the update where the board becomes visible.
        /// </summary>
        private bool _wasVisible;
        public override void UpdateBeforeInput()
        {
            var gd = GameData.Singleton.Instance.GameData;
            if (gd.Developer.PanelVisible)
            {
                if (!_wasVisible)
                {
                    var swi = SysConfig.Gui.Scrollbar.ScrollbarWidth;
                    var cs = SysConfig.Gui.Common.ControlSpacing;

                    var tc = GameControls.UFactory.Content.FctText.ForButtonText(gd.Developer.TextLines);
                    tc.HAlign = EHorizontalAlignment.Left;
                    tc.Font = gd.Developer.TracerFont;
                    tc.TextColor = gd.Developer.TracerTextColor;
                    
                    FaceDrawingMethod = EFaceDrawingMethod.UseSpecialColor;
                    FrameDrawingMethod = EFrameDrawingMethod.UseNoColor;
                    Transparency = gd.Developer.TracerTransparency;
                    FaceTintColor = gd.Developer.TracerBackgroundTint;
                    var background = gd.Developer.TracerBackground;
                    // An empty background name or "ABSENT" in any letter case turns off face
                    // drawing, though the name is still assigned below.
                    if (string.IsNullOrEmpty(background) || string.Equals(background, "ABSENT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        FaceDrawingMethod = EFaceDrawingMethod.UseNoColor;
                    }
                    FaceBuiltInColor = background;

                    _scrollablePanel.Transparency = 0;
                    _scrollablePanel.FaceDrawingMethod = EFaceDrawingMethod.UseNoColor;
                    // The label is detached while its content and width change, then re-attached
                    // and refreshed so that HasScrollbar reflects the new text height.
                    _scrollablePanel.RemoveGuestControl(_label);
                    _label.Anchor(_indentOfContentLabel, _indentOfContentLabel);
                    _label.Content = tc;
                    // Width leaves room for the scrollbar: 1920 - 20 - 100 - swi - 2*cs, e.g. with
                    // swi 20 and cs 5 this gives 1770.
                    _label.LockWidth(1920 - 2 * _indentOfScrollablePanel - 2 * _indentOfContentLabel - swi - 2 * cs);
                    _label.UnlockHeight();
                    _label.FaceDrawingMethod = EFaceDrawingMethod.UseNoColor;
                    _label.Init();
                    _scrollablePanel.AddGuestControl(_label);
                    _label.Refresh();
                    _scrollablePanel.Refresh();

                    if (!_scrollablePanel.HasScrollbar)
                    {
                        // Moves the label so its vertical centre matches the panel's, e.g. a panel
                        // centre at 540 and a label centre at 200 give a shift of 340.
                        var shift = _scrollablePanel.Rectangle.Center.Y - _label.ClientRectangle.Center.Y;
                        _label.Offset(0, shift);
                        _scrollablePanel.RemoveGuestControl(_label);
                        // No scrollbar is shown, so the scrollbar width is dropped and the label
                        // becomes wider: 1920 - 30 - 100 - 2*cs.
                        _label.LockWidth(1920 - 3 * _indentOfScrollablePanel - 2 * _indentOfContentLabel - 2 * cs);
                        _label.Init();
                        _scrollablePanel.AddGuestControl(_label);
                        _label.Refresh();
                        _scrollablePanel.Refresh();
                    }
                }
                _wasVisible = true;
            }
            else
            {
                _wasVisible = false;
            }
            // Base update runs on every call, whether the board is shown or hidden.
            base.UpdateBeforeInput();
        }

        public override void Draw()
        {
            // Drawing is suppressed entirely while the developer panel flag is off.
            if (GameData.Singleton.Instance.GameData.Developer.PanelVisible)
            {
                base.Draw();
            }
        }

        public override void DrawToTexture()
        {
            // Texture rendering follows the same visibility rule as Draw.
            if (GameData.Singleton.Instance.GameData.Developer.PanelVisible)
            {
                base.DrawToTexture();
            }
        }

        #endregion
    }
}
