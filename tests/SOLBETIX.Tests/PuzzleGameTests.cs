/*
 * Plays the puzzle game on the shared harness game the way a player does: clicking, dragging,
 * typing cheat codes and counting frames. Each test starts from FreshHome, and Dispose returns
 * there. Play opens a puzzle and waits for the board. Piece reads the board's private piece list
 * and solved positions by reflection and puts the solved positions into screen coordinates. Spread
 * and Drag rewrite the board's JSON puzzle data to place pieces before the mouse moves them.
 * Flyers and SoundsPool compare the flyer controls or sound channels before and after an action,
 * to report only what that action added.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameControls.Controls.CommonGui;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;
using GuiControls.Controls.AdvJigsawPuzzle;
using Newtonsoft.Json;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using SOLBETIX.Data.Serializable;
using Xunit;
using static SOLBETIX.Tests.GameHarness;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The puzzle game (002 with the puzzle control of 001 and the cutter of 003/012) as a player plays it: from the home
    /// screen's confirm window to the board, the puzzle menu, the solved screen, saving and resuming, and the cheats window.
    /// </summary>
    [Collection("Engine")]
    public class PuzzleGameTests : IDisposable
    {
        /// <summary>
        /// F2 opens the cheats window and Enter submits a code. MENU prefixes the puzzle menu's
        /// translation keys. SPREAD is the pixel gap Spread leaves between neighbours, and the
        /// offset the drags reuse.
        /// </summary>
        private const int F2 = 0x4000003B, ENTER = 13;
        private const string MENU = "tkeys.by_components.inPuzzleGameMenu1.";
        private const int SPREAD = 100;

        [Fact]
        public void PlayShowsTheLoadingScreenWhileThePictureIsCutThenTheScrambledBoardItsPreviewItsMenuButtonAndARunningClock()
        {
            FreshHome();
            // The callback runs right after the confirm click, before any frames pass, so it sees
            // the loading screen instead of the home screen.
            var board = Play("p01", () => GameHarness.Run(game =>
            {
                Assert.True(Game.LoadingScreen.Controller.IsShown);
                Assert.False(Game.HomeScreen.Controller.IsShown);
            }));
            GameHarness.Run(game =>
            {
                // Twelve groups means none of p01's twelve pieces has merged yet.
                Assert.Equal(12, board.GetRemainingGroups());
                // At least one piece must stand away from its solved place, otherwise the board
                // was not scrambled.
                Assert.Contains(Enumerable.Range(0, 12).Select(i => Piece(board, i)), piece => (piece.Now.X, piece.Now.Y) != (piece.Solved.X, piece.Solved.Y));
                Assert.True(GuiControls.ScreenData.Instance.AllSprites.Sprites.ContainsKey("PUZZLEBOARD_preview"));
                // The menu button is recognised by its alternate action, which calls
                // ShowPuzzlesMenu.
                Assert.Contains(Controls("gui"), c => (c as IFrameControl)?.LinkedActionAlt?.ActionCall?.Method.Name == nameof(Game.Menu.Controller.ShowPuzzlesMenu));
            });
            long start = Clock();
            GameHarness.Frames(2);
            Assert.True(Clock() > start);
        }

        [Fact]
        public void APieceDroppedByItsNeighbourMergesWithItToTheirSoundsAndThePuzzleMenuPausesTheClock()
        {
            FreshHome();
            var board = Play("p01");
            Spread(board);
            string pickup = Configuration.Sounds.SOUND_PUZZLE_PIECE_PICKUP, drop = Configuration.Sounds.SOUND_PUZZLE_PIECE_DROP;
            // After Spread, each piece stands at its solved place plus (Col * SPREAD - 200, Row *
            // SPREAD - 100). Dropping piece 0 at solved + (-200, -100) leaves its neighbours
            // SPREAD away, so it only plays the pickup and drop sounds.
            Assert.Equal(new[] { pickup, drop }.OrderBy(id => id), Drag(board, 0, -2 * SPREAD, -SPREAD));
            GameHarness.Run(game => Assert.Equal(12, board.GetRemainingGroups()));
            // Piece 1 now lands at the same offset from its solved place as piece 0, so the two
            // stand as they do in the picture, join, and add the joined sound.
            Assert.Equal(new[] { pickup, drop, Configuration.Sounds.SOUND_PUZZLE_PIECE_JOINED }.OrderBy(id => id), Drag(board, 1, -2 * SPREAD, -SPREAD));
            GameHarness.Run(game => Assert.Equal(11, board.GetRemainingGroups()));

            ClickButton(Game.Menu.Controller.ShowPuzzlesMenu);
            var menu = new[] { "buttons.backToMainPage.text", "buttons.showPuzzleInfo.text", "buttons.bestTimes.text", "buttons.more.text", "resumeText" };
            // Only the shown texts that match one of the five menu labels are compared, both sides
            // sorted, so other texts on screen do not matter.
            Assert.Equal(menu.Select(key => Translator.Translate(MENU + key)).OrderBy(t => t), Texts().Where(t => menu.Any(key => Translator.Translate(MENU + key) == t)).OrderBy(t => t));
            long paused = Clock();
            GameHarness.Frames(2);
            // The open menu holds the clock, so two frames leave it unchanged.
            Assert.Equal(paused, Clock());

            ClickText(Translator.Translate(MENU + "resumeText"));
            // Resume closes the menu with no text left on screen, and the clock runs again.
            Assert.Empty(Texts());
            GameHarness.Frames(2);
            Assert.True(Clock() > paused);
        }

        [Fact]
        public void TheLastMergeAfterTheSolveCheatOpensTheSolvedScreenWhoseClicksRewardThePuzzleAndGoHome()
        {
            FreshHome();
            var board = Play("p01");
            Cheat("solve");
            // The solve cheat merges all but one piece, which leaves two groups.
            GameHarness.Run(game => Assert.Equal(2, board.GetRemainingGroups()));
            Assert.Empty(Texts());

            // the last piece, the one the cheat leaves out
            List<string> before = null;
            // The control ids are taken before the last drop, so the victory banner can be told
            // apart from controls that were already there.
            GameHarness.Run(game => before = Controls("gui").Select(c => c.Id).ToList());
            // With no offset the piece lands exactly in its solved place and makes the last merge.
            Drag(board, 11);
            GameHarness.Frames(1);
            long time = 0;
            GameHarness.Run(game =>
            {
                time = ActiveCollectionItem.GetPlayTime();
                Assert.Null(Board());
                Assert.Contains(Controls("gui"), IsAutoadvancer);
                var banner = (SimpleControl)Controls("gui").Single(c => !before.Contains(c.Id)
                    && Text(c).Contains(Translator.Translate("tkeys.by_frame.frame_victory.screen_textBand_01.text")));
                // The banner shows the play time formatted as hours, minutes and seconds.
                Assert.Contains(TimeSpan.FromTicks(time).ToString(@"hh\:mm\:ss"), Text(banner));

                // its lines in the middle of the band
                var text = (TextContent)banner.Content;
                // The banner's laid-out lines come from TextContent's private paragraphs. Lines
                // with nothing drawn are skipped.
                var lines = ((List<GuiCommons.RichText.Paragraph>)typeof(TextContent).GetField("_paragraphs", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(text)).SelectMany(paragraph => paragraph.Lines).Where(line => line.Drawables.Count > 0);
                int width = banner.Rectangle.Width - text.Margins.Left - text.Margins.Right;
                Assert.All(lines, line => Assert.InRange(line.Drawables[0].Left, (width - line.DrawableWidth) / 2 - 1, (width - line.DrawableWidth) / 2 + 1));
            });
            Assert.True(time > 0);

            // The first click on the solved screen queues three flyers: 10 experience points, one
            // newly revealed puzzle and a new record. They are compared sorted, as Flyers returns
            // them.
            var flyers = Flyers(() => ClickOn(IsAutoadvancer, "gui"));
            Assert.Equal(new[] { string.Format(Translator.Translate("tkeys.by_window.flyerExpGained.flyerText"), 10),
                string.Format(Translator.Translate("tkeys.by_window.flyerNewPuzzlesRevealed.flyerText_1"), 1),
                Translator.Translate("tkeys.by_window.flyerNewRecord.flyerText") }.OrderBy(t => t), flyers);
            GameHarness.Run(game =>
            {
                Assert.Equal(new[] { "p01" }, ActiveCollection.SaveGameData.GalleryEntries);
                Assert.Equal(10, ActiveCollection.GetExperiencePoints());
                // The single record is exactly the play time the solved screen showed.
                Assert.Equal(new[] { time }, ActiveCollectionItem.GetRecords().Select(record => record.Duration));
                Assert.Contains(Translator.Translate("tkeys.by_window.windowRecordTimes.windowTitle"), Controls("dialogs").Select(Text));
            });
            ClickText(Translator.Translate("tkeys.by_window.windowRecordTimes.btnOkText"));

            ClickOn(IsAutoadvancer, "gui");
            // The second click goes home, where solving p01 has revealed p04.
            Assert.Equal(new[] { "p01", "p02", "p04" }, Items());
            GameHarness.Run(game =>
            {
                // SetKey selects p01 before its status is read, since the status queries act on
                // the active item.
                ActiveCollectionItem.SetKey("p01");
                Assert.Equal(PuzzleSolvingStatus.Solved, ActiveCollectionItem.GetSolvedStatus());
                Assert.True(ActiveCollectionItem.GetIsSolvedOnce());
            });
        }

        [Fact]
        public void APuzzleSolvedAgainAwardsTheRepeatPointsAndAddsItsTimeToTheRecords()
        {
            FreshHome();
            for (int solve = 0; solve < 2; solve++)
            {
                var board = Play("p01");
                // Each solve starts with a fresh clock, less than a second in, so the second solve
                // does not continue the first one's time.
                Assert.InRange(Clock(), 0, TimeSpan.TicksPerSecond);
                Cheat("solve");
                Drag(board, 11);
                GameHarness.Frames(1);
                ClickOn(IsAutoadvancer, "gui");
                ClickText(Translator.Translate("tkeys.by_window.windowRecordTimes.btnOkText"));
                ClickOn(IsAutoadvancer, "gui");
            }
            GameHarness.Run(game =>
            {
                // The first solve gives 10 points and the repeat adds 2. The gallery keeps one
                // entry, while both times go into the records.
                Assert.Equal(10 + 2, ActiveCollection.GetExperiencePoints());
                Assert.Equal(new[] { "p01" }, ActiveCollection.SaveGameData.GalleryEntries);
                ActiveCollectionItem.SetKey("p01");
                Assert.Equal(2, ActiveCollectionItem.GetRecords().Count);
            });
        }

        [Fact]
        public void SavingAndReturningHomeKeepsTheBoardAndItsTimeWhichPlayRestores()
        {
            FreshHome();
            var board = Play("p01");
            Spread(board);
            Drag(board, 1, -2 * SPREAD, -SPREAD);
            // Waits for more than two seconds of play so the saved time is clearly nonzero.
            GameHarness.FramesUntil(() => Game.PuzzleBoard.Views.PuzzleBoard.GetTime() > 2 * TimeSpan.TicksPerSecond);

            ClickButton(Game.Menu.Controller.ShowPuzzlesMenu);
            // The time is read while the menu has the clock paused, so it equals what is saved.
            long time = Clock();
            string data = null;
            GameHarness.Run(game => data = board.GetPuzzleData());
            ClickText(Translator.Translate(MENU + "buttons.backToMainPage.text"));
            ClickText(Translator.Translate("tkeys.by_window.msgboxConfirmQuitPuzzleGame.btnYesText"));
            GameHarness.Run(game =>
            {
                Assert.True(Game.HomeScreen.Controller.IsShown);
                Assert.Null(Board());
                ActiveCollectionItem.SetKey("p01");
                Assert.Equal(PuzzleSolvingStatus.InProgress, ActiveCollectionItem.GetSolvedStatus());
                // Eleven groups remain because of the merge made by the drag above.
                Assert.Equal(11, ActiveCollectionItem.GetGroupsRemaining());
            });

            var resumed = Play("p01");
            GameHarness.Run(game =>
            {
                Assert.Equal(data, resumed.GetPuzzleData());
                Assert.Equal(11, resumed.GetRemainingGroups());
            });
            // The resumed clock continues from the saved time rather than restarting, with up to a
            // second allowed for the frames it takes to load.
            Assert.InRange(Clock(), time, time + TimeSpan.TicksPerSecond);
        }

        [Fact]
        public void TheAutosaveKeepsTheBoardAndItsTimeOnceItChanged()
        {
            FreshHome();
            var board = Play("p01");
            // Setting the metronome to one millisecond lets the autosave run on every frame. The
            // status staying Unsolved shows nothing is saved while the board is unchanged.
            GameHarness.Run(game => Controls("gui").OfType<Metronome>().Single().Milliseconds = 1);
            GameHarness.Frames(2);
            GameHarness.Run(game => Assert.Equal(PuzzleSolvingStatus.Unsolved, ActiveCollectionItem.GetSolvedStatus()));

            Drag(board, 0);
            // Moving a piece changes the board, so the next frame saves and queues the saved
            // flyer.
            Assert.Equal(new[] { Translator.Translate("tkeys.by_window.flyerPuzzleGameSaved.flyerText") }, Flyers(() => GameHarness.Frames(1)));
            GameHarness.Run(game =>
            {
                Assert.Equal(PuzzleSolvingStatus.InProgress, ActiveCollectionItem.GetSolvedStatus());
                string saved = board.GetPuzzleData();
                long time = Game.PuzzleBoard.Views.PuzzleBoard.GetTime();
                // Reloads the stored solving data to check that it holds the board's current JSON
                // and a play time between 1 and the clock.
                DataManager.Instance.LoadPuzzleSolvingData();
                Assert.Equal(saved, DataManager.Instance.PuzzleData.JsonData);
                Assert.InRange(DataManager.Instance.PuzzleData.PlayTime, 1, time);
            });
        }

        [Fact]
        public void AHiddenClockCountsEveryUpdateTheGameRunsDrawnOrNot()
        {
            FreshHome();
            Play("p01");
            // Hiding the timer is a setting on the shared game, so the finally block toggles it
            // back.
            GameHarness.Run(game => Game.PuzzleBoard.Settings.ToggleHideTimerOnOff());
            try
            {
                GameHarness.Run(game =>
                {
                    Assert.True(Game.PuzzleBoard.Settings.IsHideTimerOn());
                    long before = Game.PuzzleBoard.Views.PuzzleBoard.GetTime();
                    // Calls the framework's protected Update directly three times, each with one
                    // second elapsed and no Draw in between. The clock must grow by exactly three
                    // seconds.
                    var update = typeof(Microsoft.Xna.Framework.Game).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
                    for (int i = 0; i < 3; i++)
                    {
                        update.Invoke(game, new object[] { new Microsoft.Xna.Framework.GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)) });
                    }
                    Assert.Equal(before + 3 * TimeSpan.TicksPerSecond, Game.PuzzleBoard.Views.PuzzleBoard.GetTime());
                });
            }
            finally
            {
                GameHarness.Run(game => Game.PuzzleBoard.Settings.ToggleHideTimerOnOff());
            }
        }

        [Fact]
        public void TheFlyersOfAddedPointsRiseFromTheBottomEdgeAcrossTheScreen()
        {
            FreshHome();
            Cheat("addexp 20");
            Flyer flyer = null;
            // Waits for the first flyer that has been placed, since flyers queued by the cheat may
            // not be positioned yet.
            GameHarness.FramesUntil(() => (flyer = Controls("tips_and_flyers").OfType<Flyer>().FirstOrDefault(f => f.Placed)) != null);
            int first = 0;
            GameHarness.Run(game => first = flyer.Rectangle.Top);
            GameHarness.Frames(2);
            GameHarness.Run(game =>
            {
                Assert.InRange(first, 1, 1080);
                Assert.False(flyer.IsExpired);
                // Two frames later the flyer is still alive and its top has moved up, which means
                // it rises from where it started on screen.
                Assert.InRange(flyer.Rectangle.Top, 0, first - 1);
            });
        }

        [Fact]
        public void TheCheatsWindowRunsTheCodesItKnowsAndForgetsOthers()
        {
            FreshHome();
            // The custom-difficulty maximum and the screen name are shared state that the codes
            // change, so both are saved and put back.
            int max = Game.Menu.Views.StartCustomDifficultyGame._max;
            string screen = GuiControls.ScreenData.Instance.ScreenName;
            var title = Translator.Translate("tkeys.by_window.windowCheats.windowTitle");
            try
            {
                // An unknown code changes neither the points nor the maximum and keeps the window
                // open. The code is echoed into the tracer's lines.
                Cheat("nonsense");
                Assert.Contains(title, Texts());
                Assert.Equal((0, max), (ActiveCollection.GetExperiencePoints(), Game.Menu.Views.StartCustomDifficultyGame._max));
                GameHarness.Run(game => Assert.Contains("nonsense", GameData.Singleton.Instance.GameData.Tracer.TextLines));
                // The window is already open, so the code is typed without pressing F2 again. The
                // delog code clears the tracer lines.
                Type("delog");
                GameHarness.Run(game => Assert.DoesNotContain("nonsense", GameData.Singleton.Instance.GameData.Tracer.TextLines));
                Assert.Contains(title, Texts());
                // The letitrain code closes the window and raises the maximum to 50. The letitdry
                // code sets it to 20.
                Type("letitrain");
                Assert.Empty(Texts());
                Assert.Equal(50, Game.Menu.Views.StartCustomDifficultyGame._max);
                Cheat("letitdry");
                Assert.Equal(20, Game.Menu.Views.StartCustomDifficultyGame._max);

                Cheat("addexp 15");
                Assert.Empty(Texts());
                Assert.Equal(15, ActiveCollection.GetExperiencePoints());
                // Fifteen experience points are enough to reveal p03.
                Assert.Contains("p03", Items());

                // The spy replaces the game so that die and quit record DoExit instead of ending
                // the test process.
                var spy = (ScreensTests.GameSpy)(object)DispatchProxy.Create<GuiCommons.IStandardisedGame, ScreensTests.GameSpy>();
                GameHarness.Run(game => (spy.Game, GuiCommons.Singleton.Instance.Game) = (game, (GuiCommons.IStandardisedGame)spy));
                try
                {
                    Cheat("die");
                    Assert.Equal(new[] { "DoExit" }, spy.Calls);
                    Key(F2, 1);
                    Cheat("quit");
                    Assert.Equal(new[] { "DoExit", "DoExit" }, spy.Calls);
                    // The quit code saves the active profile before asking to exit.
                    GameHarness.Run(game => Assert.True(GameScriptHandler.Modules.SaveAndLoad.Exists("active", "profile")));
                }
                finally
                {
                    // Puts back the real game and the screen name, so the tests that follow run on
                    // the game as it was.
                    GameHarness.Run(game => (GuiCommons.Singleton.Instance.Game, GuiControls.ScreenData.Instance.ScreenName) = (game, screen));
                }
                Key(F2, 1);
                Assert.Empty(Texts());
            }
            finally
            {
                // The maximum is a static field, so it must be reset even when an assertion above
                // fails.
                Game.Menu.Views.StartCustomDifficultyGame._max = max;
            }
        }

        /// <summary>
        /// Each test leaves the game on the home screen.
        /// </summary>
        public void Dispose()
        {
            FreshHome();
        }

        /// <summary>
        /// The texts of the flyers the action queued, in alphabetical order.
        /// </summary>
        private static List<string> Flyers(Action action)
        {
            // Flyers are told apart by control id, so only those the action added are returned.
            List<string> before = null, flyers = null;
            GameHarness.Run(game => before = Controls("tips_and_flyers").Select(c => c.Id).ToList());
            action();
            GameHarness.Run(game => flyers = Controls("tips_and_flyers").Where(c => !before.Contains(c.Id)).Select(Text).OrderBy(t => t).ToList());
            return flyers;
        }

        private static long Clock()
        {
            long ticks = 0;
            // The board's time is read on the game's side through Run.
            GameHarness.Run(game => ticks = Game.PuzzleBoard.Views.PuzzleBoard.GetTime());
            return ticks;
        }

        /// <summary>
        /// The puzzle's button on the home screen, Play in its confirm window, and the frames the cut takes.
        /// </summary>
        private static PuzzleBoard Play(string key, Action whileLoading = null)
        {
            ClickItem(key);
            ClickText(Translator.Translate("tkeys.by_window.msgboxConfirmPlayGame.btnYesText"));
            whileLoading?.Invoke();
            PuzzleBoard board = null;
            // The board is assigned inside the wait condition, so it is the one found once the
            // loading screen has gone.
            GameHarness.FramesUntil(() => !Game.LoadingScreen.Controller.IsShown && (board = Board()) != null);
            return board;
        }

        /// <summary>
        /// Where a piece stands and where it stands in the solved picture.
        /// </summary>
        private static (PuzzlePieceData Piece, Rectangle Now, Point Solved) Piece(PuzzleBoard board, int index)
        {
            var piece = ((List<PuzzlePieceData>)typeof(PuzzleBoard).GetField("_pieces", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board))[index];
            var solved = ((Point[])typeof(PuzzleBoard).GetField("_solvedPositions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board))[index];
            // Solved positions are relative to the solver board, which is centred on a 1920 by
            // 1080 screen. A board 1200 wide gets an x offset of (1920 - 1200) / 2 = 360.
            return (piece, piece.DrawingRectangle, new Point((1920 - board.SolverBoardWidth) / 2 + solved.X, (1080 - board.SolverBoardHeight) / 2 + solved.Y));
        }

        /// <summary>
        /// Moves the pieces apart through the board's data, as a saved board is restored: each a group of its own, SPREAD
        /// further right a column and further down a row than where it stands in the solved picture, all of them moved
        /// 2 SPREAD left and SPREAD up. Neighbours then stand SPREAD (more than the autosnap distance) from where they fit.
        /// </summary>
        private static void Spread(PuzzleBoard board)
        {
            GameHarness.Run(game => board.SetPuzzleData(JsonConvert.SerializeObject(Enumerable.Range(0, 12).Select(i =>
            {
                var (piece, _, solved) = Piece(board, i);
                // Each entry holds the piece index, a position and the index again. A piece at Col
                // 2, Row 1 with solved place (500, 300) goes to (500 + 200 - 200, 300 + 100 - 100)
                // = (500, 300).
                return new[] { i, solved.X + piece.Col * SPREAD - 2 * SPREAD, solved.Y + piece.Row * SPREAD - SPREAD, i };
            }))));
        }

        /// <summary>
        /// Drags a piece by its middle so that it lands where it stands in the solved picture, moved by the given amount;
        /// first put on top of the others, as the saved order of a board does. Returns the sounds it played, in
        /// alphabetical order.
        /// </summary>
        private static List<string> Drag(PuzzleBoard board, int index, int dx = 0, int dy = 0)
        {
            var sounds = new List<string>();
            GameHarness.Run(game =>
            {
                var data = JsonConvert.DeserializeObject<int[][]>(board.GetPuzzleData());
                // Moves the piece's entry to the end of the data, so that when the data is
                // reloaded the piece lies on top and the mouse picks it up rather than one above
                // it.
                board.SetPuzzleData(JsonConvert.SerializeObject(data.Where(d => d[0] != index).Concat(data.Where(d => d[0] == index))));
                var (_, now, solved) = Piece(board, index);
                int x = now.X + now.Width / 2, y = now.Y + now.Height / 2;
                // The target keeps the grab point's place within the piece. With the piece at (40,
                // 60), solved at (300, 200) and no offset, the middle moves by (260, 140).
                int toX = x + solved.X - now.X + dx, toY = y + solved.Y - now.Y + dy;

                var before = SoundsPool().Keys.ToList();
                // Hover, press, move while pressed and release: the full pickup and drop a player
                // makes.
                GameHarness.Mouse(x, y, false, 0);
                GameHarness.Mouse(x, y, true, 0);
                GameHarness.Mouse(toX, toY, true, 0);
                GameHarness.Mouse(toX, toY, false, 0);
                // Only sounds on channels that were not in the pool before the drag are counted as
                // played by it.
                sounds.AddRange(SoundsPool().Values.Where(s => !before.Contains(s.Channel)).Select(s => s.ResoureId).OrderBy(id => id));
            });
            return sounds;
        }

        /// <summary>
        /// The game's sound effects bench, if it has been made.
        /// </summary>
        internal static GameData.SoundsBench.Bench EffectsBench()
        {
            // The benches sit in a private field of the manager, keyed by name.
            var benches = (ConcurrentDictionary<string, GameData.SoundsBench.CompositeBench>)typeof(GameData.SoundsBench.SoundsbenchManager)
                .GetField("_benches", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameData.Singleton.Instance.GameData.SoundsbenchManager);
            return benches.TryGetValue("soundFX", out var bench) ? bench.Bench : null;
        }

        /// <summary>
        /// The sounds of the game's sound effects bench, by channel.
        /// </summary>
        internal static ConcurrentDictionary<string, GameData.SoundsBench.SoundData> SoundsPool()
        {
            var bench = EffectsBench();
            // With no effects bench yet, the pool is empty, so before-and-after comparisons still
            // work.
            return bench == null ? new ConcurrentDictionary<string, GameData.SoundsBench.SoundData>()
                : (ConcurrentDictionary<string, GameData.SoundsBench.SoundData>)typeof(GameData.SoundsBench.Bench)
                    .GetField("_soundsPool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bench);
        }

        private static void Type(string code)
        {
            // Pushes the code as a text input event and gives it a frame to be taken in before
            // Enter submits it.
            GameClassTests.Push(GameClassTests.SDL_TEXTINPUT, 0, code);
            GameHarness.Frames(1);
            Key(ENTER, 1);
        }

        /// <summary>
        /// F2, a code and Enter.
        /// </summary>
        private static void Cheat(string code)
        {
            Key(F2, 1);
            Type(code);
        }
    }
}
