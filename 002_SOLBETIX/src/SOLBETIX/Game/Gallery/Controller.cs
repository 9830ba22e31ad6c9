/*
 * Opens the gallery window when a linked action fires, ignoring the caller, identifier and
 * parameters it receives.
 */
using System.Collections.Generic;

namespace SOLBETIX.Game.Gallery
{
    static class Controller
    {
        public static void Begin(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
        {
            Views.GalleryWindow.Load();
        }
    }
}
