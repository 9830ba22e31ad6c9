/*
 * Builds and runs the settings dialog. It lets the player toggle full screen, music, sound
 * effects, puzzle preview, puzzle highlight, a darker puzzle board, a hidden timer and custom
 * difficulty, set three percentages with sliders, and open the difficulty changer. Load reads the
 * stored values, builds the window on its own workbench, stacks rows downward with a running y
 * position, and keeps each control ID it will later repaint in static fields. Each toggle handler
 * flips a value in Settings or the sound Controller, then calls a status method that rebuilds the
 * checkbox icon and, for slider rows, the label text, tint and slider enabled state. Slider events
 * are throttled through an async wait followed by a synchronous queue. Closing through the OK
 * button saves everything, destroys the window and clears the shared state so the next Load starts
 * from scratch.
 */
#region NameSpaces

using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Configuration;
using SOLBETIX.Data;
using SOLBETIX.Game.PuzzleBoard;
using SOLBETIX.Game.SoundAndMusic;
using SOLBETIX.PlatformSpecific;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiCommons.Types.GUI;
using System.Collections.Generic;
using System.Threading;

#endregion

namespace SOLBETIX.Game.Menu.Views
{
    using Controller = SOLBETIX.Game.SoundAndMusic.Controller;

    /// <summary>
    /// All state is static, so at most one settings window exists at a time. Load and
    /// OnCloseFancyWindow mark the start and end of its lifetime. The repaint and slider-update
    /// methods check _window before touching any control, because handlers can still fire after the
    /// window is gone.
    /// </summary>
    static class SettingsWindow
    {
        /// <summary>
        /// The open dialog, or null before the first Load and after OnCloseFancyWindow. Load also
        /// treats a non-null instance whose IsDestroyed is true as closed and builds a new one.
        /// </summary>
        private static WindowDialog _window;

        /// <summary>
        /// Full-screen checkbox ID, filled only when the OS check in Load passes. An empty string
        /// here, as in the other ID fields, means the control does not exist in the current window,
        /// and the matching status method returns early.
        /// </summary>
        private static string _checkboxFullScreenID = "";

        /// <summary>
        /// Music row: checkbox, volume slider, percentage label and the icon on the slider thumb.
        /// SetMusicCheckboxStatus touches all four when music is switched on or off.
        /// </summary>
        private static string _checkboxToggleMusicID = "";
        private static string _sliderAdjustMusicVolumeID = "";
        private static string _labelMusicVolumeID = "";
        private static string _sliderAdjustMusicIconId = "";
        /// <summary>
        /// Throttle flag for music slider events. It is true from the moment one event starts the
        /// delayed update until WaitToQueueMusicVolumeChangeCommands is about to queue that update.
        /// Events arriving while it is true are ignored.
        /// </summary>
        private static bool _musicVolumeCommandIssueInProcess = false;

        /// <summary>
        /// Sound effects row, laid out like the music row and repainted together by
        /// SetSoundFXCheckboxStatus.
        /// </summary>
        private static string _checkboxToggleSoundFXID = "";
        private static string _sliderAdjustSoundFXVolumeID = "";
        private static string _labelSoundFXVolumeID = "";
        private static string _sliderAdjustSoundFXIconId = "";
        /// <summary>
        /// Throttle flag for sound effects slider events, with the same set and clear points as the
        /// music flag.
        /// </summary>
        private static bool _soundFXVolumeCommandIssueInProcess = false;

        /// <summary>
        /// Puzzle preview row. Its slider sets a transparency percentage kept in Settings rather
        /// than in the sound Controller.
        /// </summary>
        private static string _checkboxTogglePuzzlePreviewID = "";
        private static string _sliderAdjustPuzzlePreviewTransparencyID = "";
        private static string _labelPuzzlePreviewTransparencyID = "";
        private static string _sliderAdjustPuzzlePreviewIconId = "";
        /// <summary>
        /// Throttle flag for the preview transparency slider, cleared by
        /// WaitToQueuePuzzlePreviewTransparencyChangeCommands.
        /// </summary>
        private static bool _puzzlePreviewTransparencyCommandIssueInProcess = false;

        /// <summary>
        /// Button ID from either branch of Load's difficulty block. It is assigned only when
        /// CanChangeDifficulty returns true.
        /// </summary>
        private static string _buttonShowChangeDifficultyID = "";

        /// <summary>
        /// Plain checkbox rows with no dependent slider. The highlight row is created only when
        /// IsMouseOS is true, so its ID can stay empty for a whole window.
        /// </summary>
        private static string _checkboxPuzzleHighlightID = "";
        private static string _checkboxPuzzleBoardDarkerID = "";
        private static string _checkboxHideTimerID = "";

        /// <summary>
        /// Created only when Features.CustomGameIsReady is set. Otherwise it stays empty and
        /// SetAllowCustomDifficultyCheckboxStatus returns at once.
        /// </summary>
        private static string _checkboxAllowCustomDifficultyID = "";

        /// <summary>
        /// Linked-action handler that builds the whole window from top to bottom and shows it; none
        /// of its three parameters is read. If a live window already exists it returns at once, so
        /// repeated menu clicks do not stack dialogs.
        /// </summary>
        public static void Load(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Both conditions must hold to skip the build. A window that was destroyed without
            // _window being cleared is rebuilt.
            if ((_window != null) && (!_window.IsDestroyed))
            {
                return;
            }


            // Reload stored values before any control is created, so every checkbox, slider
            // position and percentage label below starts from what Settings and the sound
            // Controller hold on disk.
            Settings.Read();
            SoundAndMusic.Controller.Read();


            // Remember the caller's active workbench. All building below happens on the window's
            // own workbench, and this one is reactivated as the last step of Load.
            var workBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();


            // The OK button runs this list. Its only entry is the close handler, which persists
            // the settings and tears the window down.
            var parentLinkedAction = LinkedAction.FromList(new List<LinkedAction>());
            var linkedActionCloseWindow = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());
            parentLinkedAction.LinkedActionsList.Add(linkedActionCloseWindow);


            // Fixed 1200 by 550 window with a single OK button. The title key is resolved through
            // Accessor.GetTranslationId before translation; the button key is translated directly.
            _window = WindowDialog.CreateWindowOkOnly(
                1200, 550,
                Translator.Translate(Accessor.GetTranslationId("tkeys.by_window.windowSettings.windowTitle")),
                Translator.Translate("tkeys.by_window.windowSettings.btnOkText"),
                "",
                parentLinkedAction
            );

            // The close action was created before the window existed, so its Caller is filled in
            // now. OnCloseFancyWindow casts this Caller back to WindowDialog to hide and destroy
            // it.
            linkedActionCloseWindow.Caller = _window;


