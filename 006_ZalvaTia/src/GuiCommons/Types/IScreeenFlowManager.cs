/*
 * Exposes the active game screen and a parameterless call that sets the screen.
 */
namespace GuiCommons.Types
{
    public interface IScreeenFlowManager
    {
        IGameScreen ActiveScreen { get; }
        void SetScreen();
    }
}
