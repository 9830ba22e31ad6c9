using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using CaliginePlayerBase.Core;
using GameScreen.Common.Layers;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using GuiControls.Content;
using GuiControls.Controls;
using GuiControls.Controls.AdvJigsawPuzzle;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.Data;
using SOLBETIX.Game;
using Xunit;

// The engine is full of singletons (scripts, screens, storage): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLBETIX.Tests
{
    /// <summary>
    /// One GBGameGL for all tests, made as Main makes it, on a thread of its own: MonoGame draws
    /// on the thread that made the game, and a process has one game. It runs frames only when a test asks.
    /// </summary>
    internal static class GameHarness
    {
        /// <summary>
        /// Work that the game thread runs one item at a time, in order. Add never blocks because
        /// the queue is unbounded.
        /// </summary>
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        public static GBGameGL Game { get; private set; }

        static GameHarness()
        {
            // A background thread, so it does not keep the test process alive. Nothing completes
            // the queue, so the loop just waits for more work.
            new Thread(() =>
            {
                foreach (var work in _work.GetConsumingEnumerable())
                {
                    work();
                }
            }) { IsBackground = true, Name = "game" }.Start();
        }

        /// <summary>
        /// Runs the action on the game's thread, starting the game first if it isn't yet.
        /// </summary>
        public static void Run(Action<GBGameGL> action)
        {
            // A failure is captured on the game thread and rethrown on the caller's thread with
            // its original stack, so the test fails where the action did.
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            // Run must not be called from inside an action: the nested work would wait behind the
            // running one forever.
            _work.Add(() =>
            {
                try
                {
                    // The first Run makes the game, and it does so on this thread, the one
                    // MonoGame then draws on.
                    if (Game == null)
                    {
                        Start();
                    }
                    action(Game);
                }
                catch (Exception e)
                {
                    failure = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    // done is set even when the action throws, so Wait always returns.
                    done.Set();
                }
            });
            done.Wait();
            failure?.Throw();
        }

        /// <summary>
        /// Runs whole frames as the game's loop does: the window system's events, then an update and a draw, then the
        /// work other threads left for this one (textures made while loading).
        /// </summary>
        public static void Frames(int count)
        {
            Run(game =>
            {
                // These are private MonoGame members reached by reflection; if a name changes,
                // this throws. RunOneFrame alone does not run them.
                var platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
                var pollEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
                var threadWork = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading")
                    .GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                for (int i = 0; i < count; i++)
                {
                    // Events come first, so keys pushed and resizes made before Frames are seen in
                    // the same frame.
                    pollEvents.Invoke(platform, null);
                    game.RunOneFrame();
                    threadWork.Invoke(null, null);
                }
            });
        }

        /// <summary>
        /// Runs frames until the condition holds, at most the given number.
        /// </summary>
        public static void FramesUntil(Func<bool> condition, int maxFrames = 600)
        {
            // The condition is checked before each frame: if it already holds, no frame runs.
            // After maxFrames frames the test fails.
            for (int i = 0; i < maxFrames; i++)
            {
                bool done = false;
                // The condition reads engine state, so it is evaluated on the game thread.
                Run(game => done = condition());
                if (done)
                {
                    return;
                }
                Frames(1);
            }
            Assert.Fail("the game did not get there in " + maxFrames + " frames");
        }

        /// <summary>
        /// A click of the left button at a point of the 1920x1080 screen, fed to the active screen as the game feeds
        /// the mouse each frame: an input pass with the button up, one with it down, one with it up again.
        /// </summary>
        public static void Click(int x, int y)
        {
            Run(game =>
            {
                // Up, down, up: the press and the release both come after a pass with the button
                // up, as they would across frames.
                foreach (bool pressed in new[] { false, true, false })
                {
                    Mouse(x, y, pressed, 0);
                }
            });
        }

        /// <summary>
        /// One input pass of the active screen with the mouse at a point of the 1920x1080 screen, its left button
        /// pressed or not, its wheel turned by the given amount (negative: down). Runs on the game's thread.
        /// </summary>
        public static void Mouse(int x, int y, bool pressed, int wheel)
        {
            var input = GuiCommons.Singleton.Instance.UserInputState;
            var released = GuiCommons.Input.EButtonState.Released;
            input.MouseState = new GuiCommons.Input.MouseState(x, y, wheel, pressed ? GuiCommons.Input.EButtonState.Pressed : released,
                released, released, released, released);
            if (!pressed)
            {
                // Cleared only on passes with the button up. The pass with it down keeps what the
                // pass before left.
                input.MousePressControl = "";
            }
            // The handled flags are reset each pass, so controls can take the input again as they
            // would in a new frame.
            input.MouseInputHandled = false;
            input.MouseWheelHandled = false;
            input.KeyboardInputHandled = false;
            var screens = (GameScreen.Screens.ScreenFlowManager)GuiControls.ScreenData.Instance.ScreenFlowManager;
            screens.UpdateBeforeInput();
            screens.ProcessInput();
            screens.UpdateAfterInput();
        }

        /// <summary>
        /// The program's files: archives and folders below the data folder.
        /// </summary>
        public static void SetStreamAccessor()
        {
            AlvavioReader.AlvavioReader.IOHelper = new CaligineBase.IOBase.FileSystemIOHelper();
            var accessor = new SmartStreamAccessor.SmartStreamAccessor();
            accessor.SetStreamAccessor(new AlvavioReader.StreamAccessor());
            Engine3DProxy.StreamReaders.Readers.SetStreamAccessor(accessor);
        }

        /// <summary>
        /// The home screen with nothing else open, whatever the game was at or the test before left: loading, the welcome
        /// screen, a board, the solved screen, windows, flyers.
        /// </summary>
        public static void Home()
        {
            // It waits up to 3000 frames for any of the three states it can clear: home, a board,
            // or the solved screen.
            FramesUntil(() => SOLBETIX.Game.HomeScreen.Controller.IsShown || Board() != null || Controls("gui").Any(IsAutoadvancer), 3000);
            Run(game =>
            {
                // Windows and flyers are closed whatever state the game is in.
                WindowDialog.ResetLayers();
                GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode("tips_and_flyers").ClearComponents();
                if (!SOLBETIX.Game.HomeScreen.Controller.IsShown)
                {
                    if (Board() != null)
                    {
                        // The board and the solved screen are cleared before the home screen is
                        // loaded again.
                        Calls.CallNow(SOLBETIX.Game.PuzzleBoard.Controller.Clear);
                    }
                    if (Controls("gui").Any(IsAutoadvancer))
                    {
                        Calls.CallNow(SOLBETIX.Game.PuzzleSolved.Controller.Clear);
                    }
                    Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Clear);
                    Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Load);
                }
            });
            // One frame so that the home screen is laid out and drawn before the test reads it.
            Frames(1);
        }

        /// <summary>
        /// A new player on the home screen, nothing else open.
        /// </summary>
        public static void FreshHome()
        {
            Home();
            Run(game =>
            {
                DataManager.Instance.DeleteProfile();
                DataManager.Instance.LoadAtStartup();
                Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Clear);
                Calls.CallNow(SOLBETIX.Game.HomeScreen.Controller.Load);
            });
            Frames(1);
        }

        /// <summary>
        /// A key pressed and let go, as the window system tells the game, each followed by the given frames.
        /// </summary>
        public static void Key(int sdlKey, int frames = 2)
        {
            // The events are pushed from this thread and read by the frames that follow.
            GameClassTests.Push(GameClassTests.SDL_KEYDOWN, sdlKey);
            Frames(frames);
            GameClassTests.Push(GameClassTests.SDL_KEYUP, sdlKey);
            Frames(frames);
        }

        /// <summary>
        /// The controls of a layer of the active screen, the nearest (smallest ZIndex) first; none where it has no such layer.
        /// </summary>
        public static IGuiControl[] Components(string layer)
        {
            var screen = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen;
            if (!screen.GetAllLayerCodes().Contains(layer))
            {
                return new IGuiControl[0];
            }
            // The layer keeps its controls in a private dictionary, which has no order, so they
            // are sorted by ZIndex.
            var components = (ConcurrentDictionary<string, IGuiControl>)typeof(BaseLayer).GetField("_components", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(screen.GetLayerByCode(layer));
            return components.Values.OrderBy(c => c.ZIndex).ToArray();
        }

        /// <summary>
        /// The control and all it holds, each before what it holds.
        /// </summary>
        public static IEnumerable<IGuiControl> Walk(IGuiControl control)
        {
            // Only panels hold other controls. The walk lists each control before its guests,
            // depth first.
            var guests = (control as IPanel)?.ApparentGuestContentDictionary?.Values ?? Enumerable.Empty<IGuiControl>();
            return new[] { control }.Concat(guests.SelectMany(Walk));
        }

        /// <summary>
        /// The controls of a layer of the active screen and all they hold, the nearest first.
        /// </summary>
        public static List<IGuiControl> Controls(string layer)
        {
            return Components(layer).SelectMany(Walk).ToList();
        }

        /// <summary>
        /// The text a control shows, or "".
        /// </summary>
        public static string Text(IGuiControl control)
        {
            var content = (control as SimpleControl)?.Content;
            return (content as TextContent)?.Text ?? (content as IconAndText)?.Text?.Text ?? "";
        }

        /// <summary>
        /// The texts of the open windows, but empty ones.
        /// </summary>
        public static List<string> Texts()
        {
            List<string> texts = null;
            Run(game => texts = Controls("dialogs").Select(Text).Where(text => text != "").ToList());
            return texts;
        }

        /// <summary>
        /// The puzzles listed on the home screen, by key.
        /// </summary>
        public static List<string> Items()
        {
            List<string> items = null;
            // A home screen item is a control whose action calls a method named ButtonClicked,
            // with the item key as its first parameter.
            Run(game => items = Controls("gui").Select(c => (c as IFrameControl)?.LinkedActionAlt)
                .Where(action => action?.ActionCall?.Method.Name == "ButtonClicked")
                .Select(action => action.ActionParameters[0].GetAsString()).OrderBy(key => key).ToList());
            return items;
        }

        /// <summary>
        /// The puzzle board the gui layer shows, if any.
        /// </summary>
        public static PuzzleBoard Board()
        {
            // SingleOrDefault throws if the layer ever holds two boards.
            return Controls("gui").OfType<PuzzleBoard>().SingleOrDefault();
        }

        /// <summary>
        /// Whether the control is the solved screen's, whose clicks go on.
        /// </summary>
        public static bool IsAutoadvancer(IGuiControl control)
        {
            return (control as IFrameControl)?.LinkedActionAlt?.ActionCall?.Method.Name == nameof(SOLBETIX.Game.PuzzleSolved.Controller.OnAutoadvance);
        }

        /// <summary>
        /// Clicks the middle of the nearest control of the layer that matches and can be seen there, then runs a frame.
        /// </summary>
        public static void ClickOn(Func<IGuiControl, bool> match, string layer = "dialogs")
        {
            int x = 0, y = 0;
            // Assert.Contains stops at the first match that passes, so x and y are those of the
            // nearest matching control whose middle is in sight. If none passes, the assertion
            // fails.
            Run(game => Assert.Contains(Controls(layer).Where(match), control =>
            {
                var viewport = control.ParentViewport;
                // The control's rectangle is in its viewport's coordinates; the slide moves it to
                // the screen point.
                x = control.Rectangle.X + viewport.XSlide + control.Rectangle.Width / 2;
                y = control.Rectangle.Y + viewport.YSlide + control.Rectangle.Height / 2;
                return viewport.Viewport.Contains(x, y);
            }));
            Click(x, y);
            Frames(1);
        }

        /// <summary>
        /// Clicks the control of an open window that shows the text.
        /// </summary>
        public static void ClickText(string text)
        {
            ClickOn(control => Text(control) == text);
        }

        /// <summary>
        /// Clicks the control of the gui layer that calls the action: a button of the home screen's toolbars, the board's menu.
        /// </summary>
        public static void ClickButton(Action<object, string, List<SimpleValue>> action)
        {
            ClickOn(control => (control as IFrameControl)?.LinkedActionAlt?.ActionCall?.Method == action.Method, "gui");
        }

        /// <summary>
        /// Clicks a puzzle listed on the home screen, by key.
        /// </summary>
        public static void ClickItem(string key)
        {
            ClickOn(control => (control as IFrameControl)?.LinkedActionAlt?.ActionParameters?.FirstOrDefault()?.GetAsString() == key, "gui");
        }

        /// <summary>
        /// A click in the middle of the control, or as far to its right as given, and the two frames that follow it.
        /// </summary>
        public static void Click(IGuiControl control, int right = 0)
        {
            var place = InSight(control);
            Click(place.X + place.Width / 2 + right, place.Y + place.Height / 2);
            Frames(2);
        }

        /// <summary>
        /// Where the control is on the screen, its container's wheel turned first until it is all in sight.
        /// </summary>
        public static Rectangle InSight(IGuiControl control)
        {
            // Each turn scrolls by 1000 toward the control, at most 50 turns before the test
            // fails.
            for (int turns = 0; ; turns++)
            {
                Rectangle place = default, sight = default;
                Run(game =>
                {
                    var view = control.ParentViewport;
                    place = new Rectangle(control.Rectangle.X + view.XSlide, control.Rectangle.Y + view.YSlide, control.Rectangle.Width, control.Rectangle.Height);
                    sight = view.Viewport;
                });
                // Both the first and the last pixel corner must lie inside, so the whole control
                // is in sight.
                if (sight.Contains(place.X, place.Y) && sight.Contains(place.X + place.Width - 1, place.Y + place.Height - 1))
                {
                    return place;
                }
                Assert.True(turns < 50, "out of sight: " + place);
                int x = sight.X + sight.Width / 2, y = sight.Y + sight.Height / 2;
                // The wheel is turned with the mouse in the middle of the view, so this container
                // gets it. Positive scrolls up, toward a control above the view.
                Run(game => Mouse(x, y, false, place.Y < sight.Y ? 1000 : -1000));
                Frames(1);
            }
        }

        private static void Start()
        {
            // A new, empty folder is set before the game is made, so the game starts with no saved
            // profile.
            LocalStorage.Root.LocalFolderForApplication = Path.Combine(Path.GetTempPath(), "solbetix-tests-" + Guid.NewGuid().ToString("N"));
            Game = SOLBETIX.Program.CreateGame();
            // One frame starts the game; tests wait for what they need with FramesUntil.
            Game.RunOneFrame();
        }
    }
}
