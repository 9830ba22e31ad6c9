/*
 * Drives the gallery, best times, record times, picture info and main menu on the shared harness
 * game, finding controls by their text or their drawn position. Solve fakes a finished puzzle by
 * setting the active item's time and starting the solved screen directly, then clicks through it
 * the way a player does. GameSpy, installed by Spy and removed by Unspy in finally blocks, records
 * exit and URL calls that would otherwise end or leave the test process. Most tests close every
 * window they open and check that no text is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameScriptHandler.Modules;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data.Queries;
using SOLBETIX.Game;
using Xunit;
using static SOLBETIX.Tests.GameHarness;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The gallery, best and record times, picture info and the main menu, driven on the harness game as a player
    /// clicks them, on a fresh profile whose puzzles are solved the way the solved board does it.
    /// </summary>
    [Collection("Engine")]
    public class ScreensTests
    {
        /// <summary>
        /// Stands in for the running game where it would end the test process (exit) or leave it (a browser): records
        /// those calls, hands the others to the game.
        /// </summary>
        public class GameSpy : DispatchProxy
        {
            public IStandardisedGame Game;
            public readonly List<string> Calls = new List<string>();

            /// <summary>
            /// DoExit and OpenUrl calls are recorded as the method name followed by the arguments,
            /// joined by spaces, and return null. Every other call is forwarded to the real game.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name != "DoExit" && method.Name != "OpenUrl")
                {
                    return method.Invoke(Game, args);
                }
                Calls.Add(string.Join(" ", new[] { method.Name }.Concat(args.Select(a => a.ToString()))));
                return null;
            }
        }

        private static GameSpy Spy()
        {
            // DispatchProxy.Create returns the interface type, so the result is cast through
            // object to reach the spy's fields.
            var spy = (GameSpy)(object)DispatchProxy.Create<IStandardisedGame, GameSpy>();
            GameHarness.Run(game =>
            {
                spy.Game = game;
                // Swapping the singleton's game on the game's side makes every later call of the
                // running game pass through the spy.
                Singleton.Instance.Game = (IStandardisedGame)spy;
            });
            return spy;
        }

        private static void Unspy()
        {
            GameHarness.Run(game => Singleton.Instance.Game = game);
        }

        /// <summary>
        /// Clicks the link of an open window's rich text whose script forwards the signal, where it is drawn.
        /// </summary>
        private static void ClickLink(string signal)
        {
            int x = -1, y = -1;
            GameHarness.Run(game =>
            {
                var released = GuiCommons.Input.EButtonState.Released;
                foreach (var control in Controls("dialogs").Where(c => Text(c).Contains(signal)))
                {
                    var text = (TextContent)((SimpleControl)control).Content;
                    var viewport = control.ParentViewport;
                    // Probes every fourth pixel of each matching control, shifted by the
                    // viewport's slide into screen coordinates. Both loops stop at the first hit.
                    for (int py = control.Rectangle.Top + viewport.YSlide; py < control.Rectangle.Bottom + viewport.YSlide && x < 0; py += 4)
                    {
                        for (int px = control.Rectangle.Left + viewport.XSlide; px < control.Rectangle.Right + viewport.XSlide && x < 0; px += 4)
                        {
                            var link = text.HoverLinks(new GuiCommons.Input.MouseState(px, py, 0, released, released, released, released, released));
                            // A link counts only where the point is inside the visible viewport
                            // and the link's action contains the signal.
                            if (viewport.Viewport.Contains(px, py) && link != null && link.LinkedAction.Contains(signal))
                            {
                                (x, y) = (px, py);
                            }
                        }
                    }
                    // The probing sets the text's hover state, so it is cleared before the real
                    // click.
                    text.HoverLinks(null);
                }
            });
            Assert.True(x >= 0, "no link forwarding " + signal);
            // Clicks one pixel inside the probed point.
            GameHarness.Click(x + 1, y + 1);
            GameHarness.Frames(1);
        }

        /// <summary>
        /// Solves a puzzle in the given time as the solved board does: the solved screen; its first click records the
        /// time and shows the record times, whose texts are returned; then OK, and the second click goes home, where
        /// nothing of the solved screen is left.
        /// </summary>
        private static List<string> Solve(string key, int seconds)
        {
            GameHarness.Run(game =>
            {
                ActiveCollectionItem.SetKey(key);
                // The home screen is cleared before the solved screen begins, as leaving the board
                // would do.
                Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Clear);
                ActiveCollectionItem.SetTime(TimeSpan.FromSeconds(seconds).Ticks, DateTime.Now);
                Calls.CallNow(SOLBETIX.Game.PuzzleSolved.Controller.Begin);
            });
            GameHarness.Frames(1);
            // Clicks the middle of the 1920 by 1080 screen, where the solved screen takes its
            // click.
            GameHarness.Click(960, 540);
            // The texts are read while the record times window is open, so they include its
            // footnote.
            var records = Texts();
            ClickText("OK");
            GameHarness.Click(960, 540);
            GameHarness.FramesUntil(() => SOLBETIX.Game.HomeScreen.Controller.IsShown);
            GameHarness.Run(game => Assert.DoesNotContain(Controls("gui"),
                control => Text(control).Contains(Translator.Translate("tkeys.by_frame.frame_victory.screen_textBand_01.text"))));
            return records;
        }

        private static string Translated(string key)
        {
            string text = null;
            GameHarness.Run(game => text = Translator.Translate(key));
            return text;
        }

        private static string[] Sprites()
        {
            string[] sprites = null;
            GameHarness.Run(game => sprites = GuiControls.ScreenData.Instance.AllSprites.Sprites.Keys.ToArray());
            return sprites;
        }

        [Fact]
        public void GalleryPagesTheSolvedPicturesNewestFirstAndItsLinksZoomAndOpenTheRecordTimes()
        {
            FreshHome();
            Solve("p01", 103);
            Solve("p02", 223);

            ClickButton(SOLBETIX.Game.Gallery.Controller.Begin);
            // Newest first: page 1 shows p02, whose 223 seconds read as 00:03:43.
            Assert.Contains("1 / 2", Texts());
            Assert.Contains("Bars<LineStart/>by Placeholder art", Texts());
            Assert.Contains(Texts(), text => text.Contains("<DisplayText>Best time: 00:03:43</DisplayText>"));

            ClickText("Next");
            Assert.Contains("2 / 2", Texts());
            Assert.Contains("Circles<LineStart/>by Placeholder art", Texts());
            Assert.DoesNotContain("Bars<LineStart/>by Placeholder art", Texts());
            // Page 2 shows only p01's best time of 103 seconds, which is 00:01:43.
            Assert.Contains("<DisplayText>Best time: 00:01:43</DisplayText>", Assert.Single(Texts(), text => text.Contains("Best time:")));

            // The link whose script forwards signal 2 opens a large picture. A click elsewhere
            // closes it.
            ClickLink("forwardSignal(2,");
            Assert.Contains(Sprites(), sprite => sprite.StartsWith("largeSprite"));
            GameHarness.Click(100, 100);
            GameHarness.Frames(1);
            Assert.DoesNotContain(Sprites(), sprite => sprite.StartsWith("largeSprite"));

            // Signal 102 opens the record times of the shown picture.
            ClickLink("forwardSignal(102,");
            Assert.Contains(Texts(), text => text.Contains("Rank") && text.Contains("00:01:43"));
            ClickText("OK");
            ClickText("OK");
            Assert.Empty(Texts());
            FreshHome();
        }

        [Fact]
        public void GalleryBottomPageBarStaysRightUnderThePageTextOnPagesOfDifferentHeights()
        {
            FreshHome();
            Solve("p01", 103);
            Solve("p02", 223);
            // The translations are a private static dictionary, so p02's info is lengthened by
            // four extra lines there and restored in the finally block.
            var translations = (Dictionary<string, string>)typeof(Translator).GetField("_translations", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string info = translations["tkeys.puzzles.p02.info"];
            translations["tkeys.puzzles.p02.info"] = info + string.Concat(Enumerable.Repeat("<BreakLine/>More", 4));
            try
            {
                ClickButton(SOLBETIX.Game.Gallery.Controller.Begin);
                // The page bar's gap under the info text must stay the same from one page to
                // another, even though the pages have different heights.
                int gap = BottomBarGap(null);
                Assert.InRange(gap, 0, 100);
                Assert.Equal(gap, BottomBarGap("Next"));
                Assert.Equal(gap, BottomBarGap("Previous"));
            }
            finally
            {
                translations["tkeys.puzzles.p02.info"] = info;
            }
            ClickText("OK");
            FreshHome();
        }

        /// <summary>
        /// Clicks the gallery's page bar button that shows the text, if any, and gives the distance from the bottom of
        /// the picture's info text to the bottom page bar.
        /// </summary>
        private static int BottomBarGap(string button)
        {
            if (button != null)
            {
                ClickText(button);
            }
            IGuiControl bar = null, text = null;
            GameHarness.Run(game =>
            {
                text = Assert.Single(Controls("dialogs"), control => Text(control).Contains("Placeholder picture number"));
                // The page bar with the largest Y is taken as the bottom one.
                bar = Controls("dialogs").Where(control => Text(control) == "Next").OrderBy(control => control.Rectangle.Y).Last();
            });
            return bar.Rectangle.Y - text.Rectangle.Bottom;
        }

        [Fact]
        public void BestTimesListTheSolvedPuzzlesAndRecordTimesKeepTheSevenFastest()
        {
            FreshHome();
            // Each of the seven solves is faster than the ones before, so each is a new record and
            // gets the colored footnote.
            foreach (int seconds in new[] { 70, 60, 50, 40, 30, 20, 10 })
            {
                Assert.Contains(Translated("tkeys.by_window.windowRecordTimes.footnote.seeColored"), string.Concat(Solve("p01", seconds)));
            }
            // Eighty seconds is slower than all seven kept times, so it is no record and is not
            // listed.
            Assert.Contains(Translated("tkeys.by_window.windowRecordTimes.footnote.noNewRecord"), string.Concat(Solve("p01", 80)));

            ClickItem("p01");
            ClickText("Best times");
            string records = Assert.Single(Texts(), text => text.Contains("Rank"));
            var times = new[] { 10, 20, 30, 40, 50, 60, 70 }.Select(seconds => records.IndexOf("00:" + TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss"))).ToArray();
            Assert.All(times, index => Assert.True(index > 0));
            // The positions of the times in the text must increase, which means the list runs from
            // fastest to slowest.
            Assert.Equal(times.OrderBy(index => index), times);
            Assert.DoesNotContain("00:01:20", records);
            ClickText("OK");
            ClickText("Cancel");

            ClickButton(SOLBETIX.Game.BestTimes.Controller.Begin);
            // Only solved puzzles are listed: p01, titled Circles, and not the unsolved Bars.
            Assert.Contains("Circles<LineStart/>by Placeholder art", Texts());
            Assert.DoesNotContain("Bars<LineStart/>by Placeholder art", Texts());
            Assert.Contains(Texts(), text => text.StartsWith("00:00:10"));
            ClickText("OK");
            Assert.Empty(Texts());
            FreshHome();
        }

        [Fact]
        public void WithNothingSolvedTheGalleryBestTimesAndRecordTimesSaySo()
        {
            FreshHome();
            ClickButton(SOLBETIX.Game.Gallery.Controller.Begin);
            // With nothing solved, each window shows its empty-list text.
            Assert.Contains(Translated("tkeys.by_window.windowGallery.textIfEmpty"), Texts());
            ClickText("OK");
            ClickButton(SOLBETIX.Game.BestTimes.Controller.Begin);
            Assert.Contains(Translated("tkeys.by_window.windowBestTimes.textIfEmpty"), Texts());
            ClickText("OK");
            ClickItem("p02");
            ClickText("Best times");
            Assert.Contains(Translated("tkeys.by_window.windowRecordTimes.textIfEmpty"), Texts());
            ClickText("OK");
            ClickText("Cancel");
            Assert.Empty(Texts());
        }

        [Fact]
        public void PictureInfoShowsTitleAuthorAndCreditsWhoseLinkOpensTheUrl()
        {
            FreshHome();
            ClickItem("p02");
            ClickText("Picture info");
            Assert.Contains("Bars<LineStart/>by Placeholder art", Texts());
            Assert.Contains(Texts(), text => text.Contains("Three bars on a plain ground.<BreakLine/>Drawn with <Text><DisplayText>ImageMagick</DisplayText>"));
            var spy = Spy();
            try
            {
                ClickLink("forwardSignal(1,");
                // The credits link forwards signal 1, and the spy records the URL the game tries
                // to open.
                Assert.Equal(new[] { "OpenUrl https://imagemagick.org" }, spy.Calls);
            }
            finally
            {
                Unspy();
            }
            ClickText("OK");
            ClickText("Cancel");
            Assert.Empty(Texts());
        }

        [Fact]
        public void QuitToDesktopAsksFirstThenSavesTheProfileAndAsksTheGameToExitThroughTheGoodbyeScreen()
        {
            FreshHome();
            // what asking for a screen changes: put back afterwards, as the shared game goes on
            string screen = null, entryPoint = null;
            LinkedAction start = null;
            GameHarness.Run(game => (screen, entryPoint, start) = (GuiControls.ScreenData.Instance.ScreenName,
                GuiControls.ScreenData.Instance.ScriptEntryPoint, SysConfig.Main.ScreenStartLinkedActionAlt));
            // A save counts only when both the settings and the active profile exist.
            bool Saved() => SaveAndLoad.Exists("settings", "") && SaveAndLoad.Exists("active", "profile");
            var spy = Spy();
            try
            {
                ClickButton(SOLBETIX.Game.Menu.Controller.Begin);
                ClickText("Quit to desktop");
                ClickText("No");
                Assert.DoesNotContain("Quit the game?", Texts());
                // Answering No writes nothing and does not exit.
                GameHarness.Run(game => Assert.False(Saved()));
                Assert.Empty(spy.Calls);

                ClickText("Quit to desktop");
                ClickText("Yes");
                // Answering Yes saves, goes to the goodbye screen and asks to exit once.
                Assert.Equal(new[] { "DoExit" }, spy.Calls);
                GameHarness.Run(game =>
                {
                    Assert.Equal("goodbye", GuiControls.ScreenData.Instance.ScreenName);
                    Assert.True(Saved());
                });
            }
            finally
            {
                Unspy();
                GameHarness.Run(game => (GuiControls.ScreenData.Instance.ScreenName, GuiControls.ScreenData.Instance.ScriptEntryPoint,
                    SysConfig.Main.ScreenStartLinkedActionAlt) = (screen, entryPoint, start));
            }
            // After the state is restored, the main menu is still open and Resume closes it.
            ClickText("Resume");
            Assert.Empty(Texts());
        }

        [Fact]
        public void AboutTellsTheVersionOfTheProgramAndThePlatformItRunsOn()
        {
            FreshHome();
            ClickButton(SOLBETIX.Game.Menu.Controller.Begin);
            ClickText("About");
            // The About text names the program assembly's version and Linux, the platform these
            // tests run on.
            Assert.Contains(Texts(), text => text.Contains("Version " + typeof(Program).Assembly.GetName().Version + " (Linux)"));
            ClickText("OK");
            ClickText("Resume");
            Assert.Empty(Texts());
        }

        [Fact]
        public void MoreOptionsShowTheDesktopHelpAndResetTheProfileOnlyWhenConfirmed()
        {
            FreshHome();
            Solve("p01", 30);
            // Solving p01 reveals p04.
            Assert.Equal(new[] { "p01", "p02", "p04" }, Items());

            ClickButton(SOLBETIX.Game.Menu.Controller.Begin);
            ClickText("More options");
            ClickText("Help");
            Assert.Contains(Translated("tkeys.by_window.msgboxHelp.windowText.Linux"), Texts());
            ClickText("OK");
            ClickText("Reset profile");
            ClickText("Cancel");
            // Cancel keeps the profile, so the one solved picture stays in the gallery.
            GameHarness.Run(game => Assert.Equal(1, ActiveCollection.GetGalleryItemsCount()));

            ClickText("Reset profile");
            ClickText("Reset");
            Assert.Empty(Texts());
            // Reset goes back to the starting puzzles with no points, an empty gallery and no
            // saved game file.
            Assert.Equal(new[] { "p01", "p02" }, Items());
            GameHarness.Run(game =>
            {
                Assert.True(SOLBETIX.Game.HomeScreen.Controller.IsShown);
                Assert.Equal(0, ActiveCollection.GetExperiencePoints());
                Assert.Equal(0, ActiveCollection.GetGalleryItemsCount());
                Assert.False(SaveAndLoad.Exists("savegame.sav", "profile"));
            });
        }
    }
}
