/*
 * Declares an empty class with no members.
 */
using GuiCommons.Types;

namespace Engine3DProxy.Helpers
{
    public class DrawingHelper
    {
    }
}
