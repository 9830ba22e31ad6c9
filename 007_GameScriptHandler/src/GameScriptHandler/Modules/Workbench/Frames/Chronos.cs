/*
 * Creates a Chronos control on the active workbench and lets callers reach it again through the
 * string id it returns. CreateChronos builds the control, stores it in the active bench's
 * FrameBench under its own Id, then calls Init. ClearJobs, CancelJob and both AddJob overloads
 * look that id up in the same FrameBench and forward the call to the control. Each lookup uses
 * whichever bench is active at call time, so an unknown id or a frame of another type makes these
 * calls do nothing.
 */
using GameControls.Controls.CommonGui;
using GameData;
using GameScriptHandler.BrileDexHandlers;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GuiControls.Controls;



namespace GameScriptHandler.Modules.Workbench.Frames
{
    public static class Chronos
    {
        public static string CreateChronos()
        {
            var gameData = GameData.Singleton.Instance.GameData;

            // Fully qualified because this static class has the same name, Chronos.
            var frame = new GameControls.Controls.CommonGui.Chronos
            {
                Enabled = true,
            };

            gameData.WorkbenchManager.ActiveBench.FrameBench.Set(frame.Id, frame);

            frame.Init();
            return frame.Id;
        }

        public static void ClearJobs(string frameId)
        {
            (GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId)
                    as GameControls.Controls.CommonGui.Chronos)
                ?.Clear();
        }

        public static void CancelJob(string frameId, string jobId)
        {
            (GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId)
                    as GameControls.Controls.CommonGui.Chronos)
                ?.CancelJob(jobId);
        }

        public static void AddJob(string frameId, string jobId, int delay, string linkedAction)
        {
            (GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId)
                    as GameControls.Controls.CommonGui.Chronos)
                ?.AddJob(jobId, delay, linkedAction);
        }

        public static void AddJob(string frameId, string jobId, int delay, LinkedAction linkedAction)
        {
            (GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.FrameBench.Get(frameId)
                    as GameControls.Controls.CommonGui.Chronos)
                ?.AddJob(jobId, delay, linkedAction);
        }
    }
}
