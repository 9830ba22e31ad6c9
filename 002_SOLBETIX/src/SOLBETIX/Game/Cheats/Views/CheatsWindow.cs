/*
 * Runs a modal cheat-code prompt over the game: Load toggles it, pausing the puzzle timer,
 * building a dialog with a label and an input box, and swapping the global key hooks for this
 * class's handlers. The typed text and caret live in static fields and are stored with XML entity
 * escapes, so the caret and delete keys step over a whole entity such as "&amp;" at once. Enter
 * hands the text to ProcessCheatCode, which runs the matching command. Every close path ends in
 * OnCloseFancyWindow, which destroys the window, resumes the timer and puts back the saved key
 * hooks and engine key setting.
 */
using System;
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data.Queries;
using SOLBETIX.Game.HomeScreen;
using SOLBETIX.Game.Menu.Views;
using SOLBETIX.Game.PuzzleBoard;
using SOLBETIX.Game.PuzzleSolved;
using SOLBETIX.Game.SoundAndMusic;
using static GameData.Tracer;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Sys;
using GuiCommons.LinkableAction;
using GuiCommons.Input;
using GuiCommons.Types;
using GameScriptHandler.Modules.Workbench;
using GameScriptHandler.Modules.Workbench.Content;
using GameScriptHandler.Modules.Workbench.Frames;
using Helpers = GameScriptHandler.Modules.Workbench.Frames.Helpers;

namespace SOLBETIX.Game.Cheats.Views
{
    internal static class CheatsWindow
    {

        #region *** Variables ***
        /// <summary>
        /// Non-null exactly while the window is open; Load uses it as the toggle flag, and every
        /// key handler returns early when it is null.
        /// </summary>
        static private WindowDialog _window;
        /// <summary>
        /// Id of the label used as the input box, kept so that UpdateDisplayedText can replace its
        /// content on each key press.
        /// </summary>
        static private string _cheatCodeTextBoxId = "";
        /// <summary>
        /// Holds the input in escaped form, so a typed "&lt;" is stored as "&amp;lt;"; cheat codes
        /// are matched against this form.
        /// </summary>
        static private string _typedText = "";
        /// <summary>
        /// Index into the escaped _typedText, from 0 up to its length; every handler passes it to
        /// Substring, so it must stay in that range.
        /// </summary>
        static private int _caretPos = 0;

        const bool _acceptEnterAsChar = false;
        const string _textFont = "DebuggerNote";

        /// <summary>
        /// The four fields below keep the key hooks that were installed before the window opened,
        /// so OnCloseFancyWindow can put them back.
        /// </summary>
        static private LinkedAction _onKeyCharPressAlt;
        static private LinkedAction _onKeyNonCharSpecialPressAlt;
        static private LinkedAction _onFKeyPressAlt;
        static private LinkedAction _onKeyPressAlt;

        /// <summary>
        /// Whether the engine handled keys before the window took over; it is restored on close.
        /// </summary>
        static private bool _engineHandlingKeys = false;
        #endregion
        #region *** Public ***
        /// <summary>
        /// Opens the cheat window, or closes it if it is already open, so the same trigger works as
        /// a toggle.
        /// </summary>
        public static void Load()
        {
            if (_window != null)
            {
                CloseCheatsWindow();
                return;
            }
            // Stops the puzzle timer while the prompt is up; OnCloseFancyWindow resumes it through
            // ResumeTimeIfNotDisabled.
            Calls.CallNow(PuzzleBoard.Controller.PausePuzzleTimer, null);
            PuzzleBoard.Settings.Read();
            SoundAndMusic.Controller.Read();
            // Remembers the current workbench, because the content below has to be built inside
            // the window's workbench, and the current one is re-activated at the end.
            string activeWorkbench = Management.GetName();

            // The close action is a list that holds a single action wrapping OnCloseFancyWindow;
            // CloseCheatsWindow builds the same shape to close the window in code.
            LinkedAction onCloseFW = LinkedAction.FromList(new List<LinkedAction>());
            LinkedAction onCloseFancyWindow = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());

            onCloseFW.LinkedActionsList.Add(onCloseFancyWindow);

            string title = Translator.Translate("tkeys.by_window.windowCheats.windowTitle");
            string okText = Translator.Translate("tkeys.by_window.windowCheats.btnOkText");
            int width;
            int height;
            WindowDialog.GetPreferredSizes("smaller", out width, out height);
            _window = WindowDialog.CreateWindowOkOnly(width, height, title, okText, "", onCloseFW);
            // Caller can only be set once the window exists; OnCloseFancyWindow casts it back to
            // WindowDialog to know which window to destroy.
            onCloseFancyWindow.Caller = _window;

