namespace GameData
{
    /// <summary>
    /// An entry of the game data's interactors list.
    /// </summary>
    public class Interactor
    {
    }
}
