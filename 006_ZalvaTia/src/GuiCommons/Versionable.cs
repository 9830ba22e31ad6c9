namespace GuiCommons
{
    /// <summary>
    /// Base of the collections that the engine versions.
    /// </summary>
    public class Versionable
    {
    }
}
