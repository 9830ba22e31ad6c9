/*
 * Holds the puzzle board's display options in static fields, filled once from
 * DataManager.Instance.ProfileSettingsData by Read and copied back by Write. Every getter, setter
 * and toggle calls Read first, so the field initialisers are replaced by profile values before any
 * of them can be observed. Toggles change only the in-memory copy and then push the change to the
 * board through Controller. Nothing reaches the profile data until Write is called.
 */
using GuiCommons.LinkableAction;
using SOLBETIX.Data;
using System.Collections.Generic;

namespace SOLBETIX.Game.PuzzleBoard
{
    public static class Settings
    {
        private static bool _isPuzzlePreviewOn = true;
        private static int _puzzlePreviewTransparency = 40;
        private static bool _isPuzzleHighlightOn = true;
        private static bool _isPuzzleBoardDarkerOn = false;
        private static bool _isHideTimerOn = false;
        private static bool _isAllowCustomDifficultyOn = false;

        /// <summary>
        /// Makes Read run once; later changes to the profile data are not reread, and Write does
        /// not reset this flag.
        /// </summary>
        private static bool _read = false;

        public static void Read()
        {
            if (_read) return;

            _isPuzzlePreviewOn = DataManager.Instance.ProfileSettingsData.PuzzlePreviewOn;
            _puzzlePreviewTransparency = DataManager.Instance.ProfileSettingsData.PuzzlePreviewTransparency;
            _isPuzzleHighlightOn = DataManager.Instance.ProfileSettingsData.PuzzleHighlightOn;
            _isPuzzleBoardDarkerOn = DataManager.Instance.ProfileSettingsData.DarkBackground;
            _isHideTimerOn = DataManager.Instance.ProfileSettingsData.HideTimer;
            _isAllowCustomDifficultyOn = DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty;

            _read = true;
        }

        /// <summary>
        /// Copies all six fields back, including values never toggled, so the profile matches this
        /// class's current state entirely.
        /// </summary>
        public static void Write()
        {
            DataManager.Instance.ProfileSettingsData.PuzzlePreviewOn = _isPuzzlePreviewOn;
            DataManager.Instance.ProfileSettingsData.PuzzlePreviewTransparency = _puzzlePreviewTransparency;
            DataManager.Instance.ProfileSettingsData.PuzzleHighlightOn = _isPuzzleHighlightOn;
            DataManager.Instance.ProfileSettingsData.DarkBackground = _isPuzzleBoardDarkerOn;
            DataManager.Instance.ProfileSettingsData.HideTimer = _isHideTimerOn;
            DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty = _isAllowCustomDifficultyOn;
        }

        public static void TogglePuzzlePreviewOnOff()
        {
            // Example: the profile has the preview on, the toggle sets it false, and
            // HidePuzzlePreview runs through CallNow into Controller.HidePuzzlePreview. That call
            // does nothing if the board is not loaded, but the false value is kept here.
            Read();
            _isPuzzlePreviewOn = !_isPuzzlePreviewOn;
            if (_isPuzzlePreviewOn) Calls.CallNow(ShowPuzzlePreview);
            else Calls.CallNow(HidePuzzlePreview);
        }

        public static bool IsPuzzlePreviewOn()
        {
            Read();
            return _isPuzzlePreviewOn;
        }

        /// <summary>
        /// These wrappers give the parameterless Controller methods the linked-action signature
        /// that Calls.CallNow takes; caller, identifier and parameters are ignored.
        /// </summary>
        private static void ShowPuzzlePreview(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.ShowPuzzlePreview();
        }

        private static void HidePuzzlePreview(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.HidePuzzlePreview();
        }

        public static int GetPuzzlePreviewTransparencyPercentage()
        {
            Read();
            return _puzzlePreviewTransparency;
        }

        public static void SetPuzzlePreviewTransparencyPercentage(int transparency)
        {
            // The value is stored as given, with no check against a percentage range, and then the
            // preview is asked to update.
            Read();
            _puzzlePreviewTransparency = transparency;
            Controller.UpdatePuzzlePreviewTransparency();
        }

        public static void TogglePuzzleHighlightOnOff()
        {
            Read();
            _isPuzzleHighlightOn = !_isPuzzleHighlightOn;
            // The highlight toggle calls the Controller directly, without a CallNow wrapper as
            // used for the preview, darker and timer toggles.
            Controller.UpdatePuzzleHighlight();
        }

        public static bool IsPuzzleHighlightOn()
        {
            Read();
            return _isPuzzleHighlightOn;
        }

        public static void TogglePuzzleBoardDarkerOnOff()
        {
            Read();
            _isPuzzleBoardDarkerOn = !_isPuzzleBoardDarkerOn;
            if (_isPuzzleBoardDarkerOn) Calls.CallNow(ShowPuzzleBoardDarker);
            else Calls.CallNow(HidePuzzleBoardDarker);
        }

        public static bool IsPuzzleBoardDarkerOn()
        {
            Read();
            return _isPuzzleBoardDarkerOn;
        }

        private static void ShowPuzzleBoardDarker(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.ShowPuzzleBoardDarker();
        }

        private static void HidePuzzleBoardDarker(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.HidePuzzleBoardDarker();
        }

        public static void ToggleHideTimerOnOff()
        {
            Read();
            // The sense is inverted: turning this option on hides the timer, and turning it off
            // shows it.
            _isHideTimerOn = !_isHideTimerOn;
            if (_isHideTimerOn) Calls.CallNow(HideTimer);
            else Calls.CallNow(ShowTimer);
        }

        public static bool IsHideTimerOn()
        {
            Read();
            return _isHideTimerOn;
        }

        private static void ShowTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.ShowTimer();
        }

        private static void HideTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.HideTimer();
        }

        public static void ToggleAllowCustomDifficultyOnOff()
        {
            Read();
            // Only the flag changes; no view is notified, so the new value is seen on the next
            // call to IsAllowCustomDifficultyOn.
            _isAllowCustomDifficultyOn = !_isAllowCustomDifficultyOn;
        }

        public static bool IsAllowCustomDifficultyOn()
        {
            Read();
            return _isAllowCustomDifficultyOn;
        }
    }
}