            Management.Activate(_window.WorkbenchName);
            int windowContentWidth = Helpers.GetWidth(_window.WindowContentContainerID);
            int windowY = 0;
            string lblText = Text.CreateText(Translator.Translate("tkeys.by_window.windowCheats.labelEnterCode"), SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, font: SysConfig.Gui.Label.Font);
            string lblId = Label.CreateLabel(0, windowY, EAnchorType.LeftOrTopAligned, windowContentWidth, -1, EFaceDrawingMethod.OnlyFace, "ABSENT");
            Helpers.SetBorderAuto(lblId, "fancy_button");
            Helpers.Content(lblId, lblText);
            Panel.ToPanel(_window.WindowContentContainerID, lblId);
            int lblHeight = Helpers.GetHeight(lblId);

            // The input box starts below the label. For example, a label 30 high puts the box at y
            // = 50.
            windowY += lblHeight + 20; // Because of the border around the input.

            string displayText = Text.CreateText(GetDisplayText(), SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, font: _textFont);
            _cheatCodeTextBoxId = Label.CreateLabel(0, windowY, EAnchorType.LeftOrTopAligned, windowContentWidth, -1, EFaceDrawingMethod.OnlyFace, "ABSENT");
            Helpers.SetBorderAuto(_cheatCodeTextBoxId, "fancy_button");
            Helpers.Content(_cheatCodeTextBoxId, displayText);
            Panel.ToPanel(_window.WindowContentContainerID, _cheatCodeTextBoxId);

            // Saves the engine's key-handling flag before turning it off, so keys reach the hooks
            // installed below.
            _engineHandlingKeys = AppOrContainer.GetEngineHandleKeys();
            AppOrContainer.LetEngineHandleKeys(false);

            _onKeyCharPressAlt = SysConfig.Scripts.OnKeyCharPressAlt;
            _onKeyNonCharSpecialPressAlt = SysConfig.Scripts.OnKeyNonCharSpecialPressAlt;
            _onFKeyPressAlt = SysConfig.Scripts.OnFKeyPressAlt;
            _onKeyPressAlt = SysConfig.Scripts.OnKeyPressAlt;

            // The general key hook is cleared while the window is open; only the char, special-key
            // and F-key hooks get handlers here.
            SysConfig.Scripts.OnKeyPressAlt = null;

            SysConfig.Scripts.OnFKeyPressAlt = LinkedAction.FromAction(OnFKey);
            SysConfig.Scripts.OnKeyCharPressAlt = LinkedAction.FromAction(OnKeyCharPress);
            SysConfig.Scripts.OnKeyNonCharSpecialPressAlt = LinkedAction.FromAction(OnKeyNonCharSpecialPress);

            WindowDialog.Show(_window, "dialogs");
            Management.Activate(activeWorkbench);
        }
        #endregion
        #region *** Private ***
        /// <summary>
        /// Builds the markup for the input box by putting a caret tag at _caretPos. For example,
        /// "ab" with the caret at 1 gives "a&lt;caret/&gt;b". The escaped storage keeps typed
        /// "&lt;" from being read as a tag.
        /// </summary>
        static string GetDisplayText()
        {
            string beforeCaret = _typedText.Substring(0, _caretPos);
            string afterCaret = _typedText.Substring(_caretPos);
            return beforeCaret + "<caret/>" + afterCaret;
        }

        /// <summary>
        /// Rebuilds the input box content inside the window's workbench, then re-activates
        /// whichever workbench was current before the call.
        /// </summary>
        static void UpdateDisplayedText()
        {
            string activeWorkbench = Management.GetName();

            Management.Activate(_window.WorkbenchName);

            string displayText = Text.CreateText(GetDisplayText(), SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, font: _textFont);
            Helpers.SetBorderAuto(_cheatCodeTextBoxId, "fancy_button");
            Helpers.Content(_cheatCodeTextBoxId, displayText);

            Management.Activate(activeWorkbench);
        }

        #region *** Key Press Handlers ***
        /// <summary>
        /// Handles editing and navigation keys on the escaped text. Each step treats one of the
        /// five entities as a single unit, so the caret never lands inside one.
        /// </summary>
        static void OnKeyNonCharSpecialPress(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_window == null)
                return;

            Keys key = (Keys)parameters[0].GetAsInt();

