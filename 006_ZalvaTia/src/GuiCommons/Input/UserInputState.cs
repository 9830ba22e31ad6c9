namespace GuiCommons.Input
{
    /// <summary>
    /// This frame's input, and what the controls have claimed of it.
    /// </summary>
    public class UserInputState
    {
        public MouseState MouseState { get; set; } = new MouseState(0, 0, 0, EButtonState.Released, EButtonState.Released,
            EButtonState.Released, EButtonState.Released, EButtonState.Released);
        public KeyboardState KeyboardState { get; set; } = new KeyboardState();
        public GameTime GameTime { get; set; } = new GameTime();

        public bool MouseInputHandled { get; set; }
        public bool MouseWheelHandled { get; set; }
        public bool MouseWheelHandledAndScrollScrolled { get; set; }
        public bool KeyboardInputHandled { get; set; }

        /// <summary>
        /// The id of the control the left button went down on, empty while the button is up.
        /// </summary>
        public string MousePressControl { get; set; } = "";
        public bool GestureInProgress { get; set; }
        public string GestureHandler { get; set; } = "";
    }
}
