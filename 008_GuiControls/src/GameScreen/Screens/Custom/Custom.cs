/*
 * Screen that, on content load, runs the shared script entry point on the main thread, or
 * evaluates the alternate start action when the entry point is null or empty.
 */
using BrileDexManager;
using GuiCommons;

namespace GameScreen.Screens.Custom
{
    public class Custom : Common.BaseScreen
    {
        public Custom() : base()
        {
        }

        protected override void LoadContent_InitializationScript()
        {
            string ep = GuiControls.ScreenData.Instance.ScriptEntryPoint;

            // SetScreen fills an empty entry point with the configured start action first, so this
            // branch runs only if that value is empty too.
            if (!string.IsNullOrEmpty(ep))
            {
                ScriptCaller.Instance.ExecuteInMainThread(ep);
            }
            else
            {
                GuiCommons.LinkableAction.LinkedAction.Evaluate(SysConfig.Main.ScreenStartLinkedActionAlt);
            }
        }
    }
}
