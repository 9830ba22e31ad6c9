namespace GuiCommons.Input
{
    /// <summary>
    /// The keys down and up this frame and the frame before.
    /// </summary>
    public class KeyboardState
    {
        public Keys[] KeysPressed { get; set; } = new Keys[] { };
        public Keys[] KeysReleased { get; set; } = new Keys[] { };
        public Keys[] PrevKeysPressed { get; set; } = new Keys[] { };
        public Keys[] PrevKeysReleased { get; set; } = new Keys[] { };
    }
}
