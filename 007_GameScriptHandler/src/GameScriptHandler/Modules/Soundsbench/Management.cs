using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GuiControls;
using GuiControls.Controls;

namespace GameScriptHandler.Modules.Soundsbench
{
    /// <summary>
    /// Functions to manage sounds benches.
    /// </summary>
    public static class Management
    {
        /// <summary>
        /// Gets the name of the bench.
        /// </summary>
        public static string GetName()
        {
            // Returns the name the manager reports as active. Every AdvSound call acts on this
            // bench.
            return GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
        }

        /// <summary>
        /// Activates a sounds bench. This does not execute its sounds.
        /// </summary>
        /// <param name="soundsbench">Sounds bench name.</param>
        public static void Activate(string soundsbench)
        {
            // Only switches the target of later calls. Sounds already added to the bench are not
            // started here.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(soundsbench);
        }

        /// <summary>
        /// Clears the currently active bench.
        /// </summary>
        public static void ClearActive()
        {
            // Acts on whichever bench is active at call time.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Clear();
        }

        /// <summary>
        /// Clears a sounds bench.
        /// </summary>
        /// <param name="soundsbench">Name of the bench.</param>
        public static void Clear(string soundsbench)
        {
            // Keep the current active name so the temporary switch below can be undone.
            string activeBench = GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBenchName;
            // Clear works only on the active bench, so the target bench must be activated first.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(soundsbench);
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActiveBench.Clear();
            // Restores the previous bench. If Clear throws, this line is skipped and the target
            // bench stays active.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(activeBench);
        }

        /// <summary>
        /// Clears all sound benches.
        /// </summary>
        public static void ClearAll()
        {
            // Clears every bench through the manager, without changing which bench is active.
            GameData.Singleton.Instance.GameData.SoundsbenchManager.ClearAll();
        }
    }
}
