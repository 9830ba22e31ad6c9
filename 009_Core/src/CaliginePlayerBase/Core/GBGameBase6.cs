/*
 * Runs the game on the desktop: a borderless-window toggle, the OS name, links opened through the
 * shell, the debug panel, screenshots and keyboard hooks. The window's TextInput event buffers
 * typed characters. Each UpdateForInput compares the pressed keys with the previous frame's and
 * writes the result into the shared UserInputState. Unless a control already took the keyboard, it
 * then calls the script hooks for each newly pressed key and each typed character. TakeScreenshot
 * only sets a flag, and Draw saves the file after the frame is drawn. Hooks run on the active
 * screen, and empty hook names are skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using GuiCommons.LinkableAction;
using LocalStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Keys = GuiCommons.Input.Keys;

namespace CaliginePlayerBase.Core
{
    /// <summary>
    /// The desktop game: a resizable window that can go full screen, the keyboard, links opened in the browser and
    /// screenshots saved in the screenshots folder.
    /// </summary>
    public class GBGameBase6 : GBGameBase
    {
        /// <summary>
        /// Esc presses less than a second apart count as a double press: Esc at 10.0 s then 10.6 s
        /// gives OnEscTwice, and a third at 12.0 s gives OnEscOnce.
        /// </summary>
        private static readonly TimeSpan ESC_TWICE_WITHIN = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Keys that type no character but get their own hook; F keys are matched separately.
        /// </summary>
        private static readonly Microsoft.Xna.Framework.Input.Keys[] NON_CHAR_SPECIAL_KEYS =
        {
            Microsoft.Xna.Framework.Input.Keys.Enter, Microsoft.Xna.Framework.Input.Keys.Back, Microsoft.Xna.Framework.Input.Keys.Delete,
            Microsoft.Xna.Framework.Input.Keys.Home, Microsoft.Xna.Framework.Input.Keys.End, Microsoft.Xna.Framework.Input.Keys.Left,
            Microsoft.Xna.Framework.Input.Keys.Right, Microsoft.Xna.Framework.Input.Keys.Up, Microsoft.Xna.Framework.Input.Keys.Down,
            Microsoft.Xna.Framework.Input.Keys.Tab, Microsoft.Xna.Framework.Input.Keys.PageUp, Microsoft.Xna.Framework.Input.Keys.PageDown,
            Microsoft.Xna.Framework.Input.Keys.Insert
        };

        /// <summary>
        /// Filled by the TextInput event between frames and emptied once per UpdateForInput.
        /// </summary>
        private readonly List<char> _typedCharacters = new List<char>();
        /// <summary>
        /// Starts empty, so keys held on the first frame count as newly pressed.
        /// </summary>
        private Microsoft.Xna.Framework.Input.Keys[] _previousKeys = new Microsoft.Xna.Framework.Input.Keys[0];
        /// <summary>
        /// MinValue makes the first Esc always count as a single press.
        /// </summary>
        private DateTime _lastEsc = DateTime.MinValue;
        private bool _screenshotRequested;

        public GBGameBase6()
        {
            Window.TextInput += (sender, e) =>
            {
                // Control characters such as backspace or enter are dropped here; those keys reach
                // the scripts through the pressed-key hooks instead.
                if (!char.IsControl(e.Character))
                {
                    _typedCharacters.Add(e.Character);
                }
            };
        }

        public override void DoExit()
        {
            Exit();
        }

        public override void ToggleFullScreen()
        {
            // Full screen here means a borderless window, and the viewport matrix is recomputed
            // for the new window state.
            Window.IsBorderless = !Window.IsBorderless;
            ResetViewportAdapterMatrix();
            CallScript(SysConfig.Scripts.OnFullscreenToggled);
        }

        public override string GetOSName()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return "Windows";
            }
            // Any platform that is neither Windows nor macOS is reported as Linux.
            return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "MacOS" : "Linux";
        }

        public override void OpenUrl(string url)
        {
            try
            {
                // UseShellExecute lets the OS open the URL with its default handler.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // Win32Exception is traced as an error rather than rethrown; other exception types
                // still propagate.
                GameData.Singleton.Instance.GameData.Tracer.Trace("Unable to open " + url + ": " + e.Message, GameData.Tracer.EMessageType.ErrorInfo);
            }
        }

        public override void ToggleDebug()
        {
            var tracer = GameData.Singleton.Instance.GameData.Tracer;
            tracer.PanelVisible = !tracer.PanelVisible;
        }

        /// <summary>
        /// Saves the next frame drawn as the next free PNG of the screenshots folder.
        /// </summary>
        public override void TakeScreenshot()
        {
            _screenshotRequested = true;
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Checked after base.Draw so the back buffer holds the finished frame; the flag is
            // cleared first, so one request writes one file.
            if (_screenshotRequested)
            {
                _screenshotRequested = false;
                SaveScreenshot();
            }
        }

        /// <summary>
        /// The back buffer, read before it is presented.
        /// </summary>
        private void SaveScreenshot()
        {
            var parameters = GraphicsDevice.PresentationParameters;
            int width = parameters.BackBufferWidth, height = parameters.BackBufferHeight;
            // One Color per pixel, for example 1280 × 720 gives 921,600 entries.
            var pixels = new Color[width * height];
            GraphicsDevice.GetBackBufferData(pixels);
            using (var texture = new Texture2D(GraphicsDevice, width, height))
            {
                texture.SetData(pixels);
                string template = SysConfig.FilesNFolders.ScreenshotFilenameTemplate;
                // The template is formatted with the slot number that GetAvailableScreenshotsSlot
                // returns, with the search starting from 0.
                string name = string.Format(template, ScreenshotsStorage.GetAvailableScreenshotsSlot(template, 0));
                using (var stream = ScreenshotsStorage.GetAsOpenStream(name, out _))
                {
                    texture.SaveAsPng(stream, width, height);
                }
            }
            // The hook runs only after the PNG stream has been written and closed.
            CallScript(SysConfig.Scripts.OnScreenshotSaved);
        }

        /// <summary>
        /// After the mouse: the keyboard. Fills the keyboard state and, unless a control took the keys, calls the key
        /// hooks the game set: Esc (once, or twice in a row), F keys, typed characters, special keys, any key.
        /// Each hook gets the key's number, shift (0/1), control (0/1) and the typed character.
        /// </summary>
        protected override void UpdateForInput()
        {
            base.UpdateForInput();

            var input = GuiCommons.Singleton.Instance.UserInputState;
            // An inactive window reads as no keys, so held keys count as released when focus is
            // lost and as pressed again when it returns.
            var keys = IsActive ? Keyboard.GetState().GetPressedKeys() : new Microsoft.Xna.Framework.Input.Keys[0];
            // Except gives a set difference, so a held key appears in pressed only on the frame it
            // went down.
            var pressed = keys.Except(_previousKeys).ToArray();
            var released = _previousKeys.Except(keys).ToArray();
            input.KeyboardState.PrevKeysPressed = input.KeyboardState.KeysPressed;
            input.KeyboardState.PrevKeysReleased = input.KeyboardState.KeysReleased;
            input.KeyboardState.KeysPressed = pressed.Select(x => (Keys)x).ToArray();
            input.KeyboardState.KeysReleased = released.Select(x => (Keys)x).ToArray();
            _previousKeys = keys;

            // Typed characters are drained before the early return below, so characters typed
            // while a control takes the keyboard are discarded, not delivered later.
            var typed = _typedCharacters.ToArray();
            _typedCharacters.Clear();
            if (input.KeyboardInputHandled || (HandlesSystemKeys && !ProcessKeys()))
            {
                return;
            }

            // Modifiers come from all held keys, not just the new ones, so Shift held from earlier
            // frames still counts.
            int shift = keys.Contains(Microsoft.Xna.Framework.Input.Keys.LeftShift) || keys.Contains(Microsoft.Xna.Framework.Input.Keys.RightShift) ? 1 : 0;
            int control = keys.Contains(Microsoft.Xna.Framework.Input.Keys.LeftControl) || keys.Contains(Microsoft.Xna.Framework.Input.Keys.RightControl) ? 1 : 0;
            foreach (var key in pressed)
            {
                // Key hooks get an empty character; only the typed-character hook fills it.
                var parameters = KeyParameters((Keys)key, shift, control, "");
                if (key == Microsoft.Xna.Framework.Input.Keys.Escape)
                {
                    var now = DateTime.Now;
                    CallScript(now - _lastEsc < ESC_TWICE_WITHIN ? SysConfig.Scripts.OnEscTwice : SysConfig.Scripts.OnEscOnce);
                    _lastEsc = now;
                }
                else if (key >= Microsoft.Xna.Framework.Input.Keys.F1 && key <= Microsoft.Xna.Framework.Input.Keys.F24)
                {
                    LinkedAction.EvaluateSpecial(SysConfig.Scripts.OnFKeyPressAlt, parameters);
                }
                else if (NON_CHAR_SPECIAL_KEYS.Contains(key))
                {
                    LinkedAction.EvaluateSpecial(SysConfig.Scripts.OnKeyNonCharSpecialPressAlt, parameters);
                }
                // Runs for every pressed key, including Esc and F keys, after any specific hook.
                LinkedAction.EvaluateSpecial(SysConfig.Scripts.OnKeyPressAlt, parameters);
            }
            foreach (var character in typed)
            {
                // Characters carry Keys.None as their key number.
                LinkedAction.EvaluateSpecial(SysConfig.Scripts.OnKeyCharPressAlt, KeyParameters(Keys.None, shift, control, character.ToString()));
            }
        }

        private static List<SimpleValue> KeyParameters(Keys key, int shift, int control, string character)
        {
            // Hooks rely on this order: key number, shift, control, character.
            return new List<SimpleValue> { new SimpleValue((int)key), new SimpleValue(shift), new SimpleValue(control), new SimpleValue(character) };
        }

        private void CallScript(string script)
        {
            if (!string.IsNullOrEmpty(script))
            {
                // Does nothing when there is no active screen.
                _activeScreen?.ActiveScreen.CallScript(script);
            }
        }
    }
}