            switch (key)
            {
                case Keys.Backspace:
                    {
                        // Backspace splits the text at the caret and drops the unit just before
                        // it. For example, "a&amp;" with the caret at 6 becomes "a" with the caret
                        // at 1.
                        string beforeCaret = _typedText.Substring(0, _caretPos);
                        string afterCaret = _typedText.Substring(_caretPos);

                        {
                            // With the caret at 0 there is nothing to remove, and the text is left
                            // as it is.
                            if (beforeCaret.Length > 0)
                            {
                                if (beforeCaret.EndsWith("&gt;"))
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - "&gt;".Length);
                                    _caretPos -= "&gt;".Length;
                                }
                                else if (beforeCaret.EndsWith("&lt;"))
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - "&lt;".Length);
                                    _caretPos -= "&lt;".Length;
                                }
                                else if (beforeCaret.EndsWith("&amp;"))
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - "&amp;".Length);
                                    _caretPos -= "&amp;".Length;
                                }
                                else if (beforeCaret.EndsWith("&quot;"))
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - "&quot;".Length);
                                    _caretPos -= "&quot;".Length;
                                }
                                else if (beforeCaret.EndsWith("&apos;"))
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - "&apos;".Length);
                                    _caretPos -= "&apos;".Length;
                                }
                                else if (_typedText.Substring(beforeCaret.Length - 1) == "\r\n")
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - 2);
                                    _caretPos -= 2;
                                }
                                else
                                {
                                    beforeCaret = _typedText.Substring(0, beforeCaret.Length - 1);
                                    _caretPos--;
                                }
                                _typedText = beforeCaret + afterCaret;
                                UpdateDisplayedText();
                            }
                        }
                    }
                    break;
                // Enter submits the whole text; it is never inserted as a character.
                case Keys.Enter:
                    ProcessCheatCode();
                    break;
                case Keys.End:
                    {
                        _caretPos = _typedText.Length;
                        UpdateDisplayedText();
                    }
                    break;
                case Keys.Home:
                    {
                        _caretPos = 0;
                        UpdateDisplayedText();
                    }
                    break;
                case Keys.Left:
                    {
                        // Left moves back over one entity or one character. A caret already at 0
                        // would go to -1, and the clamp below brings it back to 0.
                        string beforeCaret = _typedText.Substring(0, _caretPos);

                        if (beforeCaret.EndsWith("\r\n"))
                        {
                            _caretPos -= 2;
                        }
                        else if (beforeCaret.EndsWith("&gt;"))
                        {
                            _caretPos -= "&gt;".Length;
                        }
                        else if (beforeCaret.EndsWith("&lt;"))
                        {
                            _caretPos -= "&lt;".Length;
                        }
                        else if (beforeCaret.EndsWith("&amp;"))
                        {
                            _caretPos -= "&amp;".Length;
                        }
                        else if (beforeCaret.EndsWith("&quot;"))
                        {
                            _caretPos -= "&quot;".Length;
                        }
                        else if (beforeCaret.EndsWith("&apos;"))
                        {
                            _caretPos -= "&apos;".Length;
                        }
                        else
                        {
                            _caretPos--;
                        }

                        if (_caretPos < 0)
                            _caretPos = 0;

                        UpdateDisplayedText();
                    }
                    break;
                case Keys.Right:
                    {
                        // Right moves forward over one entity or one character. The clamp below
                        // stops the caret at the end of the text.
                        string afterCaret = _typedText.Substring(_caretPos);

                        if (afterCaret.EndsWith("\r\n"))
                        {
                            _caretPos += 2;
                        }
                        else if (afterCaret.StartsWith("&gt;"))
                        {
                            _caretPos += "&gt;".Length;
                        }
                        else if (afterCaret.StartsWith("&lt;"))
                        {
                            _caretPos += "&lt;".Length;
                        }
                        else if (afterCaret.StartsWith("&amp;"))
                        {
                            _caretPos += "&amp;".Length;
                        }
                        else if (afterCaret.StartsWith("&quot;"))
                        {
                            _caretPos += "&quot;".Length;
                        }
                        else if (afterCaret.StartsWith("&apos;"))
                        {
                            _caretPos += "&apos;".Length;
                        }
                        else
                        {
                            _caretPos++;
                        }

                        if (_caretPos > _typedText.Length)
                            _caretPos = _typedText.Length;

                        UpdateDisplayedText();
                    }
                    break;
                case Keys.Delete:
                    {
                        // Delete removes the unit just after the caret, and the caret stays where
                        // it is.
                        string beforeCaret = _typedText.Substring(0, _caretPos);
                        string afterCaret = _typedText.Substring(_caretPos);

                        {
                            if (afterCaret.Length > 0)
                            {
                                if (afterCaret.StartsWith("&gt;"))
                                {
                                    afterCaret = afterCaret.Substring("&gt;".Length);
                                }
                                else if (afterCaret.StartsWith("&lt;"))
                                {
                                    afterCaret = afterCaret.Substring("&lt;".Length);
                                }
                                else if (afterCaret.StartsWith("&amp;"))
                                {
                                    afterCaret = afterCaret.Substring("&amp;".Length);
                                }
                                else if (afterCaret.StartsWith("&quot;"))
                                {
                                    afterCaret = afterCaret.Substring("&quot;".Length);
                                }
                                else if (afterCaret.StartsWith("&apos;"))
                                {
                                    afterCaret = afterCaret.Substring("&apos;".Length);
                                }
                                else if (afterCaret.Length == 1 || afterCaret.Length == 0)
                                {
                                    afterCaret = "";
                                }
                                else if (afterCaret.Substring(0, 1) == "\r\n")
                                {
                                    afterCaret = afterCaret.Substring(2);
                                }
                                else
                                {
                                    afterCaret = afterCaret.Substring(1);
                                }
                                _typedText = beforeCaret + afterCaret;
                                UpdateDisplayedText();
                            }
                        }
                    }
                    break;
                // Keys with no action here still refresh the box.
                default:
                    UpdateDisplayedText();
                    break;
            }
        }

        /// <summary>
        /// Handles the function keys while the window is open: F1 toggles debug mode, F2 calls
        /// Controller.Begin, F11 toggles full screen and F12 takes a screenshot. F3 to F10 do
        /// nothing.
        /// </summary>
        static void OnFKey(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_window == null)
                return;
            Keys key = (Keys)parameters[0].GetAsInt();

            switch (key)
            {
                case Keys.F1:
                    {
                        AppOrContainer.ToggleDebug();
                    }
                    break;
                case Keys.F2:
                    {
                        Calls.CallNow(Controller.Begin, null);
                    }
                    break;
                case Keys.F3:
                    break;
                case Keys.F4:
                    break;
                case Keys.F5:
                    break;
                case Keys.F6:
                    break;
                case Keys.F7:
                    break;
                case Keys.F8:
                    break;
                case Keys.F9:
                    break;
                case Keys.F10:
                    break;
                case Keys.F11:
                    {
                        Calls.CallNow(SOLBETIX.Game.Menu.Views.SettingsWindow.ToggleFullScreen, null);
                    }
                    break;
                case Keys.F12:
                    {
                        AppOrContainer.TakeScreenshot();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compares the whole escaped text with each command, ignoring case under the invariant
        /// culture. The first match runs and returns. If nothing matches, an error is logged and
        /// the input is cleared so the user can try again.
        /// </summary>
        static void ProcessCheatCode()
        {
            if (string.Equals(_typedText, "solve", StringComparison.InvariantCultureIgnoreCase))
            {
                Debugger.LogLine("Cheat code accepted: \"" + _typedText + "\"", EMessageType.Verbose);
                // The window is closed first, which restores the key hooks and resumes the timer,
                // and only then is the board almost solved.
                CloseCheatsWindow();
                Calls.CallNow(PuzzleBoard.Controller.AlmostSolve, null);
                return;
            }
            // "die" and "quit" leave the window open and its key hooks in place; they only switch
            // screens or call the quit-to-desktop handler.
            if (string.Equals(_typedText, "die", StringComparison.InvariantCultureIgnoreCase))
            {
                ScreensAndLayers.Set("goodbye");
                return;
            }
            if (string.Equals(_typedText, "quit", StringComparison.InvariantCultureIgnoreCase))
            {
                Calls.CallNow(Menu.Views.MainMenu.OnQuitToDesktop, null);
                return;
            }
            // "delog" clears the debugger log and empties the input, but the window stays open for
            // another code.
            if (string.Equals(_typedText, "delog", StringComparison.InvariantCultureIgnoreCase))
            {
                Debugger.ClearnLog();
                _caretPos = 0;
                _typedText = "";
                UpdateDisplayedText();
                return;
            }
            else if (string.Equals(_typedText, "letitrain", StringComparison.InvariantCultureIgnoreCase))
            {
                // "letitrain" and "letitdry" set StartCustomDifficultyGame._max to 50 or 20, then
                // close the window.
                StartCustomDifficultyGame._max = 50;
                CloseCheatsWindow();
                return;
            }
            else if (string.Equals(_typedText, "letitdry", StringComparison.InvariantCultureIgnoreCase))
            {
                StartCustomDifficultyGame._max = 20;
                CloseCheatsWindow();
                return;
            }
            else if (_typedText.StartsWith("addexp ", StringComparison.InvariantCultureIgnoreCase)
                && Int32.TryParse(_typedText.Substring("addexp ".Length), out int intVal)
                && (!string.IsNullOrEmpty(ActiveCollectionSet.GetKey()) && !string.IsNullOrEmpty(ActiveCollection.GetKey())))
            {
                Debugger.LogLine("Cheat code accepted: \"" + _typedText + "\"", EMessageType.Verbose);
                PuzzleSolved.Controller.AddExp(intVal);
                // If the home screen is showing, it is cleared and loaded again so it picks up the
                // new experience.
                if (HomeScreen.Controller.IsShown)
                {
                    Calls.CallNow(HomeScreen.Controller.Clear, null);
                    Calls.CallNow(HomeScreen.Controller.Load, null);
                }
                CloseCheatsWindow();
                return;
            }
            else
            {
                Debugger.LogLine("Invalid cheat code: \"" + _typedText + "\"", EMessageType.Error);

                _caretPos = 0;
                _typedText = "";
                UpdateDisplayedText();
            }
        }
        /// <summary>
        /// Closes the window from code by calling the same OnCloseFancyWindow chain that the OK
        /// button uses, with _window as the caller. The input is reset first, so the next open
        /// starts empty.
        /// </summary>
        static void CloseCheatsWindow()
        {
            _caretPos = 0;
            _typedText = "";
            LinkedAction onCloseFW = LinkedAction.FromList(new List<LinkedAction>());
            LinkedAction onCloseFancyWindow = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());

            onCloseFW.LinkedActionsList.Add(onCloseFancyWindow);
            onCloseFancyWindow.Caller = _window;
            Calls.CallNow(onCloseFW);
        }

        /// <summary>
        /// Resumes the puzzle timer that Load paused; it is called only from OnCloseFancyWindow.
        /// </summary>
        static void ResumeTimeIfNotDisabled()
        {
            Calls.CallNow(PuzzleBoard.Controller.ResumePuzzleTimer, null);
        }
        #endregion

        #region *** Fancy Handlers ***
        /// <summary>
        /// Inserts a typed character at the caret. The five XML-special characters are stored as
        /// entities, and the caret moves forward by the stored length. For example, typing "&lt;"
        /// into "ab" at the end gives "ab&amp;lt;" with the caret at 6.
        /// </summary>
        static void OnKeyCharPress(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_window == null)
                return;

            string beforeCaret = _typedText.Substring(0, _caretPos);
            string afterCaret = _typedText.Substring(_caretPos);

            {
                // The character comes from the fourth hook parameter.
                string character = parameters[3].GetAsString();
                if (character == ">")
                {
                    character = "&gt;";
                }
                else if (character == "<")
                {
                    character = "&lt;";
                }
                else if (character == "&")
                {
                    character = "&amp;";
                }
                else if (character == "\"")
                {
                    character = "&quot;";
                }
                else if (character == "'")
                {
                    character = "&apos;";
                }

                _caretPos += character.Length;

                _typedText = beforeCaret + character + afterCaret;
            }

            UpdateDisplayedText();
        }

        /// <summary>
        /// Final step of every close: hides and destroys the window and clears _window, so handlers
        /// ignore keys and the next Load opens a new window. It then resumes the timer and restores
        /// the four saved key hooks and the engine's key-handling flag that Load changed.
        /// </summary>
        static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            WindowDialog window = (WindowDialog)caller;
            WindowDialog.Hide(window, "dialogs");
            window.Destroy();
            _window = null;

            ResumeTimeIfNotDisabled();

            SysConfig.Scripts.OnKeyCharPressAlt = _onKeyCharPressAlt;
            SysConfig.Scripts.OnKeyNonCharSpecialPressAlt = _onKeyNonCharSpecialPressAlt;
            SysConfig.Scripts.OnFKeyPressAlt = _onFKeyPressAlt;
            SysConfig.Scripts.OnKeyPressAlt = _onKeyPressAlt;

            AppOrContainer.LetEngineHandleKeys(_engineHandlingKeys);
        }
        #endregion
        #endregion
    }
}
