/*
 * Creates metronome controls bound to a linked action and an interval in milliseconds, stores each
 * in the active workbench's frame bench, and returns its Id. The other methods look a metronome up
 * by that Id to change its interval, pause it or resume it.
 */
using GuiCommons.LinkableAction;
using GameData;
using MetronomeControl = GameControls.Controls.CommonGui.Metronome;

namespace GameScriptHandler.Modules.Workbench.Frames {
    public static class Metronome {
        public static string CreateMetronome(string linkedAction, int milliseconds) {
            var xUi = Singleton.Instance.GameData;

            var uiControl = new MetronomeControl {
                LinkedAction = linkedAction,
                Milliseconds = milliseconds
            };

            // The metronome is stored in the frame bench before Init runs.
            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);
            uiControl.Init();

            return uiControl.Id;
        }

        /// <summary>
        /// Works like the string overload, but the action is given as a LinkedAction object and set
        /// on LinkedActionAlt instead of LinkedAction.
        /// </summary>
        public static string CreateMetronome(LinkedAction linkedActionAlt, int milliseconds) {
            var xUi = Singleton.Instance.GameData;

            var uiControl = new MetronomeControl {
                LinkedActionAlt = linkedActionAlt,
                Milliseconds = milliseconds
            };

            xUi.WorkbenchManager.ActiveBench.FrameBench.Set(uiControl.Id, uiControl);
            uiControl.Init();

            return uiControl.Id;
        }

        public static void ChangeInterval(string metronomeId, int milliseconds) {
            var xUi = Singleton.Instance.GameData;
            // The lookup result is used without a null check, so metronomeId has to resolve to a
            // metronome here.
            var xControl = (MetronomeControl)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(metronomeId);
            xControl.Milliseconds = milliseconds;
        }

        public static void Resume(string metronomeId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = (MetronomeControl)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(metronomeId);
            // Resume and Pause do nothing when the lookup returns null.
            xControl?.Resume();
        }
        public static void Pause(string metronomeId) {
            var xUi = Singleton.Instance.GameData;
            var xControl = (MetronomeControl)xUi.WorkbenchManager.ActiveBench.FrameBench.Get(metronomeId);
            xControl?.Pause();
        }
    }
}
