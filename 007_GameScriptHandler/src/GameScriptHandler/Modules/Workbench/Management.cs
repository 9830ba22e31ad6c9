/*
 * Controls which workbench is active in the shared workbench manager, reports its name, and clears
 * benches. Clear reaches a bench that is not active by switching to it for a moment and back
 * again.
 */
using GameFacade.Facades.Managers;
using GuiControls.Controls;
using GuiCommons.Types;
using RalveTra;
using GameScriptHandler.BrileDexHandlers;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types.LayerTypes;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons;
using GameScriptHandler.BrileDexHandlers.ModelExtensions;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Frames;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench.Content;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI;

namespace GameScriptHandler.Modules.Workbench
{
    public static class Management
    {
        public static void Activate(string workbench)
        {
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActivateInstance(workbench);
        }

        public static string GetName()
        {
            return GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBenchName;
        }

        public static void ClearActive()
        {
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.Clear();
        }

        /// <summary>
        /// Order matters: the current name is saved, the target is activated and cleared, then the
        /// saved bench is activated again. If the target is the current bench, the current bench is
        /// cleared and stays active.
        /// </summary>
        public static void Clear(string workbench)
        {
            string currentWorkbenchName = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBenchName;
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActivateInstance(workbench);
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench.Clear();
            GameData.Singleton.Instance.GameData.WorkbenchManager.ActivateInstance(currentWorkbenchName);
        }
    }
}
