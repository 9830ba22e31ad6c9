/*
 * Content that carries a sprite constraint level it can read and set.
 */
using GuiCommons.Types.GUI;

namespace GuiCommons.Types
{
    public interface IConstrainedContent
    {
        ESpriteConstraintLevel ConstraintLevel { get; set; }
    }
}
