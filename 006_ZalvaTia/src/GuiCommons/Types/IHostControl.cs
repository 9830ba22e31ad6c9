/*
 * Fixes a width or height, or frees it within minimum and maximum bounds that default to 0 and
 * int.MaxValue.
 */
namespace GuiCommons.Types
{
    public interface IHostControl
    {
        void LockWidth(int width);
        void LockHeight(int height);
        void UnlockWidth(int minWidth = 0, int maxWidth = int.MaxValue);
        void UnlockHeight(int minHeight = 0, int maxHeight = int.MaxValue);
    }
}
