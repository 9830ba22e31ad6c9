using GuiCommons.Types;

namespace GameCommons
{
    /// <summary>
    /// A game's BrileDex handler extension: the modules it handles and their call processors.
    /// </summary>
    public interface ICCupHandlerExtention : IExtensionData
    {
        bool HandlesModule(string module);

        ICCupCallProcessor GetProcessor(string module);
    }
}
