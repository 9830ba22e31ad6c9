/*
 * A near-full-screen overlay button that shows the tracer's text lines and styling from GameData,
 * but only while the tracer panel is flagged visible. Each update copies text, font, colors and
 * transparency from the tracer, so changes appear on the next frame. Input passes through: after
 * base processing, the mouse handled flags and press target are put back, so controls beneath
 * still react.
 */
namespace GameControls.Controls.CommonGui
{
    using GuiCommons;
    using GuiCommons.Serialization;
    using GuiCommons.Types;

    using GuiControls.Content;
    using GuiControls.Controls;

    public class DebugBoard : Button
    {
        #region Constructors and Destructors

        /// <summary>
        /// This margin is kept on every side of the 1920x1080 area, giving a 1900x1060 board
        /// anchored at (10, 10).
        /// </summary>
        private const int _delta = 10;

        public DebugBoard()
        {
            Content = new TextContent();
            Padding = new Sides(SysConfig.Gui.Common.Padding);
            Anchor(_delta, _delta);
            LockHeight(1080 - 2 * _delta);
            LockWidth(1920 - 2 * _delta);
            FaceDrawingMethod = EFaceDrawingMethod.UseSpecialColor;
            Transparency = 0.15f;
        }

        /// <summary>
        /// Sets only a text content; no anchor, size, padding or colors are applied here.
        /// </summary>
        public DebugBoard(bool invokedByDeserializer)
        {
            Content = new TextContent();
        }

        #endregion

        #region Public Methods and Operators

        public override void ProcessInput()
        {
            // The press target is saved before base processing may claim it, and it is restored
            // afterwards.
            var cachePress = Singleton.Instance.UserInputState.MousePressControl;
            base.ProcessInput();
            // The handled flags are cleared so that the board never consumes mouse clicks or wheel
            // input meant for other controls.
            Singleton.Instance.UserInputState.MouseInputHandled = false;
            Singleton.Instance.UserInputState.MouseWheelHandled = false;
            Singleton.Instance.UserInputState.MousePressControl = cachePress;
        }

        public override void UpdateBeforeInput()
        {
            var gd = GameData.Singleton.Instance.GameData;
            // While hidden, nothing is copied and the base update is skipped too.
            if (gd.Tracer.PanelVisible)
            {
                ((TextContent)Content).Text = gd.Tracer.TextLines;
                ((TextContent)Content).Font = gd.Tracer.TracerFont;
                ((TextContent)Content).TextColor = gd.Tracer.TracerTextColor;
                FaceTintColor = gd.Tracer.TracerBackgroundTint;
                Transparency = gd.Tracer.TracerTransparency;
                FaceBuiltInColor = gd.Tracer.TracerBackground;
                base.UpdateBeforeInput();
            }
        }

        public override void Draw()
        {
            if (GameData.Singleton.Instance.GameData.Tracer.PanelVisible)
            {
                base.Draw();
            }
        }

        public override void DrawToTexture()
        {
            if (GameData.Singleton.Instance.GameData.Tracer.PanelVisible)
            {
                base.DrawToTexture();
            }
        }

        #endregion
    }
}
