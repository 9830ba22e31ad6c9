/*
 * Plays the settings window, difficulty levels, custom games, sound and music and the function
 * keys through the input GameHarness simulates (Key, Click, Mouse, Frames). Controls are found by
 * the method their linked action calls, not by id. Control searches a layer's components, Slide
 * turns a fraction into a knob drag, and Sounds and Sound read the engine's private sound
 * instances and master volume. Effects compares the effects bench's sound pool before and after an
 * action. Because the game applies some changes a moment later, tests wait with FramesUntil, and
 * finally blocks put the settings back for later tests in the shared "Engine" collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GuiCommons.LinkableAction;
using GuiControls.Controls;
using SOLBETIX.Data;
using Xunit;
using static SOLBETIX.Tests.GameHarness;
using SoundAndMusic = SOLBETIX.Game.SoundAndMusic.Controller;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The settings, the difficulty levels, custom games, sound and music and the keys, played as a player plays them.
    /// </summary>
    [Collection("Engine")]
    public class SettingsTests
    {
        private const int F1 = 0x4000003A, F9 = 0x40000042, F11 = 0x40000044, F12 = 0x40000045, ESC = 27;

        private static bool Calls(LinkedAction action, string method, string parameter)
        {
            // True if the action itself calls the method, with no parameter filter or with a first
            // parameter whose text equals the given one. Otherwise it searches LinkedActionsList
            // recursively, so a control whose action chains into the wanted call also matches. A
            // null action or null lists give false.
            return action != null && ((action.ActionCall?.Method.Name == method
                    && (parameter == null || action.ActionParameters?.FirstOrDefault()?.GetAsString() == parameter))
                || (action.LinkedActionsList?.Any(a => Calls(a, method, parameter)) ?? false));
        }

        /// <summary>
        /// The control that calls the method (with the parameter) when clicked: in the topmost window when on the
        /// dialogs layer.
        /// </summary>
        internal static SimpleControl Control(string layerName, string method, string parameter = null)
        {
            SimpleControl found = null;
            GameHarness.Run(game =>
            {
                var controls = Components(layerName);
                // On the dialogs layer only the first component, the topmost window, is searched.
                // Walk flattens each component's children, and the first matching control wins.
                found = (layerName == "dialogs" ? controls.Take(1) : controls).SelectMany(Walk).OfType<SimpleControl>()
                    .FirstOrDefault(c => Calls(c.LinkedActionAlt, method, parameter));
            });
            // Fails with the method name, so a missing control is easy to identify.
            Assert.True(found != null, "no control calls " + method);
            return found;
        }

        /// <summary>
        /// Drags a slider's knob to a fraction of its way, as a player does; the game hears of it a moment later.
        /// </summary>
        internal static void Slide(HScrollBar slider, double fraction)
        {
            var track = InSight(slider);
            var knob = slider.Slider.Rectangle;
            // The knob's offset inside the slider is added to the on-screen track's left edge to
            // find the knob's centre. The drag runs along the track's middle row.
            int y = track.Y + track.Height / 2, from = track.X + (knob.X - slider.Rectangle.X) + knob.Width / 2;
            // The knob centre can travel track.Width - knob.Width. For example, track.X 100, width
            // 300, knob width 20 and fraction 0.5 give 100 + 10 + 140 = 250.
            int to = track.X + knob.Width / 2 + (int)Math.Round(fraction * (track.Width - knob.Width));
            GameHarness.Run(game =>
            {
                // Hover, press, drag with the button held, release: the same sequence a player's
                // mouse produces.
                GameHarness.Mouse(from, y, false, 0);
                GameHarness.Mouse(from, y, true, 0);
                GameHarness.Mouse(to, y, true, 0);
                GameHarness.Mouse(to, y, false, 0);
            });
            // Two frames let the game pick up the new slider value.
            GameHarness.Frames(2);
        }

        /// <summary>
        /// The sounds the engine plays (or played and has not let go yet) by channel, and its master volume.
        /// </summary>
        private static ConcurrentDictionary<string, Engine3DMono.Types.CgSoundEffectInstance> Sounds(out float master)
        {
            var contentManager = Engine3DMono.Singleton.Instance.ContentManager;
            var fields = typeof(Engine3DMono.Content.MyContentManager);
            // The master volume is private, so reflection reads it. Sound divides by it to get a
            // sound's own volume.
            master = (float)fields.GetField("_masterSoundVolume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(contentManager);
            return (ConcurrentDictionary<string, Engine3DMono.Types.CgSoundEffectInstance>)fields
                .GetField("_soundInstances", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(contentManager);
        }

        /// <summary>
        /// The sound on a channel, if any, and its volume before the engine's master volume.
        /// </summary>
        private static Engine3DMono.Types.CgSoundEffectInstance Sound(string channel, out float volume)
        {
            Sounds(out float master).TryGetValue(channel, out var sound);
            // A missing channel gives null and volume 0. Otherwise the master is divided out, e.g.
            // an instance at 0.4 under master 0.5 gives 0.8.
            volume = sound == null ? 0 : sound.Volume / master;
            return sound;
        }

        /// <summary>
        /// The sound effects the game queued on its effects bench from the action on until the condition holds (frames
        /// running), with the volume the bench then plays them at; a frame has run since the last was queued.
        /// </summary>
        private static List<(GameData.SoundsBench.SoundData Effect, float Volume)> Effects(Action action, Func<bool> until)
        {
            List<string> before = null;
            var queued = new Dictionary<string, GameData.SoundsBench.SoundData>();
            // A snapshot of the channels already queued, so only effects started by the action are
            // counted.
            GameHarness.Run(game => before = PuzzleGameTests.SoundsPool().Keys.ToList());
            action();
            GameHarness.FramesUntil(() =>
            {
                // Checked on every frame, since an effect may show up and leave the pool between
                // checks. A channel seen again keeps its latest data.
                foreach (var effect in PuzzleGameTests.SoundsPool().Values.Where(effect => !before.Contains(effect.Channel)))
                {
                    queued[effect.Channel] = effect;
                }
                // Stops only once at least one new effect was seen and the caller's condition
                // holds.
                return queued.Count > 0 && until();
            });
            // One more frame lets the bench apply its volume before that volume is read.
            GameHarness.Frames(1);
            float bench = 0;
            // The effects bench's private volume is read by reflection.
            GameHarness.Run(game => bench = (float)typeof(GameData.SoundsBench.Bench).GetField("_benchVolume", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(PuzzleGameTests.EffectsBench()));
            // The volume played is the bench volume times the effect's own, e.g. 0.5 × 1 = 0.5.
            return queued.Values.Select(effect => (effect, bench * effect.VolumeSetDirectly)).ToList();
        }

        [Fact]
        public void EverySettingTakesEffectIsSavedWithOkAndIsReadAgainAtTheNextStart()
        {
            Home();
            bool fullScreen = false;
            // Kept so the end of the test can prove the full-screen state was put back.
            GameHarness.Run(game => fullScreen = game.IsFullScreen);
            // Each toggle is clicked once to change its setting and once more in finally to undo
            // the change.
            string[] toggles = { "ToggleFullScreen", "ToggleMusic", "ToggleSoundFX", "TogglePuzzlePreview", "ToggleAllowCustomDifficulty",
                "TogglePuzzleHighlight", "TogglePuzzleBoardDarker", "ToggleHideTimer" };
            try
            {
                // F9 brings up the window whose controls are then searched on the dialogs layer.
                Key(F9);
                // Each slide is followed by a wait until the game reports the new percentage,
                // because the value is applied a moment after the drag.
                Slide((HScrollBar)Control("dialogs", "AdjustMusicVolumeRequested"), 0.8);
                GameHarness.FramesUntil(() => SoundAndMusic.GetMusicVolumePercentage() == 80);
                Slide((HScrollBar)Control("dialogs", "AdjustSoundFXVolumeRequested"), 0.5);
                GameHarness.FramesUntil(() => SoundAndMusic.GetSoundFXVolumePercentage() == 50);
                Slide((HScrollBar)Control("dialogs", "AdjustPuzzlePreviewTransparencyRequested"), 0.25);
                GameHarness.FramesUntil(() => Game.PuzzleBoard.Settings.GetPuzzlePreviewTransparencyPercentage() == 25);
                GameHarness.Run(game =>
                {
                    // 80% read before the master volume, so the check does not depend on the
                    // engine's master setting.
                    Sound("BackgroundMusicChannel", out float volume);
                    Assert.Equal(0.8f, volume, 2);
                });
                foreach (string toggle in toggles)
                {
                    Click(Control("dialogs", toggle));
                }
                GameHarness.Frames(2);
                GameHarness.Run(game =>
                {
                    Assert.Equal(!fullScreen, game.IsFullScreen);
                    // After ToggleMusic the music channel is gone from the engine's instances.
                    Assert.Null(Sound("BackgroundMusicChannel", out _));
                });
                Click(Control("dialogs", "OnCloseFancyWindow"));

                GameHarness.Run(game =>
                {
                    // Reading the data again as at startup proves the settings were written when
                    // the window closed, not just held in memory.
                    DataManager.Instance.LoadAtStartup();
                    var settings = DataManager.Instance.ProfileSettingsData;
                    // The expected values assume each toggle started at the opposite value, e.g.
                    // music and effects unmuted.
                    Assert.Equal((true, 80, true, 50), (settings.MusicMuted, settings.MusicVolume, settings.SoundEffectsMuted, settings.SoundEffectsVolume));
                    Assert.Equal((false, 25, true, false, true, true), (settings.PuzzlePreviewOn, settings.PuzzlePreviewTransparency,
                        settings.AllowCustomDifficulty, settings.PuzzleHighlightOn, settings.DarkBackground, settings.HideTimer));
                });
            }
            finally
            {
                // The window is reopened and every toggle clicked again to flip it back, then
                // closed so the restored values are saved too.
                Key(F9);
                foreach (string toggle in toggles)
                {
                    Click(Control("dialogs", toggle));
                }
                Click(Control("dialogs", "OnCloseFancyWindow"));
            }
            GameHarness.Run(game => Assert.Equal(fullScreen, game.IsFullScreen));
        }

        [Fact]
        public void ASliderKnobIsDrawnOnItsScrolledTrackAndLetGoOffItStopsFollowingTheMouse()
        {
            Home();
            // The music volume is kept so finally can set it back.
            int volume = SoundAndMusic.GetMusicVolumePercentage();
            Key(F9);
            try
            {
                var slider = (HScrollBar)Control("dialogs", "AdjustMusicVolumeRequested");
                var top = InSight(slider);
                // A wheel step of -120 at the slider's bottom edge scrolls the settings list, so
                // the knob is checked while the list is scrolled.
                GameHarness.Run(game => GameHarness.Mouse(top.X + top.Width / 2, top.Y + top.Height, false, -120));
                GameHarness.Frames(1);
                var track = InSight(slider);
                Assert.True(track.Y < top.Y, "the list did not scroll " + top + track);
                var knob = slider.Slider.Rectangle;
                GameHarness.Run(game =>
                {
                    // The knob is drawn at its rectangle moved by the viewport's slide. It must
                    // line up with the scrolled track, and its bottom row must lie inside the
                    // viewport instead of being clipped.
                    var view = slider.Slider.ParentViewport;
                    var drawn = new GuiCommons.Types.Rectangle(knob.X + view.XSlide, knob.Y + view.YSlide, knob.Width, knob.Height);
                    Assert.Equal(track.Y + knob.Y - slider.Rectangle.Y, drawn.Y);
                    Assert.True(view.Viewport.Contains(drawn.X, drawn.Y + drawn.Height - 1), "knob clipped away: " + drawn + " in " + view.Viewport);
                });
                int y = track.Y + track.Height / 2, from = track.X + (knob.X - slider.Rectangle.X) + knob.Width / 2;
                GameHarness.Run(game =>
                {
                    GameHarness.Mouse(from, y, false, 0);
                    GameHarness.Mouse(from, y, true, 0);
                    // Drags to x 10, far left and off the track, then releases there. The knob
                    // must end at 0%.
                    GameHarness.Mouse(10, y, true, 0);
                    GameHarness.Mouse(10, y, false, 0);
                    Assert.Equal(0, slider.GetSliderPercentage());
                    // Moving with the button up after the release must leave the knob at 0.
                    GameHarness.Mouse(track.X + track.Width / 2, y, false, 0);
                    Assert.Equal(0, slider.GetSliderPercentage());
                });
                GameHarness.FramesUntil(() => SoundAndMusic.GetMusicVolumePercentage() == 0);
                // closed right after a move: the volume the game takes a moment later finds no window
                Slide(slider, 0.5);
            }
            finally
            {
                Click(Control("dialogs", "OnCloseFancyWindow"));
                // Closing the window comes first, then the original music volume is set back on
                // the game thread.
                GameHarness.Run(game => SoundAndMusic.SetMusicVolumePercentage(volume));
            }
            // The wait and frames let the delayed volume update fire after the window is gone,
            // within this test and not the next one.
            System.Threading.Thread.Sleep(200);
            GameHarness.Frames(2);
        }

        [Fact]
        public void ChoosingAnotherDifficultyLevelSavesItAndShowsTheCollectionsOfThatLevel()
        {
            Home();
            // For puzzle p01, hard gives 4 rows and easy 3. The loop ends on easy.
            foreach (var (level, rows) in new[] { ("hard", 4), ("easy", 3) })
            {
                Key(F9);
                Click(Control("dialogs", "ShowChangeDifficulty"));
                Click(Control("dialogs", "OnDifficultyLevelChosen", level));
                GameHarness.Run(game =>
                {
                    Assert.True(Game.HomeScreen.Controller.IsShown);
                    Assert.Empty(Components("dialogs"));
                    // The chosen level is checked in saved data, not only on screen.
                    Assert.Equal(level, Data.Serializable.ActiveDifficultyData.AllData.Read("").ActiveDifficultyKey);
                    Assert.Equal(rows, Data.Queries.ItemInActiveCollection.GetDesignersData("p01").Rows);
                });
            }
        }

        [Fact]
        public void ACustomGameOfAPuzzleSolvedOnceHasTheChosenRowsAndColumnsAndAwardsNothing()
        {
            Home();
            int points = 0;
            GameHarness.Run(game =>
            {
                // p01 is marked solved once with status 2, which offers a custom game. The
                // experience points are kept to prove the custom game adds none, and the list is
                // reloaded so its button reflects this state.
                DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty = true;
                Data.Queries.ActiveCollectionItem.SetKey("p01");
                Data.Queries.ActiveCollectionItem.EnsureSaveGameData();
                Data.Queries.ActiveCollectionItem.SetIsSolvedOnce(true);
                Data.Queries.ActiveCollectionItem.SetSolvedStatus(2);
                points = Data.Queries.ActiveCollection.GetExperiencePoints();
                Game.HomeScreen.Views.ItemsList.Clear();
                Game.HomeScreen.Views.ItemsList.Load();
            });
            try
            {
                Click(Control("gui", "ButtonClicked", "p01"));
                Click(Control("dialogs", "OnOpenCustomDifficultyWindow"));
                // 5 rows of 2 to 20; the columns follow within a fifth of the picture's 3 x 4
                Slide((HScrollBar)Control("dialogs", "AdjustRowsNumberRequested"), 3 / 18.0);
                var columns = (HScrollBar)Control("dialogs", "AdjustColsNumberRequested");
                // The column slider starts at 2, so a slide of 3 means 5 columns.
                GameHarness.FramesUntil(() => Math.Round(columns.GetViewportSlide()) == 5 - 2);
                Click(Control("dialogs", "OnSaveUserInput"));
                GuiControls.Controls.AdvJigsawPuzzle.PuzzleBoard board = null;
                // The board exists only after the game starts, which happens some frames after the
                // save click.
                GameHarness.FramesUntil(() => (board = Board()) != null);
                GameHarness.Run(game =>
                {
                    // 5 rows by 5 columns gives 25 separate groups at the start.
                    Assert.Equal(25, board.GetRemainingGroups());
                    Assert.True(Data.Queries.ActiveCollectionItem.SaveGameData.IsCustomGame);
                });
                // a piece lifted starts its sound effect on a channel of its own, at the effects' volume
                var (lifted, volume) = Assert.Single(Effects(() => GameHarness.Run(game => LinkedAction.Evaluate(board.CallbackOnPieceLiftedAlt)), () => true));
                Assert.True(lifted.IsStarted);
                Assert.StartsWith("BackgroundSoundFXChannel", lifted.Channel);
                Assert.Equal(Configuration.Sounds.SOUND_PUZZLE_PIECE_PICKUP, lifted.ResoureId);
                // The bench plays the effect at the effects percentage over 100, e.g. 50% gives
                // 0.5.
                Assert.Equal(0.01f * SoundAndMusic.GetSoundFXVolumePercentage(), volume, 3);

                // the last pieces joined: solved
                GameHarness.Run(game => LinkedAction.Evaluate(board.LinkedActionAlt));
                Click(Control("gui", "OnAutoadvance"));
                GameHarness.Run(game =>
                {
                    // A custom game leaves the points and records alone, keeps status 2, and
                    // clears the custom-game flag once solved.
                    Assert.Equal(points, Data.Queries.ActiveCollection.GetExperiencePoints());
                    Assert.Empty(Data.Queries.ActiveCollectionItem.GetRecords());
                    Assert.Equal(2, Data.Queries.ActiveCollectionItem.GetSolvedStatus());
                    Assert.False(Data.Queries.ActiveCollectionItem.SaveGameData.IsCustomGame);
                });
                // A second OnAutoadvance click returns to the home screen.
                Click(Control("gui", "OnAutoadvance"));
                GameHarness.Run(game => Assert.True(Game.HomeScreen.Controller.IsShown));
            }
            finally
            {
                // Puts p01 and the custom-difficulty setting back as they were before the test set
                // them up, then saves.
                GameHarness.Run(game =>
                {
                    DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty = false;
                    Data.Queries.ActiveCollectionItem.SetKey("p01");
                    Data.Queries.ActiveCollectionItem.SetIsSolvedOnce(false);
                    Data.Queries.ActiveCollectionItem.SetSolvedStatus(0);
                    DataManager.Instance.SaveSaveGameData();
                });
            }
        }

        [Fact]
        public void MusicLoopsOnTheHomeScreenAndEffectsPlayAsTheToolbarAndTheSettingsSay()
        {
            Home();
            GameHarness.Run(game =>
            {
                // On the home screen the music loops at the music percentage over 100, measured
                // before the master volume.
                var music = Sound("BackgroundMusicChannel", out float volume);
                Assert.True(music.IsLooped);
                Assert.Equal(Microsoft.Xna.Framework.Audio.SoundState.Playing, music.State);
                Assert.Equal(0.01f * SoundAndMusic.GetMusicVolumePercentage(), volume, 2);
            });
            // The first pass turns music and effects off, the second turns them back on, so the
            // test ends as it started.
            foreach (bool on in new[] { false, true })
            {
                Click(Control("gui", "MusicButton_OnClick"));
                Click(Control("gui", "SoundFXButton_OnClick"));
                GameHarness.Frames(2);
                GameHarness.Run(game =>
                {
                    // With music on, the channel is playing. With it off, the channel is either
                    // gone or not playing.
                    Assert.Equal(on, Sound("BackgroundMusicChannel", out _)?.State == Microsoft.Xna.Framework.Audio.SoundState.Playing);
                    Assert.Equal((!on, !on), (DataManager.Instance.ProfileSettingsData.MusicMuted, DataManager.Instance.ProfileSettingsData.SoundEffectsMuted));
                });
                // the effects volume slider, usable with the effects on, plays an effect at the new volume
                Key(F9);
                var slider = (HScrollBar)Control("dialogs", "AdjustSoundFXVolumeRequested");
                // The effects slider is enabled only while effects are on.
                Assert.Equal(on, slider.Enabled);
                if (on)
                {
                    // Picks 40 or 60, whichever differs from the current value, so the slide
                    // always changes the volume and starts an effect.
                    int percent = SoundAndMusic.GetSoundFXVolumePercentage() == 40 ? 60 : 40;
                    var (effect, volume) = Assert.Single(Effects(() => Slide(slider, percent / 100.0), () => SoundAndMusic.GetSoundFXVolumePercentage() == percent));
                    Assert.True(effect.IsStarted);
                    Assert.StartsWith("BackgroundSoundFXChannel", effect.Channel);
                    Assert.Equal(percent / 100f, volume, 3);
                }
                Click(Control("dialogs", "OnCloseFancyWindow"));
            }
        }

        [Fact]
        public void F1ShowsTheDebugBoardF11GoesFullScreenF12SavesAScreenshotAndEscLeavesTheGameAsItIs()
        {
            Home();
            var tracer = GameData.Singleton.Instance.GameData.Tracer;
            string shots = LocalStorage.ScreenshotsStorage.GetScreenshotsFolderForBrowsing();
            // PNG files already in the screenshots folder are counted, so exactly one new one can
            // be detected.
            int shotsBefore = System.IO.Directory.GetFiles(shots, "*.png").Length;
            // Each turn flips the debug panel and full screen. The second turn flips them back.
            for (int turn = 0; turn < 2; turn++)
            {
                bool debug = false, fullScreen = false;
                GameHarness.Run(game => (debug, fullScreen) = (tracer.PanelVisible, game.IsFullScreen));
                Key(F1);
                Key(F11);
                GameHarness.Run(game => Assert.Equal((!debug, !fullScreen), (tracer.PanelVisible, game.IsFullScreen)));
            }
            Key(F12);
            Assert.Equal(shotsBefore + 1, System.IO.Directory.GetFiles(shots, "*.png").Length);
            // ESC must leave the home screen shown with no dialog open.
            Key(ESC);
            GameHarness.Run(game =>
            {
                Assert.True(Game.HomeScreen.Controller.IsShown);
                Assert.Empty(Components("dialogs"));
            });
        }
    }
}
