namespace GuiCommons.Types
{
    public interface IHostControl
    {
        void LockWidth(int width);
        void LockHeight(int height);
        void UnlockWidth(int minWidth, int maxWidth);
        void UnlockHeight(int minHeight, int maxHeight);
    }
}
