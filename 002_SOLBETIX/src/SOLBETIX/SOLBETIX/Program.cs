using GuiCommons;
using GuiCommons.LinkableAction;
using System.Collections.Generic;

namespace SOLBETIX
{
    /// <summary>
    /// Entry point of the game.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The entry point of the game.
        /// </summary>
        /// <param name="caller">
        /// Should be the onject that calls this Begin() method. As this point
        /// in the game, this must exonentially be the Platform3.ScreenBuilder.
        /// We should not need to call this Begin() method no where else in the
        /// game.
        /// </param>
        /// <param name="linkedActionIdentifier">
        /// For explanantion, refer to the IRequestableRepository.AddRequestor().
        /// </param>
        /// <param name="parameters">
        /// For explanantion, refer to the IRequestableRepository.AddRequestor().
        /// </param>
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SOLBETIX.Game.Preloader.Controller.Begin(caller, linkedActionIdentifier, parameters);
        }
    }
}
