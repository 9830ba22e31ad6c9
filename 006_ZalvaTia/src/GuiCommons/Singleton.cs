using GuiCommons.Input;

namespace GuiCommons
{
    /// <summary>
    /// The game and the input state the GUI reads.
    /// </summary>
    public sealed class Singleton
    {
        public static Singleton Instance { get; } = new Singleton();

        private Singleton()
        {
        }

        public UserInputState UserInputState { get; set; } = new UserInputState();

        public IStandardisedGame Game { get; set; }
    }
}
