using System.Collections.Generic;
using GameScriptHandler.Modules.Workbench;
using GuiCommons.LinkableAction;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Game.LoadingScreen
{
    /// <summary>
    /// Builds and clears the loading screen. IsShown is true between Load and Clear.
    /// </summary>
    public static class Controller
    {

        /// <summary>
        /// Go to Loading Screen...
        /// </summary>
        public static void Load(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Switch to the loading workbench to clear it, then restore the caller's workbench.
            // ClearActive acts on whichever workbench is active.
            string _caller = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_LoadingScreen");
            Workbench.Management.ClearActive();
            Workbench.Management.Activate(_caller);

            // We build the UI here...
            Views.Background.Load();
            Views.Animation.SetLoRezBackground();
            Views.Animation.QueueSwiperCreation();
            Views.StatusLabel.CreateLoadingScreen();
            // There is no guard here, so a second Load builds the views again.
            IsShown = true;
        }

        /// <summary>
        /// Set the loading screen's information text.
        /// </summary>
        /// <param name="text"></param>
        public static void SetText(string text)
        {
            // Needs Load to have run first, since this fills the label created there.
            Views.StatusLabel.SetStatusText(text);
        }

        /// <summary>
        /// Clear the Loading screen.
        /// </summary>
        public static void Clear(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Destroy UI here...
            Views.Background.Clear();
            // Sprites and the label go before their workbench is cleared.
            Views.Animation.Clear();
            Views.StatusLabel.Clear();

            // Get Rid of the UI.
            string _caller = Workbench.Management.GetName();
            Workbench.Management.Activate("WORKBENCH_LoadingScreen");
            Workbench.Management.ClearActive();
            Workbench.Management.Activate(_caller);
            IsShown = false;
        }

        // Shown flag.
        public static bool IsShown = false;
    }
}
