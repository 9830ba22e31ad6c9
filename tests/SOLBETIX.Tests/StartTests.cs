using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameScreen.Common.Layers;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using SkiaSharp;
using Xunit;
using ActiveDifficultyData = SOLBETIX.Data.Serializable.ActiveDifficultyData;
using Button = GuiControls.Controls.Button;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The program's start (002): the loading screen, the welcome screen, the home screen and its puzzles' confirm window,
    /// in the harness game begun again for a new player.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        private const string LIST = "Scrollable area - listview";
        private const string CONFIRM = "tkeys.by_window.msgboxConfirmPlayGame.";
        private const string BUTTONS = "tkeys.by_components.inPuzzleGameMenu1.buttons.";

        [Fact]
        public void TheGameStartsThroughItsLoadingAndWelcomeScreensToTheActiveCollectionsPuzzles()
        {
            BeginAgain();
            GameHarness.FramesUntil(() => Sprite("BACKGROUND"), 3000);

            GameHarness.FramesUntil(WelcomeShown, 3000);
            GameHarness.Run(game =>
            {
                Assert.False(Sprite("BACKGROUND") || Sprite("SWIPING_BAR"));
                Assert.Contains(Translator.Translate("tkeys.WelcomeScreen.HintText.Text"), Texts(Controls("gui")));
            });

            GameHarness.Click(960, 540);
            GameHarness.FramesUntil(() => Game.HomeScreen.Controller.IsShown && !WelcomeShown());
            GameHarness.Run(game =>
            {
                Assert.Equal(new[] { "p02", "p01" }, PuzzleButtons().Select(Key));
                Assert.Contains("Points: 0", Texts(Controls("gui")));
            });
        }

        [Fact]
        public void TheWelcomeScreenTimingOutAsItIsClickedLoadsTheHomeScreenOnce()
        {
            BeginAgain();
            GameHarness.FramesUntil(WelcomeShown, 3000);

            GameHarness.Click(960, 540);
            GameHarness.Run(game => Game.WelcomeScreen.Views.WelcomeScreen.Animate(null, "Terminate", null));
            GameHarness.Frames(3);

            GameHarness.Run(game =>
            {
                Assert.False(WelcomeShown());
                Assert.Single(Controls("gui"), control => control.Name == LIST);
            });
        }

        [Fact]
        public void AListedPuzzleOpensItsConfirmWindowUntilCancelledWhileLockedOnesAreNotListed()
        {
            ToHome();
            Button p01 = null;
            GameHarness.Run(game => p01 = PuzzleButtons().Single(button => Key(button) == "p01"));

            Click(p01);
            GameHarness.Run(game => Assert.Equal("p01", ActiveCollectionItem.GetKey()));
            var texts = new[] { CONFIRM + "windowTitle", CONFIRM + "btnYesText", CONFIRM + "btnNoText", BUTTONS + "showPuzzleInfo.text", BUTTONS + "bestTimes.text" }
                .Select(key => Translator.Translate(key) + (key.EndsWith("windowTitle") ? " #1" : ""));
            Assert.Equal(texts.OrderBy(text => text), WindowTexts());
            using (var skin = SKBitmap.Decode(Path.Combine(SysConfig.Main.DataFolder, "load_xxx.alvavio", "fancy", "dialog_background.png")))
            {
                // the window's face is the dialog skin's middle, left of its content
                var middle = skin.GetPixel(skin.Width / 2, skin.Height / 2);
                GameHarness.Run(game => EngineDrawingTests.AssertColor(EngineDrawingTests.Draw(1920, 1080, Controls("dialogs").OfType<Panel>().Single().Draw)
                    .At(248, 600), middle.Red, middle.Green, middle.Blue));
            }

            Click(WindowButton(CONFIRM + "btnNoText"));
            GameHarness.Run(game => Assert.Null(Controls("dialogs").OfType<Panel>().FirstOrDefault()));

            // the place a third puzzle would have: p03 needs 15 points, p04 a solved p01
            Click(p01, p01.Rectangle.Width);
            GameHarness.Run(game =>
            {
                Assert.Null(Controls("dialogs").OfType<Panel>().FirstOrDefault());
                Assert.True(Game.HomeScreen.Controller.IsShown);
            });
        }

        [Fact]
        public void ASolvedPuzzleOffersACustomDifficultyWhenTheSettingsAllowIt()
        {
            ToHome();
            try
            {
                GameHarness.Run(game =>
                {
                    ActiveCollectionItem.SetKey("p01");
                    Game.PuzzleSolved.Controller.AddExp(ActiveCollectionItem.GetDesignersData().PointsOnFirstSolve);
                    DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty = true;
                    Game.HomeScreen.Controller.Clear(null, "", null);
                    Game.HomeScreen.Controller.Load(null, "", null);
                });
                GameHarness.Frames(2);
                Button p01 = null;
                GameHarness.Run(game =>
                {
                    Assert.Equal(new[] { "p04", "p02", "p01" }, PuzzleButtons().Select(Key));
                    p01 = PuzzleButtons().Single(button => Key(button) == "p01");
                });

                Click(p01);
                Assert.Contains(Translator.Translate(BUTTONS + "customDifficulty.text"), WindowTexts());
                Click(WindowButton(CONFIRM + "btnNoText"));
            }
            finally
            {
                ToHome();
            }
        }

        /// <summary>
        /// The program begun again as the engine begins it on its first screen, for a new player: the home screen left as
        /// a puzzle's start leaves it, the profile and the difficulty level gone.
        /// </summary>
        private static void BeginAgain()
        {
            GameHarness.FramesUntil(() => Game.HomeScreen.Controller.IsShown, 3000);
            GameHarness.Run(game =>
            {
                Game.HomeScreen.Controller.Clear(null, "", null);
                DataManager.Instance.DeleteProfile();
                ActiveDifficultyData.AllData.Write(new ActiveDifficultyData.AllData());
                LinkedAction.Evaluate(SysConfig.Main.ScreenStartLinkedActionAlt);
            });
        }

        /// <summary>
        /// The home screen of a new player, its welcome screen clicked away.
        /// </summary>
        private static void ToHome()
        {
            BeginAgain();
            GameHarness.FramesUntil(WelcomeShown, 3000);
            GameHarness.Click(960, 540);
            GameHarness.FramesUntil(() => Game.HomeScreen.Controller.IsShown && !WelcomeShown());
        }

        /// <summary>
        /// A click in the middle of the control, or as far to its right as given, and the frames that follow it.
        /// </summary>
        private static void Click(SimpleControl control, int right = 0)
        {
            Rectangle place = default;
            GameHarness.Run(game => place = control.Rectangle);
            GameHarness.Click(place.X + place.Width / 2 + right, place.Y + place.Height / 2);
            GameHarness.Frames(2);
        }

        private static bool Sprite(string id)
        {
            return GuiControls.ScreenData.Instance.AllSprites.Sprites.ContainsKey(id);
        }

        private static bool WelcomeShown()
        {
            return Sprite("WELCOME_SCREEN") && Controls("gui").Any(control => control.Name == "zone");
        }

        /// <summary>
        /// The controls a layer of the active screen shows (none before the game defines its layers).
        /// </summary>
        private static IGuiControl[] Controls(string layerCode)
        {
            var screen = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen;
            if (!screen.GetAllLayerCodes().Contains(layerCode))
            {
                return new IGuiControl[0];
            }
            var components = typeof(BaseLayer).GetField("_components", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((ConcurrentDictionary<string, IGuiControl>)components.GetValue(screen.GetLayerByCode(layerCode))).Values.ToArray();
        }

        /// <summary>
        /// The controls and all they hold.
        /// </summary>
        private static IEnumerable<IGuiControl> All(IEnumerable<IGuiControl> controls)
        {
            foreach (var control in controls)
            {
                yield return control;
                var guests = (control as ScrollablePanel)?.ApparentGuestContentDictionary ?? (control as Panel)?.GuestContentDictionary;
                foreach (var guest in All(guests?.Values ?? Enumerable.Empty<IGuiControl>()))
                {
                    yield return guest;
                }
            }
        }

        private static string[] Texts(params IGuiControl[] controls)
        {
            return All(controls).Select(control => ((control as SimpleControl)?.Content as TextContent)?.Text).Where(text => text != null).ToArray();
        }

        /// <summary>
        /// The home screen's puzzle buttons, in reading order.
        /// </summary>
        private static Button[] PuzzleButtons()
        {
            var list = (ScrollablePanel)Controls("gui").Single(control => control.Name == LIST);
            return list.ApparentGuestContentDictionary.Values.Cast<Button>().OrderBy(button => button.Rectangle.Y).ThenBy(button => button.Rectangle.X).ToArray();
        }

        private static string Key(Button button)
        {
            return button.LinkedActionAlt.ActionParameters[0].GetAsString();
        }

        /// <summary>
        /// The texts of the one window the dialogs layer shows, but its rich text, in alphabetical order.
        /// </summary>
        private static string[] WindowTexts()
        {
            string[] texts = null;
            GameHarness.Run(game => texts = Texts(Controls("dialogs").OfType<Panel>().Single()).Where(text => !text.StartsWith("<")).OrderBy(text => text).ToArray());
            return texts;
        }

        private static Button WindowButton(string key)
        {
            Button found = null;
            GameHarness.Run(game => found = All(Controls("dialogs")).OfType<Button>()
                .Single(button => (button.Content as TextContent)?.Text == Translator.Translate(key)));
            return found;
        }
    }
}
