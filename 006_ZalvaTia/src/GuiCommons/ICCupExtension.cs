namespace GuiCommons
{
    /// <summary>
    /// An extension that registers its BrileDex modules when the game starts.
    /// </summary>
    public interface ICCupExtension
    {
        void Register();
    }
}
