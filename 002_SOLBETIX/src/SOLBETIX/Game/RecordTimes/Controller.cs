/*
 * Linked-action handlers that open the record-times window: Begin shows the plain list, while
 * ShowAtGamesEnd passes true so the window highlights the new record and adds a footnote.
 */
using System.Collections.Generic;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using GuiCommons.Types;


namespace SOLBETIX.Game.RecordTimes
{
    static class Controller
    {
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SOLBETIX.Game.RecordTimes.Views.RecordTimesWindow.Load();
        }


        public static void ShowAtGamesEnd(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SOLBETIX.Game.RecordTimes.Views.RecordTimesWindow.Load(true);
        }
	  }
}
