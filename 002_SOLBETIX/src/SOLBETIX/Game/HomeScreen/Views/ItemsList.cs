/*
 * Static facade for the home screen items list; Load, Clear and the two linked-action handlers
 * only forward to the ItemsListBase held in Worker, passing arguments through unchanged.
 */
using System.Collections.Generic;

namespace SOLBETIX.Game.HomeScreen.Views
{
    public static class ItemsList 
    {
        /// <summary>
        /// Settable, so another ItemsListBase instance can take over every forwarded call.
        /// </summary>
        public static ItemsListBase Worker { get; set; } = new ItemsListBase();


        public static void Load()
        {
            Worker.Load();
        }

        public static void PlayFlyerSound(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.PlayFlyerSound(caller, linkedActionIdentifier, parameters);
        }

        public static void ButtonClicked(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Worker.ButtonClicked(caller, linkedActionIdentifier, parameters);
        }

        public static void Clear()
        {
            Worker.Clear();
        }
    }
}
