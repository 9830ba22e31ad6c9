using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls;

namespace GameScriptHandler.Modules.DirectUI
{
    public static class Cursor
    {
        /// <summary>
        /// Gets the current x position of the cursor
        /// </summary>
        public static int GetCursorX()
        {
            // The cast drops any fractional part of the position.
            return (int)GuiCommons.Singleton.Instance.UserInputState.MouseState.X;
        }

        /// <summary>
        /// Gets the current y position of the cursor
        /// </summary>
        public static int GetCursorY()
        {
            // Read separately from X, so paired calls may see different input updates.
            return (int)GuiCommons.Singleton.Instance.UserInputState.MouseState.Y;
        }
    }
}
