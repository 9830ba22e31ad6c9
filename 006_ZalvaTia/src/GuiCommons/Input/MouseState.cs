using GuiCommons.Types;

namespace GuiCommons.Input
{
    /// <summary>
    /// The mouse in the game's 1920x1080 coordinates; ScrollWheel is the change since the last frame.
    /// </summary>
    public class MouseState
    {
        public MouseState(int x, int y, int scrollWheel, EButtonState leftButton, EButtonState middleButton,
            EButtonState rightButton, EButtonState xButton1, EButtonState xButton2)
        {
            X = x;
            Y = y;
            ScrollWheel = scrollWheel;
            LeftButton = leftButton;
            RightButton = rightButton;
        }

        public int X { get; }
        public int Y { get; }
        public Point Position => new Point(X, Y);
        public int ScrollWheel { get; }
        public EButtonState LeftButton { get; set; }
        public EButtonState RightButton { get; set; }
    }
}
