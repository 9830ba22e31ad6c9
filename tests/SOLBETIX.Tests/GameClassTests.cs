/*
 * Drives the running game through SDL: window resizes, key and text events pushed into the SDL
 * queue, and screenshots, with frames advanced by GameHarness. They check that the 1920×1080
 * virtual screen is letterboxed into the window, that window mouse positions map back to virtual
 * points, and that key events reach the configured script and action hooks. Settings that a test
 * changes, such as the local storage folder or the key hooks, are saved first and restored in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BrileDexManager;
using CaliginePlayerBase.Core;
using GameScriptHandler.Modules.Workbench;
using Frames = GameScriptHandler.Modules.Workbench.Frames;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkiaSharp;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The engine's game class (009) under Xvfb: frames, the letterboxed virtual screen, mouse and keys.
    /// </summary>
    [Collection("Engine")]
    public class GameClassTests
    {
        [DllImport("libSDL2-2.0.so.0")]
        private static extern void SDL_SetWindowSize(IntPtr window, int width, int height);

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_PushEvent(byte[] sdlEvent);

        internal const uint SDL_KEYDOWN = 0x300, SDL_KEYUP = 0x301, SDL_TEXTINPUT = 0x303;

        /// <summary>
        /// A key event as the window system sends it (SDL_KeyboardEvent, or SDL_TextInputEvent with text).
        /// </summary>
        internal static void Push(uint type, int sdlKey, string text = "")
        {
            // The buffer is 56 bytes, the size of an SDL_Event, with the event type in its first 4
            // bytes.
            var sdlEvent = new byte[56];
            BitConverter.GetBytes(type).CopyTo(sdlEvent, 0);
            if (type == SDL_TEXTINPUT)
            {
                // For text input the UTF-8 text goes at offset 12, after the type, timestamp and
                // window id.
                System.Text.Encoding.UTF8.GetBytes(text).CopyTo(sdlEvent, 12);
            }
            else
            {
                // For key events the state byte at offset 12 is 1 for pressed and 0 for released,
                // and the key code goes into the keysym's sym field at offset 20.
                sdlEvent[12] = (byte)(type == SDL_KEYDOWN ? 1 : 0);
                BitConverter.GetBytes(sdlKey).CopyTo(sdlEvent, 20);
            }
            // SDL_PushEvent returns 1 when the event was added to the queue.
            Assert.Equal(1, SDL_PushEvent(sdlEvent));
        }

        /// <summary>
        /// Resizes the window as its user does: the game hears of it from the window system.
        /// </summary>
        private static void Resize(GBGameGL game, int width, int height)
        {
            SDL_SetWindowSize(game.Window.Handle, width, height);
        }

        [Fact]
        public void GameDrawsTheScreenLetterboxedAndSavesItAsAScreenshot()
        {
            // Screenshots go under the application's local folder, so it is pointed at a fresh
            // temporary folder; the single file found later is then this test's.
            string previousFolder = LocalStorage.Root.LocalFolderForApplication;
            LocalStorage.Root.LocalFolderForApplication = Path.Combine(Path.GetTempPath(), "solbetix-shots-" + Guid.NewGuid().ToString("N"));
            try
            {
                string label = null;
                // The label is placed on the top_dialogs layer, so frames run until the active
                // screen has that layer.
                GameHarness.FramesUntil(() => GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetAllLayerCodes().Contains("top_dialogs"));
                GameHarness.Run(game =>
                {
                    Management.Activate("letterbox");
                    // A red label the size of the whole virtual screen makes the picture area red
                    // and leaves only the letterbox bars black.
                    label = Frames.Label.CreateLabel(0, 0, "TopLeft", 1920, 1080, "TrueColor", "#FF0000");
                    Frames.Helpers.Place(label, "top_dialogs");
                    // A 960×720 window is 4:3, so the 16:9 screen is scaled by 0.5 to 960×540,
                    // leaving black bars of 90 px above and below.
                    Resize(game, 960, 720);
                });
                // Two frames let the resize reach the game before the screenshot is taken, and one
                // more frame follows it.
                GameHarness.Frames(2);
                GameHarness.Run(game => game.TakeScreenshot());
                GameHarness.Frames(1);
                GameHarness.Run(game =>
                {
                    Management.Activate("letterbox");
                    Frames.Helpers.Remove(label, "top_dialogs");
                    Management.Clear("letterbox");
                });
                string shot = Directory.GetFiles(LocalStorage.ScreenshotsStorage.GetScreenshotsFolderForBrowsing()).Single();
                using var bitmap = SKBitmap.Decode(shot);
                Assert.Equal((960, 720), (bitmap.Width, bitmap.Height));
                // y = 40 is in the top bar (0–89), y = 360 is in the picture (90–629) and y = 680
                // is in the bottom bar (630–719).
                Assert.Equal(SKColors.Black, bitmap.GetPixel(480, 40));
                Assert.Equal(SKColors.Red, bitmap.GetPixel(480, 360));
                Assert.Equal(SKColors.Black, bitmap.GetPixel(480, 680));
            }
            finally
            {
                if (Directory.Exists(LocalStorage.Root.LocalFolderForApplication))
                {
                    Directory.Delete(LocalStorage.Root.LocalFolderForApplication, true);
                }
                LocalStorage.Root.LocalFolderForApplication = previousFolder;
            }
        }

        [Fact]
        public void MouseInTheWindowIsTheVirtualScreensPoint()
        {
            GameHarness.Run(game =>
            {
                Resize(game, 960, 720);
                // With the window set to 960×720, the point (100, 360) maps back to the virtual
                // screen as x = 100 / 0.5 = 200 and y = (360 − 90) / 0.5 = 540.
                Mouse.SetPosition(100, 360);
            });
            GameHarness.Frames(2);
            GameHarness.Run(game =>
            {
                // The mouse is read from the GUI input state after two frames, so the game has
                // polled it since the move.
                var mouse = GuiCommons.Singleton.Instance.UserInputState.MouseState;
                Assert.Equal((200, 540), (mouse.X, mouse.Y));
            });
        }

        [Fact]
        public void KeysReachTheHooksTheGameSets()
        {
            var fKeys = new List<int>();
            var typed = new List<string>();
            string onEsc = null;
            LinkedAction onFKey = null, onKeyChar = null;
            GameHarness.Run(game =>
            {
                (onEsc, onFKey, onKeyChar) = (SysConfig.Scripts.OnEscOnce, SysConfig.Scripts.OnFKeyPressAlt, SysConfig.Scripts.OnKeyCharPressAlt);
                // The script variable is cleared first, so "esc" can only come from the Esc hook
                // firing during this test.
                ScriptCaller.Instance.ExecuteInMainThread("modules.dyn.set(\"pressed\", \"\");");
                SysConfig.Scripts.OnEscOnce = "modules.dyn.set(\"pressed\", \"esc\");";
                // The F-key hook records its first parameter as an int, and the character hook
                // records its fourth parameter as a string.
                SysConfig.Scripts.OnFKeyPressAlt = LinkedAction.FromAction((sender, id, parameters) => fKeys.Add(parameters[0].GetAsInt()));
                SysConfig.Scripts.OnKeyCharPressAlt = LinkedAction.FromAction((sender, id, parameters) => typed.Add(parameters[3].GetAsString()));
            });
            try
            {
                Push(SDL_KEYDOWN, 27);
                // Two frames after each pushed event let the game process it before the next one
                // is sent.
                GameHarness.Frames(2);
                Push(SDL_KEYDOWN, 0x4000003B);
                GameHarness.Frames(2);
                Push(SDL_TEXTINPUT, 0, "a");
                GameHarness.Frames(2);
                // Both keys are released at the end, so no key stays held in the input state for
                // later tests.
                Push(SDL_KEYUP, 27);
                Push(SDL_KEYUP, 0x4000003B);
                GameHarness.Frames(2);
            }
            finally
            {
                GameHarness.Run(game =>
                {
                    SysConfig.Scripts.OnEscOnce = onEsc;
                    SysConfig.Scripts.OnFKeyPressAlt = onFKey;
                    SysConfig.Scripts.OnKeyCharPressAlt = onKeyChar;
                });
            }
            string pressed = null;
            // The value is read by a script run on the main script thread, where the Esc hook's
            // script set it.
            GameHarness.Run(game => pressed = ScriptCaller.Instance.Execute("return modules.dyn.get(\"pressed\");", "string",
                System.Threading.CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD).CastToString());
            Assert.Equal("esc", pressed);
            // The key code pushed second is expected to reach the F-key hook as F2, exactly once.
            Assert.Equal(new[] { (int)GuiCommons.Input.Keys.F2 }, fKeys);
            Assert.Equal(new[] { "a" }, typed);
        }
    }
}
