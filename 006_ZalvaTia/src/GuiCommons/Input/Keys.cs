/*
 * Lists only the keys the GUI code names, keeping their numeric values so that they convert to and
 * from other key codes by number.
 */
namespace GuiCommons.Input
{
    /// <summary>
    /// The keys, numbered as MonoGame numbers them.
    /// </summary>
    public enum Keys
    {
        None = 0,
        Back = 8,
        Enter = 13,
        End = 35,
        Home = 36,
        Left = 37,
        Right = 39,
        Delete = 46,
        F1 = 112,
        F2 = 113,
        F3 = 114,
        F4 = 115,
        F5 = 116,
        F6 = 117,
        F7 = 118,
        F8 = 119,
        F9 = 120,
        F10 = 121,
        F11 = 122,
        F12 = 123,

        /// <summary>
        /// Backspace is another name for Back, with the same value 8, so the two compare equal and
        /// parse to the same key.
        /// </summary>
        Backspace = Back,
    }
}
