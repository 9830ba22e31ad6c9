/*
 * Sends every draw, input and update call to one active screen, which is picked by the screen name
 * in shared screen data. The constructor registers itself in that data, sets the name to the empty
 * screen and builds that screen, so ActiveScreen is set before any call is forwarded. SetScreen
 * can be called again after the name changes to swap screens. Each update after input adds elapsed
 * wall-clock time to the play-time counter.
 */
using GuiCommons;
using GuiCommons.Types;
using System;

namespace GameScreen.Screens
{
    public class ScreenFlowManager : IScreenHandle, IScreeenFlowManager
    {
        private readonly GameCommons.ICCupHandlerExtention _brileDexHandlerExtention;
        /// <summary>
        /// Time of the last play-time accrual.
        /// </summary>
        DateTime _start;


        public ScreenFlowManager(GameCommons.ICCupHandlerExtention realGame)
        {
            _brileDexHandlerExtention = realGame;

            GameData.Singleton.Instance.GameData.ExtensionData = realGame;
            _start = DateTime.Now;

            GuiControls.ScreenData.Instance.ScreenFlowManager = this;
            GuiControls.ScreenData.Instance.ScreenName = "empty";
            SetScreen();
        }

        public IGameScreen ActiveScreen { get; set; }

        public void DrawInMainBatch()
        {
            ActiveScreen.DrawInMainBatch();
        }

        public void DrawToTexture()
        {
            ActiveScreen.DrawToTexture();
        }

        public void Initialize()
        {
            if (Singleton.Instance.Game?.IsFullScreen == true)
            {
                Singleton.Instance.Game.ToggleFullScreen();
            }
        }

        public void LoadContent()
        {
        }

        public void ProcessInput()
        {
            ActiveScreen.ProcessInput();
        }

        public void SetScreen()
        {
            // Sets the extension data again to the handler the constructor stored, on every screen
            // switch.
            GameData.Singleton.Instance.GameData.ExtensionData = _brileDexHandlerExtention;


            switch (GuiControls.ScreenData.Instance.ScreenName)
            {
                // Exits without building a new screen, so ActiveScreen keeps its previous value.
                case "goodbye":
                    Singleton.Instance.Game.DoExit();
                    return;

                case "custom":
                    ActiveScreen = new Custom.Custom();
                    GameData.Singleton.Instance.GameData.IsGameStarted = true;
                    // An empty entry point is replaced by the configured start action, so the
                    // screen's alternate branch runs only if that value is empty too.
                    if (string.IsNullOrEmpty(GuiControls.ScreenData.Instance.ScriptEntryPoint))
                    {
                        GuiControls.ScreenData.Instance.ScriptEntryPoint = SysConfig.Main.ScreenStartLinkedAction;
                    }
                    break;

                case "empty":
                    ActiveScreen = new Empty.Empty();
                    GameData.Singleton.Instance.GameData.IsGameStarted = true;
                    if (string.IsNullOrEmpty(GuiControls.ScreenData.Instance.ScriptEntryPoint))
                    {
                        GuiControls.ScreenData.Instance.ScriptEntryPoint = SysConfig.Main.ScreenStartLinkedAction;
                    }
                    break;

                // Any other name throws before a screen is created or initialized.
                default:
                    throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(GuiControls.ScreenData.Instance.ScreenName);
            }

            ActiveScreen.Initialize();
            ActiveScreen.LoadContent();
        }

        public void UpdateAfterInput()
        {
            DateTime now = DateTime.Now;
            var diff = now - _start;
            // Fractions are floored: 16.7 ms adds 16, and the 0.7 ms remainder is dropped because
            // _start moves to now. An interval under 1 ms adds 0 but still resets _start.
            int milis = (int)Math.Floor(diff.TotalMilliseconds);
            if (diff.TotalMilliseconds > 0)
            { 
                _start = now;
                GameData.Singleton.Instance.GameData.PlayTime += milis;
            }
            ActiveScreen.UpdateAfterInput();
        }

        public void UpdateBeforeInput()
        {
            ActiveScreen.UpdateBeforeInput();
        }
    }

}