            // The Frames and Content calls that follow create their controls on the window's
            // workbench. Load switches back to workBenchName at the end.
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            // Usable row width: the content container's width minus the scrollbar width. Rows
            // reach y values well past the 550 window height. For example, a container 1150 wide
            // with a 20-wide scrollbar gives 1130. Sliders are then 1080 wide from x 25, and the
            // percentage labels end at x 1106.
            var windowContainerRealWidth = GameScriptHandler.Modules.Workbench.Frames.Helpers
                .GetWidth(_window.WindowContentContainerID) - SysConfig.Gui.Scrollbar.ScrollbarWidth;


            // Running top edge for the next row. Each block adds its own height plus gap after
            // placing its controls. Without the full-screen row: music checkbox at 25, music
            // slider 100, music label 175, sound checkbox 250, sound slider 325, sound label 400,
            // next block 475. On Windows every one of these is 100 higher.
            var yStartPosition = 25;


            // The full-screen row exists only where the OS check passes. Elsewhere
            // _checkboxFullScreenID stays empty and SetFullScreenCheckboxStatus does nothing.
            if (GuiCommons.Singleton.Instance.Game.OSHasWindows())
            {
                // This action list is given to both the checkbox and its text label, so clicking
                // either one toggles full screen.
                var linkedActionToggleFullScreen = LinkedAction.FromList(new List<LinkedAction>());
                linkedActionToggleFullScreen.LinkedActionsList.Add(
                    LinkedAction.FromAction(ToggleFullScreen, null)
                );

                
                // 50 by 50 checkbox at x 25 drawn with the fancy_checkbox skin. Its face is left
                // for SetFullScreenCheckboxStatus to fill with an icon.
                _checkboxFullScreenID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                    linkedActionToggleFullScreen,
                    true,
                    25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                    "fancy_checkbox",
                    0f,0f
                );
                // The border and tint use the same skin name and SysConfig's checkbox tint; every
                // checkbox row in Load repeats this pair.
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxFullScreenID, "fancy_checkbox", 1f);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxFullScreenID, SysConfig.Gui.Checkbox.FancyTint);


                // Attach the checkbox to the window's content container, the same container whose
                // width was measured above.
                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxFullScreenID);


                // Text label at x 100, to the right of the 50-wide checkbox and on the same row.
                var labelFullScreenId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                    100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
                );
                var textFullScreenId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                    Translator.Translate("tkeys.by_window.windowSettings.lblFullScreen"),
                    SysConfig.Gui.Label.TextColor,
                    0, 0, 0, 0,
                    EVerticalAlignment.Center, EHorizontalAlignment.Left,
                    SysConfig.Gui.Label.Font
                );
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelFullScreenId, textFullScreenId);


                // Same linked action as the checkbox, so the text is a second, larger target for
                // the toggle.
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelFullScreenId, linkedActionToggleFullScreen);


                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelFullScreenId);

                // The full-screen row takes 100 of height: 50 for the controls plus a 50 gap.
                yStartPosition += 100;

                // Paint the initial check state now that both _window and the ID are set. The
                // status method returns without effect if either is missing.
                Calls.CallNow(SetFullScreenCheckboxStatus);
            }


            // Music row. Unlike full screen it is always built, and its volume slider and
            // percentage label follow below it.
            var linkedActionToggleMusic = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionToggleMusic.LinkedActionsList.Add(
                LinkedAction.FromAction(ToggleMusic, null)
            );

            // Music checkbox, same size, skin and x position as the other checkboxes.
            _checkboxToggleMusicID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                linkedActionToggleMusic,
                true,
                25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                "fancy_checkbox",
                0f,0f
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxToggleMusicID, "fancy_checkbox", 1f);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxToggleMusicID, SysConfig.Gui.Checkbox.FancyTint);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxToggleMusicID);


            var labelMusicId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            var textMusicId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                Translator.Translate("tkeys.by_window.windowSettings.lblMusic"),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelMusicId, textMusicId);


            // Clicking the word also toggles music, through the shared action list.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelMusicId, linkedActionToggleMusic);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelMusicId);


            // The slider sits 75 below its checkbox, a smaller step than the 100 used after
            // standalone checkbox rows.
            yStartPosition += 75;

 
            // Slider events go to the throttling entry point, not directly to AdjustMusicVolume.
            // Otherwise every event would rewrite the volume and the label.
            var linkedActionAdjustMusicVolume = LinkedAction.FromAction(AdjustMusicVolumeRequested, null);
            // Starts at x 25 and is the usable width minus 50, leaving a 25 margin on each side.
            // The 3, 100, true and Yellow arguments are passed as they stand.
            _sliderAdjustMusicVolumeID = GameScriptHandler.Modules.Workbench.Frames.HScroll.CreateHScroll(
                linkedActionAdjustMusicVolume,
                3, 100, true, 
                25, yStartPosition, EAnchorType.LeftTop , windowContainerRealWidth - 50 , 50,"Yellow");


            // Z index of -1000 on the slider frame, set before it is added to the panel.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(_sliderAdjustMusicVolumeID, -1000);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _sliderAdjustMusicVolumeID);

            // A 50 by 50 thumb area is created on the slider; the icon made below becomes its
            // content.
            GameScriptHandler.Modules.Workbench.Frames.HScroll.CreateThumbArea(_sliderAdjustMusicVolumeID, 50, 50);

            // Initial thumb position from the stored music volume. The same value feeds the label
            // text below, so both agree when the window opens.
            var percent = SoundAndMusic.Controller.GetMusicVolumePercentage();
            GameScriptHandler.Modules.Workbench.Frames.HScroll.SetHscrollSlidePercentage(_sliderAdjustMusicVolumeID, percent);

            
            // Icon shown on the slider thumb, scaled by 2. Its ID is kept so
            // SetMusicCheckboxStatus can apply the disabled tint while music is off.
            _sliderAdjustMusicIconId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
               "Icon:Energy", 2f,
               0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);


            GameScriptHandler.Modules.Workbench.Frames.HScroll.SetHScrollSliderContent(_sliderAdjustMusicVolumeID, _sliderAdjustMusicIconId);

            // Constraint level HV on the thumb icon, set after the icon has been placed into the
            // slider.
            GameScriptHandler.Modules.Workbench.Content.Helpers.SetConstraint(_sliderAdjustMusicIconId, ESpriteConstraintLevel.HV);


            yStartPosition += 75;


            // Percentage label anchored by its right-top corner at realWidth − 24. The slider's
            // right edge is at realWidth − 25, so the label's right edge lines up one unit past
            // the slider's end.
            _labelMusicVolumeID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
              windowContainerRealWidth-24, yStartPosition, EAnchorType.RightTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            // The translated template receives the percentage as string.Format's first argument.
            // The label's content is later replaced with new text, not edited, whenever the value
            // or the on/off state changes.
            var textMusicVolumeId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblMusicVolume"), percent),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            // Put the text into the label, then attach the label to the content container, the
            // same two-step pattern every label in Load uses.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelMusicVolumeID, textMusicVolumeId);
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _labelMusicVolumeID);


            // After the music label, move 75 down to start the sound effects row.
            yStartPosition += 75;

        
            // Called only after the slider, label and thumb icon exist. Besides the checkbox icon,
            // the status method enables or disables the slider and rewrites the label and the
            // tints.
            Calls.CallNow(SetMusicCheckboxStatus);


            // Sound effects row, built exactly like the music row but wired to ToggleSoundFX and
            // the sound effects volume.
            var linkedActionToggleSoundFX = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionToggleSoundFX.LinkedActionsList.Add(
                LinkedAction.FromAction(ToggleSoundFX, null)
            );

            // Checkbox at the row's left edge, with the shared fancy_checkbox skin.
            _checkboxToggleSoundFXID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                linkedActionToggleSoundFX,
                true,
                25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                "fancy_checkbox",
                0f, 0f
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxToggleSoundFXID, "fancy_checkbox", 1f);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxToggleSoundFXID, SysConfig.Gui.Checkbox.FancyTint);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxToggleSoundFXID);


            var labelSoundFXId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            var textSoundFXId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                Translator.Translate("tkeys.by_window.windowSettings.lblSound"),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelSoundFXId, textSoundFXId);


            // Label and checkbox share one action list, so either toggles sound effects.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelSoundFXId, linkedActionToggleSoundFX);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelSoundFXId);


            yStartPosition += 75;


            // Slider events are throttled through AdjustSoundFXVolumeRequested rather than applied
            // directly.
            var linkedActionAdjustSoundFXVolume = LinkedAction.FromAction(AdjustSoundFXVolumeRequested, null);
            // Same geometry as the music slider: x 25, usable width minus 50, height 50.
            _sliderAdjustSoundFXVolumeID = GameScriptHandler.Modules.Workbench.Frames.HScroll.CreateHScroll(
                linkedActionAdjustSoundFXVolume,
                3, 100, true,
                25, yStartPosition, EAnchorType.LeftTop, windowContainerRealWidth - 50, 50, "Yellow");


            // Same z index as the other two sliders, set before attaching to the panel.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(_sliderAdjustSoundFXVolumeID, -1000);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _sliderAdjustSoundFXVolumeID);

            GameScriptHandler.Modules.Workbench.Frames.HScroll.CreateThumbArea(_sliderAdjustSoundFXVolumeID, 50, 50);

            // Sound effects volume from the sound Controller, read once and used for both the
            // slider position and the label text.
            var percentSoundFX = SoundAndMusic.Controller.GetSoundFXVolumePercentage();
            GameScriptHandler.Modules.Workbench.Frames.HScroll.SetHscrollSlidePercentage(_sliderAdjustSoundFXVolumeID, percentSoundFX);


            // Thumb icon kept in _sliderAdjustSoundFXIconId so the status method can tint it.
            _sliderAdjustSoundFXIconId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
               "Icon:Energy", 2f,
               0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);


            GameScriptHandler.Modules.Workbench.Frames.HScroll.SetHScrollSliderContent(_sliderAdjustSoundFXVolumeID, _sliderAdjustSoundFXIconId);

            GameScriptHandler.Modules.Workbench.Content.Helpers.SetConstraint(_sliderAdjustSoundFXIconId, ESpriteConstraintLevel.HV);


            yStartPosition += 75;


            // Right-anchored at realWidth − 24, matching the music percentage label.
            _labelSoundFXVolumeID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
              windowContainerRealWidth - 24, yStartPosition, EAnchorType.RightTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            // The template from lblSoundVolume gets percentSoundFX as its first format argument.
            var textSoundFXVolumeId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblSoundVolume"), percentSoundFX),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelSoundFXVolumeID, textSoundFXVolumeId);
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _labelSoundFXVolumeID);


            // After this step the next block starts 475 below the top, or 575 on Windows.
            yStartPosition += 75;


            // Initial paint of the sound checkbox, slider enabled state, label colour and tints,
            // done after all four controls exist.
            Calls.CallNow(SetSoundFXCheckboxStatus);


            // Difficulty block. On the home screen the button opens the difficulty dialog.
            // Elsewhere a button with no linked action shows the
            // lblImpossibleToChangeDifficultyLevel text. If CanChangeDifficulty returns false in
            // either case, nothing is added and no vertical space is used.
            if (HomeScreen.Controller.IsShown)
            {
                if (SOLBETIX.Data.Queries.DifficultyLevels.CanChangeDifficulty())
                {
                    // Extra 25 gap before the button, in this branch only.
                    yStartPosition += 25;

                    // The action list holds ShowChangeDifficulty, which opens
                    // ChangeDifficultyLevel on top of this window.
                    var linkedActionShowChangeDifficulty = LinkedAction.FromList(new List<LinkedAction>());
                    linkedActionShowChangeDifficulty.LinkedActionsList.Add(
                        LinkedAction.FromAction(ShowChangeDifficulty, null)
                    );

                    // Full-width, 100-high button using the fancy_button skin. With the leading 25
                    // and the trailing 125, this branch takes 150 of height in total.
                    _buttonShowChangeDifficultyID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                        linkedActionShowChangeDifficulty,
                        true,
                        25, yStartPosition, EAnchorType.LeftTop, windowContainerRealWidth - 50, 100,
                        "fancy_button",
                        0f, 0f
                    );
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_buttonShowChangeDifficultyID, "fancy_button", 1f);


                    // Button text colour with centred alignment, unlike the left-aligned row
                    // labels.
                    var labelLblShowChangeDifficultyId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                        Translator.Translate("tkeys.by_window.windowSettings.btnChangeDifficultyLevel"),
                        SysConfig.Gui.Button.TextColor,
                        0, 0, 0, 0,
                        EVerticalAlignment.Center, EHorizontalAlignment.Center,
                        SysConfig.Gui.Label.Font
                    );
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_buttonShowChangeDifficultyID, labelLblShowChangeDifficultyId);

                    GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _buttonShowChangeDifficultyID);

                    // 100 for the button plus a 25 gap below it.
                    yStartPosition += 125;
                }
            } else
            {
                // Off the home screen the same CanChangeDifficulty check decides whether the row
                // appears at all.
                if (SOLBETIX.Data.Queries.DifficultyLevels.CanChangeDifficulty())
                {
                    // The cast on null selects the string-typed overload of CreateButton. The
                    // button gets no linked action and false where the home-screen branch passes
                    // true.
                    _buttonShowChangeDifficultyID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                        (string)null,
                        false,
                        25, yStartPosition, EAnchorType.LeftTop, windowContainerRealWidth - 50, 100,
                        "fancy_button",
                        0f, 0f
                    );
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_buttonShowChangeDifficultyID, "fancy_button", 1f);

                    // Centred text from the lblImpossibleToChangeDifficultyLevel key, in the
                    // button text colour.
                    var labelLblShowChangeDifficultyId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                        Translator.Translate("tkeys.by_window.windowSettings.lblImpossibleToChangeDifficultyLevel"),
                        SysConfig.Gui.Button.TextColor,
                        0, 0, 0, 0,
                        EVerticalAlignment.Center, EHorizontalAlignment.Center,
                        SysConfig.Gui.Label.Font
                    );
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_buttonShowChangeDifficultyID, labelLblShowChangeDifficultyId);

                    GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _buttonShowChangeDifficultyID);

                    // This branch takes 125 in total because no leading gap was added.
                    yStartPosition += 125;
                }
            }


            // Puzzle preview row: checkbox and label, then a transparency slider and percentage
            // label, mirroring the volume rows.
            var linkedActionToggleTogglePuzzlePreview = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionToggleTogglePuzzlePreview.LinkedActionsList.Add(
                LinkedAction.FromAction(TogglePuzzlePreview, null)
            );

            // Preview checkbox at x 25 on the current row.
            _checkboxTogglePuzzlePreviewID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                linkedActionToggleTogglePuzzlePreview,
                true,
                25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                "fancy_checkbox",
                0f,0f
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxTogglePuzzlePreviewID, "fancy_checkbox", 1f);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxTogglePuzzlePreviewID, SysConfig.Gui.Checkbox.FancyTint);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxTogglePuzzlePreviewID);


            var labelPuzzlePreviewId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            var textPuzzlePreviewId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                Translator.Translate("tkeys.by_window.windowSettings.lblPuzzlePreview"),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelPuzzlePreviewId, textPuzzlePreviewId);


            // The label shares the preview toggle action with the checkbox.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelPuzzlePreviewId, linkedActionToggleTogglePuzzlePreview);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelPuzzlePreviewId);


            yStartPosition += 75;


            // Slider events go through the throttling entry point for preview transparency.
            var linkedActionAdjustPuzzlePreviewTransparency = LinkedAction.FromAction(AdjustPuzzlePreviewTransparencyRequested, null);
            // Same geometry as the volume sliders.
            _sliderAdjustPuzzlePreviewTransparencyID = GameScriptHandler.Modules.Workbench.Frames.HScroll.CreateHScroll(
                linkedActionAdjustPuzzlePreviewTransparency,
                3, 100, true, 
                25, yStartPosition, EAnchorType.LeftTop , windowContainerRealWidth - 50 , 50,"Yellow");


            // Same z index as the volume sliders, set before the frame joins the panel.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(_sliderAdjustPuzzlePreviewTransparencyID, -1000);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _sliderAdjustPuzzlePreviewTransparencyID);

            GameScriptHandler.Modules.Workbench.Frames.HScroll.CreateThumbArea(_sliderAdjustPuzzlePreviewTransparencyID, 50, 50);

            // Unlike the two volume rows, this value comes from Settings, not the sound
            // Controller.
            var percentPuzzlePreview = Settings.GetPuzzlePreviewTransparencyPercentage();
            GameScriptHandler.Modules.Workbench.Frames.HScroll.SetHscrollSlidePercentage(_sliderAdjustPuzzlePreviewTransparencyID, percentPuzzlePreview);


            // Thumb icon kept so SetPuzzlePreviewCheckboxStatus can tint it.
            _sliderAdjustPuzzlePreviewIconId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
               "Icon:Energy", 2f,
               0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);


            GameScriptHandler.Modules.Workbench.Frames.HScroll.SetHScrollSliderContent(_sliderAdjustPuzzlePreviewTransparencyID, _sliderAdjustPuzzlePreviewIconId);

            GameScriptHandler.Modules.Workbench.Content.Helpers.SetConstraint(_sliderAdjustPuzzlePreviewIconId, ESpriteConstraintLevel.HV);


            yStartPosition += 75;


            // Right-anchored like the other percentage labels.
            _labelPuzzlePreviewTransparencyID = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
              windowContainerRealWidth - 24, yStartPosition, EAnchorType.RightTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            // The lblPuzzlePreviewTransparency template receives percentPuzzlePreview as its first
            // format argument.
            var textPuzzlePreviewfTransparencyId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblPuzzlePreviewTransparency"), percentPuzzlePreview),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelPuzzlePreviewTransparencyID, textPuzzlePreviewfTransparencyId);
            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _labelPuzzlePreviewTransparencyID);


            yStartPosition += 75;

        
            // Initial paint of the preview checkbox and its dependent slider row.
            Calls.CallNow(SetPuzzlePreviewCheckboxStatus);


            // Custom difficulty row only when this feature flag is set. Otherwise its ID stays
            // empty and the row takes no space.
            if (SOLBETIX.Configuration.Features.CustomGameIsReady)
            {
                var linkedActionToggleAllowCustomDifficulty = LinkedAction.FromList(new List<LinkedAction>());
                linkedActionToggleAllowCustomDifficulty.LinkedActionsList.Add(
                    LinkedAction.FromAction(ToggleAllowCustomDifficulty, null)
                );

                // Custom difficulty checkbox at the current row.
                _checkboxAllowCustomDifficultyID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                    linkedActionToggleAllowCustomDifficulty,
                    true,
                    25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                    "fancy_checkbox",
                    0f,0f
                );
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxAllowCustomDifficultyID, "fancy_checkbox", 1f);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxAllowCustomDifficultyID, SysConfig.Gui.Checkbox.FancyTint);


                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxAllowCustomDifficultyID);


                var labelAllowCustomDifficultyId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                    100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
                );
                var textAllowCustomDifficultyId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                    Translator.Translate("tkeys.by_window.windowSettings.lblAllowCustomDifficulty"),
                    SysConfig.Gui.Label.TextColor,
                    0, 0, 0, 0,
                    EVerticalAlignment.Center, EHorizontalAlignment.Left,
                    SysConfig.Gui.Label.Font
                );
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelAllowCustomDifficultyId, textAllowCustomDifficultyId);


                // Clicking the label toggles the same setting as the checkbox.
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelAllowCustomDifficultyId, linkedActionToggleAllowCustomDifficulty);


                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelAllowCustomDifficultyId);


                // 100 of height, like the other standalone checkbox rows.
                yStartPosition += 100;


                // Paint after the checkbox exists; the status method requires a non-empty ID.
                Calls.CallNow(SetAllowCustomDifficultyCheckboxStatus);
            }
            
            // Highlight row only on OSes reported as mouse-driven. Elsewhere
            // _checkboxPuzzleHighlightID stays empty.
            if (GuiCommons.Singleton.Instance.Game.IsMouseOS())
            {
                var linkedActionTogglePuzzleHighlight = LinkedAction.FromList(new List<LinkedAction>());
                linkedActionTogglePuzzleHighlight.LinkedActionsList.Add(
                    LinkedAction.FromAction(TogglePuzzleHighlight, null)
                );

                // Highlight checkbox at x 25.
                _checkboxPuzzleHighlightID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                    linkedActionTogglePuzzleHighlight,
                    true,
                    25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                    "fancy_checkbox",
                    0f,0f
                );
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxPuzzleHighlightID, "fancy_checkbox", 1f);
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxPuzzleHighlightID, SysConfig.Gui.Checkbox.FancyTint);


                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxPuzzleHighlightID);


                var labelPuzzleHighlightId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                    100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
                );
                var textPuzzleHighlightId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                    Translator.Translate("tkeys.by_window.windowSettings.lblPuzzleHighlight"),
                    SysConfig.Gui.Label.TextColor,
                    0, 0, 0, 0,
                    EVerticalAlignment.Center, EHorizontalAlignment.Left,
                    SysConfig.Gui.Label.Font
                );
                GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelPuzzleHighlightId, textPuzzleHighlightId);


                // The label shares the highlight toggle action.
                GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelPuzzleHighlightId, linkedActionTogglePuzzleHighlight);


                GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelPuzzleHighlightId);


                // Advance only inside the condition, so the rows below move up when this row is
                // absent.
                yStartPosition += 100;


                // Paint the highlight check state now that the checkbox exists.
                Calls.CallNow(SetPuzzleHighlightCheckboxStatus);
            }


            // Darker-board row, always built and placed after whichever optional rows came before.
            var linkedActionTogglePuzzleBoardDarker = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionTogglePuzzleBoardDarker.LinkedActionsList.Add(
                LinkedAction.FromAction(TogglePuzzleBoardDarker, null)
            );

            // Darker-board checkbox at the current y.
            _checkboxPuzzleBoardDarkerID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                linkedActionTogglePuzzleBoardDarker,
                true,
                25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                "fancy_checkbox",
                0f,0f
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxPuzzleBoardDarkerID, "fancy_checkbox", 1f);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxPuzzleBoardDarkerID, SysConfig.Gui.Checkbox.FancyTint);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxPuzzleBoardDarkerID);


            var labelPuzzleBoardDarkerId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            var textPuzzleBoardDarkerId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                Translator.Translate("tkeys.by_window.windowSettings.lblPuzzleBoardDarker"),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelPuzzleBoardDarkerId, textPuzzleBoardDarkerId);


            // The label shares the darker-board toggle action.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelPuzzleBoardDarkerId, linkedActionTogglePuzzleBoardDarker);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelPuzzleBoardDarkerId);


            // 100 down for the hide-timer row.
            yStartPosition += 100;


            // Initial darker-board check state.
            Calls.CallNow(SetPuzzleBoardDarkerCheckboxStatus);


            // Hide-timer row, the last row in the window.
            var linkedActionToggleHideTimer = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionToggleHideTimer.LinkedActionsList.Add(
                LinkedAction.FromAction(ToggleHideTimer, null)
            );

            // Hide-timer checkbox.
            _checkboxHideTimerID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(
                linkedActionToggleHideTimer,
                true,
                25, yStartPosition, EAnchorType.LeftTop, 50, 50,
                "fancy_checkbox",
                0f,0f
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(_checkboxHideTimerID, "fancy_checkbox", 1f);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(_checkboxHideTimerID, SysConfig.Gui.Checkbox.FancyTint);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, _checkboxHideTimerID);


            var labelHideTimerId = GameScriptHandler.Modules.Workbench.Frames.Label.CreateLabel(
                100, yStartPosition, EAnchorType.LeftTop, -1, 50, EFaceDrawingMethod.Static, "ABSENT", 0f
            );
            var textHideTimerId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                Translator.Translate("tkeys.by_window.windowSettings.lblHideTimer"),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(labelHideTimerId, textHideTimerId);


            // The label shares the hide-timer toggle action.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetLinkedAction(labelHideTimerId, linkedActionToggleHideTimer);


            GameScriptHandler.Modules.Workbench.Frames.Panel.ToPanel(_window.WindowContentContainerID, labelHideTimerId);


            // Final advance; yStartPosition is not read after this.
            yStartPosition += 100;


            // Initial hide-timer check state.
            Calls.CallNow(SetHideTimerCheckboxStatus);


            // Shown on the dialogs layer only after every row exists and has its initial state
            // painted.
            WindowDialog.Show(_window, "dialogs");


            // Reactivate the workbench captured at the start, so the caller continues on it.
            GameScriptHandler.Modules.Workbench.Management.Activate(workBenchName);
        }

        #region FullScreen

        /// <summary>
        /// Repaints the full-screen checkbox from the live application state, not from Settings. It
        /// returns without effect if the window is closed or the row was never created on this OS.
        /// </summary>
        private static void SetFullScreenCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxFullScreenID)))
            {
                return;
            }


            // Switch to the window's workbench for the calls below and restore the caller's
            // afterwards. When Load calls this, the two names are the same and the switch back
            // changes nothing.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            // Unchecked icon by default; the check icon is used only when the application reports
            // full screen.
            var iconFullScreenSymbol = "Icon:None";
            if (GameScriptHandler.Modules.Sys.AppOrContainer.IsFullScreen())
            {
                iconFullScreenSymbol = "Icon:Check";
            }


            // A new icon content is created on each call and replaces the checkbox's content.
            var iconFullScreenId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconFullScreenSymbol,1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxFullScreenID, iconFullScreenId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip the real full-screen mode first, then repaint so the checkbox shows the resulting
        /// state.
        /// </summary>
        public static void ToggleFullScreen(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            GameScriptHandler.Modules.Sys.AppOrContainer.ToggleFullScreen();

            Calls.CallNow(SetFullScreenCheckboxStatus);
        }

        #endregion

        #region Music

        /// <summary>
        /// Besides the checkbox icon, greys out the whole volume row while music is off. It
        /// disables the slider, recreates the label text in the disabled colour, and applies the
        /// disabled face tint to both the text and the slider's thumb icon.
        /// </summary>
        private static void SetMusicCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxToggleMusicID)))
            {
                return;
            }

  
            // Save and switch workbench, since this also runs from the checkbox click handler.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            // The on/off state and the percentage are read fresh, so the label also picks up a
            // volume changed elsewhere.
            var iconMusicSymbol = "Icon:None";
            var musicPreviewIsVisible = Controller.IsMusicOn();
            var percentMusicPercentage = Controller.GetMusicVolumePercentage();
            var previewLabelText = string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblMusicVolume"), percentMusicPercentage);


            // Start from the disabled colours and switch to the normal ones only when music is on.
            var previewLabelTextColor = SysConfig.Gui.Label.TextColorDisabled;
            var previewLabelFaceColor = SysConfig.Gui.Common.FaceTintDisabled;


            if(musicPreviewIsVisible)
            {
                iconMusicSymbol = "Icon:Check";


                previewLabelTextColor = SysConfig.Gui.Label.TextColor;
                previewLabelFaceColor = SysConfig.Gui.Common.FaceTint;
            }


            // The slider's enabled state follows the music on/off value.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Enabled(_sliderAdjustMusicVolumeID, musicPreviewIsVisible);   


            // New checkbox icon at scale 1, half the scale of the thumb icons.
            var iconMusicId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconMusicSymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            // The text is rebuilt with both the current percentage and the colour chosen above.
            var textMusicVolumeId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                previewLabelText,
                previewLabelTextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );


            // Replace the label's content with the new text before tinting that text.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelMusicVolumeID, textMusicVolumeId);


            // The face tint goes on the thumb icon and the new text content. The text colour
            // itself was fixed when the text was created.
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(_sliderAdjustMusicIconId, previewLabelFaceColor);
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(textMusicVolumeId, previewLabelFaceColor);


            // Put the chosen icon into the checkbox last.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxToggleMusicID, iconMusicId);


            // Return to the workbench that was active on entry.
            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip music in the sound Controller, then repaint the checkbox and the dependent slider
        /// row.
        /// </summary>
        public static void ToggleMusic(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.ToggleMusicOnOff();

            Calls.CallNow(SetMusicCheckboxStatus);
        }


        /// <summary>
        /// Slider event handler. While one delayed update is pending, later events return at once.
        /// The pending update reads the slider when it runs, so it still applies the newest
        /// position.
        /// </summary>
        public static void AdjustMusicVolumeRequested(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if(_musicVolumeCommandIssueInProcess)
            {
                return;
            }


            // Set before starting the async wait, so events during the wait are ignored.
            _musicVolumeCommandIssueInProcess = true;


            // The wait runs off the synchronous path; the volume change itself is queued back
            // through Calls.QueueSync.
            Calls.StartAsyncOperation(WaitToQueueMusicVolumeChangeCommands);
        }


        /// <summary>
        /// Applies the slider position to the music volume and rewrites the percentage label. It
        /// runs from the queue and does nothing if the window was closed while the update was
        /// waiting.
        /// </summary>
        public static void AdjustMusicVolume(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_window == null)
            {
                return;
            }

            // Same save, activate and restore pattern as the status methods.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            // The slider's current slide value is passed straight to the Controller, then read
            // back.
            Controller.SetMusicVolumePercentage(GameScriptHandler.Modules.Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustMusicVolumeID));
            // Read back after setting, so the label shows the value the Controller holds rather
            // than the raw slide value.
            var percent = Controller.GetMusicVolumePercentage();


            // Normal text colour here: SetMusicCheckboxStatus enables the slider only while music
            // is on.
            var textMusicVolumeId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblMusicVolume"), percent),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );


            // Replace the percentage label's content with the new text.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelMusicVolumeID, textMusicVolumeId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Started by StartAsyncOperation. It sleeps 100 ms, clears the throttle flag, then queues
        /// AdjustMusicVolume through QueueSync. Example: events at 0, 30 and 60 ms collapse into
        /// one. The first starts the wait, the other two return early, and after the 100 ms sleep a
        /// single update applies the thumb's position at that time.
        /// </summary>
        private static void WaitToQueueMusicVolumeChangeCommands(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Thread.Sleep(100);


            // Cleared before queuing, so an event arriving between here and the queued update
            // starts a new cycle.
            _musicVolumeCommandIssueInProcess = false;


            // QueueSync hands the GUI-touching update back to the synchronous path instead of
            // running it on this async operation.
            Calls.QueueSync(AdjustMusicVolume);
        }

        #endregion

        #region SoundFX

        /// <summary>
        /// Sound effects counterpart of SetMusicCheckboxStatus: it sets the checkbox icon and greys
        /// out or restores the slider, percentage label and thumb icon.
        /// </summary>
        private static void SetSoundFXCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxToggleSoundFXID)))
            {
                return;
            }

  
            // Save and switch workbench; restored at the end of the method.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            var iconSoundFXSymbol = "Icon:None";
            // Fresh on/off state and percentage from the sound Controller.
            var soundFXPreviewIsVisible = Controller.IsSoundFXOn();
            var percentSoundFXPercentage = Controller.GetSoundFXVolumePercentage();
            var previewLabelText = string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblSoundVolume"), percentSoundFXPercentage);


            // Disabled colours by default, replaced when sound effects are on.
            var previewLabelTextColor = SysConfig.Gui.Label.TextColorDisabled;
            var previewLabelFaceColor = SysConfig.Gui.Common.FaceTintDisabled;


            if (soundFXPreviewIsVisible)
            {
                iconSoundFXSymbol = "Icon:Check";


                previewLabelTextColor = SysConfig.Gui.Label.TextColor;
                previewLabelFaceColor = SysConfig.Gui.Common.FaceTint;
            }


            // The slider's enabled state follows the sound effects on/off value.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Enabled(_sliderAdjustSoundFXVolumeID, soundFXPreviewIsVisible);  


            var iconSoundFXId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconSoundFXSymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            // New label text combining the current percentage with the chosen colour.
            var textSoundFXVolumeId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                previewLabelText,
                previewLabelTextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );


            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelSoundFXVolumeID, textSoundFXVolumeId);


            // Face tint on the thumb icon and on the new label text.
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(_sliderAdjustSoundFXIconId, previewLabelFaceColor);
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(textSoundFXVolumeId, previewLabelFaceColor);


            // Set the checkbox icon after the dependent row has been updated.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxToggleSoundFXID, iconSoundFXId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip sound effects in the sound Controller, then repaint the row.
        /// </summary>
        public static void ToggleSoundFX(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Controller.ToggleSoundFXOnOff();

            Calls.CallNow(SetSoundFXCheckboxStatus);
        }


        /// <summary>
        /// Throttled entry point for sound effects slider events, same scheme as the music slider.
        /// </summary>
        public static void AdjustSoundFXVolumeRequested(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_soundFXVolumeCommandIssueInProcess)
            {
                return;
            }


            // Set before the async wait starts, so further events during it return early.
            _soundFXVolumeCommandIssueInProcess = true;


            Calls.StartAsyncOperation(WaitToQueueSoundFXVolumeChangeCommands);
        }


        /// <summary>
        /// Applies the sound effects slider position, plays a sample and rewrites the label. Does
        /// nothing once the window is closed.
        /// </summary>
        public static void AdjustSoundFXVolume(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_window == null)
            {
                return;
            }

            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            // The current slide value becomes the new sound effects volume.
            Controller.SetSoundFXVolumePercentage(GameScriptHandler.Modules.Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustSoundFXVolumeID));


            // Play a sample at the new level so the player hears the change. The 100 ms throttle
            // limits how often this plays while dragging.
            Controller.PlaySoundFX(Configuration.Sounds.SOUNT_GOOD_NEWS_FLYER, 1f);


            // Read back after setting, for the label.
            var percentSoundFX = Controller.GetSoundFXVolumePercentage();


            // Normal colour, as the slider is enabled only while sound effects are on.
            var textSoundFXVolumeId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblSoundVolume"), percentSoundFX),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );


            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelSoundFXVolumeID, textSoundFXVolumeId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Started by StartAsyncOperation. It waits 100 ms, clears the sound effects flag and
        /// queues AdjustSoundFXVolume synchronously.
        /// </summary>
        private static void WaitToQueueSoundFXVolumeChangeCommands(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Thread.Sleep(100);


            // Cleared before queuing, so an event arriving now starts a new cycle.
            _soundFXVolumeCommandIssueInProcess = false;


            Calls.QueueSync(AdjustSoundFXVolume);
        }

        #endregion

        #region Difficulty level

        /// <summary>
        /// Opens the difficulty dialog. The only action that calls it is created in the home-screen
        /// branch of Load.
        /// </summary>
        private static void ShowChangeDifficulty(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            ChangeDifficultyLevel.Load();
        }


        #endregion
        
        #region PuzzlePreview

        /// <summary>
        /// Repaints the preview checkbox. It enables the transparency slider only while preview is
        /// on, and applies the normal or disabled colour and tint to the percentage label and thumb
        /// icon.
        /// </summary>
        private static void SetPuzzlePreviewCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxTogglePuzzlePreviewID)))
            {
                return;
            }

    
            // Save and switch workbench, restored at the end.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            var iconPuzzlePreviewSymbol = "Icon:None";
            // The preview state and transparency come from Settings.
            var puzzlePreviewPreviewIsVisible = Settings.IsPuzzlePreviewOn();
            var percentPuzzlePreview = Settings.GetPuzzlePreviewTransparencyPercentage();
            var previewLabelText = string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblPuzzlePreviewTransparency"), percentPuzzlePreview);


            // Disabled colours by default.
            var previewLabelTextColor = SysConfig.Gui.Label.TextColorDisabled;
            var previewLabelFaceColor = SysConfig.Gui.Common.FaceTintDisabled;


            if (puzzlePreviewPreviewIsVisible)
            {
                iconPuzzlePreviewSymbol = "Icon:Check";


                previewLabelTextColor = SysConfig.Gui.Label.TextColor;
                previewLabelFaceColor = SysConfig.Gui.Common.FaceTint;
            }


            // The slider's enabled state follows the preview on/off value.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Enabled(_sliderAdjustPuzzlePreviewTransparencyID, puzzlePreviewPreviewIsVisible);  


            var iconPuzzlePreviewId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconPuzzlePreviewSymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            // New label text with the current transparency and the chosen colour.
            var textPuzzlePreviewPercentageId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                previewLabelText,
                previewLabelTextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );


            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelPuzzlePreviewTransparencyID, textPuzzlePreviewPercentageId);


            // Face tint on the thumb icon and the new text.
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(_sliderAdjustPuzzlePreviewIconId, previewLabelFaceColor);
            GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(textPuzzlePreviewPercentageId, previewLabelFaceColor);


            // Checkbox icon is set last.
            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxTogglePuzzlePreviewID, iconPuzzlePreviewId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip the preview setting, then repaint the checkbox and transparency row.
        /// </summary>
        public static void TogglePuzzlePreview(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Settings.TogglePuzzlePreviewOnOff();

            Calls.CallNow(SetPuzzlePreviewCheckboxStatus);
        }


        /// <summary>
        /// Throttled entry point for transparency slider events.
        /// </summary>
        public static void AdjustPuzzlePreviewTransparencyRequested(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if(_puzzlePreviewTransparencyCommandIssueInProcess)
            {
                return;
            }


            // Set before starting the wait so events during it are ignored.
            _puzzlePreviewTransparencyCommandIssueInProcess = true;


            Calls.StartAsyncOperation(WaitToQueuePuzzlePreviewTransparencyChangeCommands);
        }

        /// <summary>
        /// Writes the slider position into Settings as the preview transparency and rewrites the
        /// label. It runs from the queue and returns early if the window is gone.
        /// </summary>
        public static void AdjustPuzzlePreviewTransparency(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if (_window == null)
            {
                return;
            }

            // Save and switch workbench for the duration of the update.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            // The value is stored in Settings; it is written to disk only when the window closes.
            Settings.SetPuzzlePreviewTransparencyPercentage(GameScriptHandler.Modules.Workbench.Frames.HScroll.GetHscrollSlide(_sliderAdjustPuzzlePreviewTransparencyID));


            // Read back from Settings for the label.
            var percentPuzzlePreview = Settings.GetPuzzlePreviewTransparencyPercentage();


            // Normal colour, since the slider is enabled only while preview is on.
            var textPuzzlePreviewTransparencyId = GameScriptHandler.Modules.Workbench.Content.Text.CreateText(
                string.Format(Translator.Translate("tkeys.by_window.windowSettings.lblPuzzlePreviewTransparency"), percentPuzzlePreview),
                SysConfig.Gui.Label.TextColor,
                0, 0, 0, 0,
                EVerticalAlignment.Center, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font
            );


            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_labelPuzzlePreviewTransparencyID, textPuzzlePreviewTransparencyId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Started by StartAsyncOperation. It waits 100 ms, clears the transparency flag and queues
        /// AdjustPuzzlePreviewTransparency.
        /// </summary>
        private static void WaitToQueuePuzzlePreviewTransparencyChangeCommands(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Thread.Sleep(100);

            
            // Cleared before queuing, matching the other two sliders.
            _puzzlePreviewTransparencyCommandIssueInProcess = false;

            
            Calls.QueueSync(AdjustPuzzlePreviewTransparency);
        }

        #endregion

        #region PuzzleHighlight

        /// <summary>
        /// Repaints only the highlight checkbox icon; this row has no dependent controls. It
        /// returns early where the row was not built.
        /// </summary>
        private static void SetPuzzleHighlightCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxPuzzleHighlightID)))
            {
                return;
            }

   
            // Save and switch workbench, restored at the end.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);

            var iconPuzzleHighlightSymbol = "Icon:None";
            // Check icon only when the highlight setting is on.
            if (Settings.IsPuzzleHighlightOn())
            {
                iconPuzzleHighlightSymbol = "Icon:Check";
            }


            // Replaces the checkbox content with a fresh icon.
            var iconPuzzleHighlightId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconPuzzleHighlightSymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxPuzzleHighlightID, iconPuzzleHighlightId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip the highlight setting, then repaint its checkbox.
        /// </summary>
        public static void TogglePuzzleHighlight(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Settings.TogglePuzzleHighlightOnOff();

            Calls.CallNow(SetPuzzleHighlightCheckboxStatus);
        }
        #endregion

        #region PuzzleBoardDarker

        /// <summary>
        /// Repaints the darker-board checkbox icon from Settings.
        /// </summary>
        private static void SetPuzzleBoardDarkerCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxPuzzleBoardDarkerID)))
            {
                return;
            }

  
            // Save and switch workbench.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            var iconPuzzleBoardDarkerSymbol = "Icon:None";
            // Check icon only when the darker-board setting is on.
            if (Settings.IsPuzzleBoardDarkerOn())
            {
                iconPuzzleBoardDarkerSymbol = "Icon:Check";
            }


            // A fresh icon replaces the checkbox content.
            var iconPuzzleBoardDarkerId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconPuzzleBoardDarkerSymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxPuzzleBoardDarkerID, iconPuzzleBoardDarkerId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip the darker-board setting, then repaint.
        /// </summary>
        public static void TogglePuzzleBoardDarker(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Settings.TogglePuzzleBoardDarkerOnOff();

            Calls.CallNow(SetPuzzleBoardDarkerCheckboxStatus);
        }
        #endregion

        #region HideTimer

        /// <summary>
        /// Repaints the hide-timer checkbox icon from Settings.
        /// </summary>
        private static void SetHideTimerCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxHideTimerID)))
            {
                return;
            }

    
            // Save and switch workbench.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            var iconHideTimerSymbol = "Icon:None";
            // Check icon only when the hide-timer setting is on.
            if (Settings.IsHideTimerOn())
            {
                iconHideTimerSymbol = "Icon:Check";
            }


            // A fresh icon replaces the checkbox content.
            var iconHideTimerId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconHideTimerSymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxHideTimerID, iconHideTimerId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip the hide-timer setting, then repaint.
        /// </summary>
        public static void ToggleHideTimer(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Settings.ToggleHideTimerOnOff();

            Calls.CallNow(SetHideTimerCheckboxStatus);
        }
        #endregion

        #region AllowCustomDifficulty
        /// <summary>
        /// Repaints the custom difficulty checkbox. It returns early when the feature flag kept the
        /// row from being built.
        /// </summary>
        private static void SetAllowCustomDifficultyCheckboxStatus(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            if ((_window == null) || (string.IsNullOrEmpty(_checkboxAllowCustomDifficultyID)))
            {
                return;
            }


            // Save and switch workbench.
            var currentWorkBenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            GameScriptHandler.Modules.Workbench.Management.Activate(_window.WorkbenchName);


            var iconAllowCustomDifficultySymbol = "Icon:None";
            // Check icon only when custom difficulty is allowed in Settings.
            if (Settings.IsAllowCustomDifficultyOn())
            {
                iconAllowCustomDifficultySymbol = "Icon:Check";
            }


            // A fresh icon replaces the checkbox content.
            var iconAllowCustomDifficultyId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled(
                iconAllowCustomDifficultySymbol, 1f,
                0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center);

            GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(_checkboxAllowCustomDifficultyID, iconAllowCustomDifficultyId);


            GameScriptHandler.Modules.Workbench.Management.Activate(currentWorkBenchName);
        }


        /// <summary>
        /// Flip the custom difficulty setting, then repaint.
        /// </summary>
        public static void ToggleAllowCustomDifficulty(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            Settings.ToggleAllowCustomDifficultyOnOff();

            Calls.CallNow(SetAllowCustomDifficultyCheckboxStatus);
        }
        #endregion

        /// <summary>
        /// OK button handler. It persists every setting, hides and destroys the window, then resets
        /// the static state for the next Load.
        /// </summary>
        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            // Persist Settings, the sound Controller values and the profile before the window
            // goes, matching the two Read calls at the start of Load.
            Settings.Write();
            SoundAndMusic.Controller.Write();
            DataManager.Instance.SaveProfile();


            // caller is the window that Load assigned to the close action's Caller.
            var currentWindow = (WindowDialog)caller;
            WindowDialog.Hide(currentWindow, "dialogs");
            // Hide first, then destroy.
            currentWindow.Destroy();

            
            // With _window null, Load builds a new window, and the repaint and adjust methods
            // return early. This includes a slider update still sitting in its async wait.
            _window = null;


            // Empty IDs mark the rows as absent for the next window.
            _checkboxFullScreenID = "";

            _checkboxAllowCustomDifficultyID = "";

            _checkboxToggleMusicID = "";
            _sliderAdjustMusicVolumeID = "";
            _labelMusicVolumeID = "";
            // The throttle flags are cleared so the first slider move in the next window is not
            // ignored.
            _musicVolumeCommandIssueInProcess = false;

            _checkboxToggleSoundFXID = "";
            _sliderAdjustSoundFXVolumeID = "";
            _labelSoundFXVolumeID = "";
            _soundFXVolumeCommandIssueInProcess = false;

            _checkboxTogglePuzzlePreviewID = "";
            _sliderAdjustPuzzlePreviewTransparencyID = "";
            _labelPuzzlePreviewTransparencyID = "";
            _puzzlePreviewTransparencyCommandIssueInProcess = false;

            _checkboxPuzzleHighlightID = "";
            _checkboxPuzzleBoardDarkerID = "";
            _checkboxHideTimerID = "";
        }

    }
}
