/*
 * Tests that drive the harness game by frames and clicks through its loading, welcome and home
 * screens, reading sprites and on-screen texts from the "gui" and "dialogs" layers. Each test
 * first calls BeginAgain, or ToHome, which adds dismissing the welcome screen, so it starts from a
 * new player whatever earlier tests left behind. Game state is read and changed inside
 * GameHarness.Run callbacks, and values are passed out through captured locals. The helpers at the
 * end flatten controls into texts, sort the puzzle buttons by position and find the confirm
 * window's buttons by their translated captions.
 */
using System.IO;
using System.Linq;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data;
using SOLBETIX.Data.Queries;
using SkiaSharp;
using Xunit;
using static SOLBETIX.Tests.GameHarness;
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
        /// <summary>
        /// The scrollable panel that holds the puzzle buttons; PuzzleButtons and the second test
        /// find it by this name.
        /// </summary>
        private const string LIST = "Scrollable area - listview";
        /// <summary>
        /// Prefixes of translation keys; a full key appends a part name, such as CONFIRM +
        /// "btnNoText".
        /// </summary>
        private const string CONFIRM = "tkeys.by_window.msgboxConfirmPlayGame.";
        private const string BUTTONS = "tkeys.by_components.inPuzzleGameMenu1.buttons.";

        [Fact]
        public void TheGameStartsThroughItsLoadingAndWelcomeScreensToTheActiveCollectionsPuzzles()
        {
            BeginAgain();
            // Waits for the loading screen's BACKGROUND sprite, with 3000 as the limit given to
            // FramesUntil.
            GameHarness.FramesUntil(() => Sprite("BACKGROUND"), 3000);
            // the loading screen's title: the game's name, its version and the platform it runs on
            string title = "SOLBETIX " + typeof(Program).Assembly.GetName().Version + " (Linux)";
            GameHarness.FramesUntil(() => Texts(Components("gui")).Contains(title), 3000);

            GameHarness.FramesUntil(WelcomeShown, 3000);
            GameHarness.Run(game =>
            {
                // Once the welcome screen shows, both loading-screen sprites must be gone.
                Assert.False(Sprite("BACKGROUND") || Sprite("SWIPING_BAR"));
                Assert.Contains(Translator.Translate("tkeys.WelcomeScreen.HintText.Text"), Texts(Components("gui")));
            });

            GameHarness.Click(960, 540);
            GameHarness.FramesUntil(() => Game.HomeScreen.Controller.IsShown && !WelcomeShown());
            GameHarness.Run(game =>
            {
                // Buttons are sorted by Y and then by X, so p02 comes before p01; the locked p03
                // and p04 are left out.
                Assert.Equal(new[] { "p02", "p01" }, PuzzleButtons().Select(Key));
                Assert.Contains("Points: 0", Texts(Components("gui")));
            });
        }

        [Fact]
        public void TheWelcomeScreenTimingOutAsItIsClickedLoadsTheHomeScreenOnce()
        {
            BeginAgain();
            GameHarness.FramesUntil(WelcomeShown, 3000);

            GameHarness.Click(960, 540);
            // Forces the welcome screen's Terminate animation right after the click, so both ways
            // of leaving the screen fire together.
            GameHarness.Run(game => Game.WelcomeScreen.Views.WelcomeScreen.Animate(null, "Terminate", null));
            GameHarness.Frames(3);

            GameHarness.Run(game =>
            {
                Assert.False(WelcomeShown());
                // Single fails if both paths built the home screen's list, so it checks that the
                // screen was loaded only once.
                Assert.Single(Components("gui"), control => control.Name == LIST);
            });
        }

        [Fact]
        public void AListedPuzzleOpensItsConfirmWindowUntilCancelledWhileLockedOnesAreNotListed()
        {
            ToHome();
            Button p01 = null;
            // Run takes a lambda, so the button is assigned to the captured local to use it
            // outside.
            GameHarness.Run(game => p01 = PuzzleButtons().Single(button => Key(button) == "p01"));

            Click(p01);
            GameHarness.Run(game => Assert.Equal("p01", ActiveCollectionItem.GetKey()));
            // Only the title gets " #1", so a title translated as T is expected as "T #1"; the
            // list is sorted to match WindowTexts' order.
            var texts = new[] { CONFIRM + "windowTitle", CONFIRM + "btnYesText", CONFIRM + "btnNoText", BUTTONS + "showPuzzleInfo.text", BUTTONS + "bestTimes.text" }
                .Select(key => Translator.Translate(key) + (key.EndsWith("windowTitle") ? " #1" : ""));
            Assert.Equal(texts.OrderBy(text => text), WindowTexts());
            using (var skin = SKBitmap.Decode(Path.Combine(SysConfig.Main.DataFolder, "load_xxx.alvavio", "fancy", "dialog_background.png")))
            {
                // the window's face is the dialog skin's middle, left of its content
                var middle = skin.GetPixel(skin.Width / 2, skin.Height / 2);
                // Draws the only dialog panel onto a 1920 by 1080 surface and compares the pixel
                // at (248, 600) with the RGB of the skin's middle.
                GameHarness.Run(game => EngineDrawingTests.AssertColor(EngineDrawingTests.Draw(1920, 1080, Components("dialogs").OfType<Panel>().Single().Draw)
                    .At(248, 600), middle.Red, middle.Green, middle.Blue));
            }

            Click(WindowButton(CONFIRM + "btnNoText"));
            // After No, the dialogs layer holds no panel.
            GameHarness.Run(game => Assert.Null(Components("dialogs").OfType<Panel>().FirstOrDefault()));

            // the place a third puzzle would have: p03 needs 15 points, p04 a solved p01
            Click(p01, p01.Rectangle.Width);
            GameHarness.Run(game =>
            {
                Assert.Null(Components("dialogs").OfType<Panel>().FirstOrDefault());
                Assert.True(Game.HomeScreen.Controller.IsShown);
            });
        }

        [Fact]
        public void ASolvedPuzzleOffersACustomDifficultyWhenTheSettingsAllowIt()
        {
            ToHome();
            // The finally block calls ToHome, so the points and settings changed here are reset
            // even if an assertion fails.
            try
            {
                GameHarness.Run(game =>
                {
                    ActiveCollectionItem.SetKey("p01");
                    // Adds p01's first-solve points through the same controller a solved puzzle
                    // uses.
                    Game.PuzzleSolved.Controller.AddExp(ActiveCollectionItem.GetDesignersData().PointsOnFirstSolve);
                    DataManager.Instance.ProfileSettingsData.AllowCustomDifficulty = true;
                    // Clear and then Load rebuild the home screen, so its buttons reflect the new
                    // points and setting.
                    Game.HomeScreen.Controller.Clear(null, "", null);
                    Game.HomeScreen.Controller.Load(null, "", null);
                });
                GameHarness.Frames(2);
                Button p01 = null;
                GameHarness.Run(game =>
                {
                    // With p01's points added, p04 is now listed ahead of the other two.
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
            Home();
            GameHarness.Run(game =>
            {
                Game.HomeScreen.Controller.Clear(null, "", null);
                DataManager.Instance.DeleteProfile();
                // Writes an empty AllData, which drops any chosen difficulty level.
                ActiveDifficultyData.AllData.Write(new ActiveDifficultyData.AllData());
                // Evaluated last, so the start screen begins with the cleared screen and the
                // deleted profile.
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

        private static bool Sprite(string id)
        {
            return GuiControls.ScreenData.Instance.AllSprites.Sprites.ContainsKey(id);
        }

        private static bool WelcomeShown()
        {
            // Both the sprite and a "zone" control in the gui layer must be present; either one
            // alone does not count.
            return Sprite("WELCOME_SCREEN") && Components("gui").Any(control => control.Name == "zone");
        }

        private static string[] Texts(params IGuiControl[] controls)
        {
            // Only SimpleControls whose content is TextContent give text, and null texts are
            // dropped; with no such controls the array is empty.
            return controls.SelectMany(Walk).Select(control => ((control as SimpleControl)?.Content as TextContent)?.Text).Where(text => text != null).ToArray();
        }

        /// <summary>
        /// The home screen's puzzle buttons, in reading order.
        /// </summary>
        private static Button[] PuzzleButtons()
        {
            // Single throws if the list is missing or appears twice, and the cast throws if it is
            // not a ScrollablePanel.
            var list = (ScrollablePanel)Components("gui").Single(control => control.Name == LIST);
            // For buttons at (100,50), (0,50) and (0,200), the order is (0,50), (100,50), (0,200).
            return list.ApparentGuestContentDictionary.Values.Cast<Button>().OrderBy(button => button.Rectangle.Y).ThenBy(button => button.Rectangle.X).ToArray();
        }

        private static string Key(Button button)
        {
            // The first parameter of the button's linked action holds the puzzle key, such as
            // "p01".
            return button.LinkedActionAlt.ActionParameters[0].GetAsString();
        }

        /// <summary>
        /// The texts of the one window the dialogs layer shows, but its rich text, in alphabetical order.
        /// </summary>
        private static string[] WindowTexts()
        {
            string[] texts = null;
            // Texts starting with "<" count as rich text and are skipped; Single requires exactly
            // one panel in the dialogs layer.
            GameHarness.Run(game => texts = Texts(Components("dialogs").OfType<Panel>().Single()).Where(text => !text.StartsWith("<")).OrderBy(text => text).ToArray());
            return texts;
        }

        private static Button WindowButton(string key)
        {
            Button found = null;
            // The button is matched by its caption; Single throws if no button, or more than one,
            // shows the translated key.
            GameHarness.Run(game => found = Controls("dialogs").OfType<Button>()
                .Single(button => (button.Content as TextContent)?.Text == Translator.Translate(key)));
            return found;
        }
    }
}
