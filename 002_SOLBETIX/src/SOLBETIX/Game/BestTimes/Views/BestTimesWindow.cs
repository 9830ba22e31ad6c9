/*
 * Static front that forwards Load and button clicks to the BestTimesWindowBase instance held in
 * Worker. Assigning a subclass to Worker changes the window's behaviour for every caller of these
 * static methods.
 */
using System.Collections.Generic;

namespace SOLBETIX.Game.BestTimes.Views
{
   public static class BestTimesWindow // delegated
   {
      public static BestTimesWindowBase Worker { get; set; } = new BestTimesWindowBase();

      #region Methods ==============================
      public static void Load()
      {
         Worker.Load();
      }

      public static void ButtonClicked(object caller, string linkedActionIdentifier, List<GuiCommons.LinkableAction.SimpleValue> parameters)
      {
         Worker.ButtonClicked(caller, linkedActionIdentifier, parameters);
      }

      #endregion ====================================
   }
}
