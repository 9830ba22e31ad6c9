/*
 * Follows the same startup rule as the custom screen: if a script entry point is set in shared
 * screen data, it runs on the main thread.
 */
using GuiCommons;
using System;

namespace GameScreen.Screens.Empty
{
    public class Empty : Common.BaseScreen
    {
        public Empty() : base()
        {
        }

        protected override void LoadContent_InitializationScript()
        {
            string ep = GuiControls.ScreenData.Instance.ScriptEntryPoint;
            if (!String.IsNullOrEmpty(ep))
            {
                BrileDexManager.ScriptCaller.Instance.ExecuteInMainThread(ep);
            }
            else
            {
                GuiCommons.LinkableAction.LinkedAction.Evaluate(SysConfig.Main.ScreenStartLinkedActionAlt);
            }
        }
    }
}
