using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using CaliginePlayerBase.Core;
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
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        public static GBGameGL Game { get; private set; }

        static GameHarness()
        {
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
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            _work.Add(() =>
            {
                try
                {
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
                var platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
                var pollEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
                var threadWork = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading")
                    .GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                for (int i = 0; i < count; i++)
                {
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
            for (int i = 0; i < maxFrames; i++)
            {
                bool done = false;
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
                input.MousePressControl = "";
            }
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

        private static void Start()
        {
            LocalStorage.Root.LocalFolderForApplication = Path.Combine(Path.GetTempPath(), "solbetix-tests-" + Guid.NewGuid().ToString("N"));
            Game = SOLBETIX.Program.CreateGame();
            Game.RunOneFrame();
        }
    }
}
