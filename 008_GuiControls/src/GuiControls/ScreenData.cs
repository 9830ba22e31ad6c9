using GuiCommons.Types;
using GuiControls.SpriteStructures;

namespace GuiControls
{
    /// <summary>
    /// What the screens share: the screen flow, the screen to show next and its entry call, and the sprites.
    /// </summary>
    public sealed class ScreenData
    {
        public static ScreenData Instance { get; } = new ScreenData();

        private ScreenData()
        {
        }

        public IScreeenFlowManager ScreenFlowManager { get; set; }

        public string ScreenName { get; set; }

        public string ScriptEntryPoint { get; set; }

        public SpritesDictionary AllSprites { get; set; } = new SpritesDictionary();

        public SpritesDictionary AllOupsSprites { get; set; } = new SpritesDictionary();
    }
}
