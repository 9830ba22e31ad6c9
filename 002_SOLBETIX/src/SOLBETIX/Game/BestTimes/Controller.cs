/*
 * Entry point with the linked-action handler signature. Begin ignores its caller, identifier and
 * parameters and only opens the best-times window through BestTimesWindow.Load.
 */
using GuiCommons.LinkableAction;
using System.Collections.Generic;

namespace SOLBETIX.Game.BestTimes
{
   using Views;

   internal static class Controller
   {
      #region Methods ==============================
      public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
      {
         BestTimesWindow.Load();
      }
      #endregion ====================================
   }
}
