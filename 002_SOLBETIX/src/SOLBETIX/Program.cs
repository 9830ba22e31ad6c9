using CaliginePlayerBase.Core;
using CaliginePlayerBase.Core.GBGames;
using GuiCommons;
using GuiCommons.LinkableAction;
using System;
using System.Collections.Generic;
using System.IO;

namespace SOLBETIX
{
    /// <summary>
    /// Entry point of the game.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the desktop game from the content folder beside the program.
        /// </summary>
        public static void Main()
        {
            // The using block disposes the game once Run returns.
            using (var game = CreateGame())
            {
                game.Run();
            }
        }

        /// <summary>
        /// The game as the engine expects it: the data folder and its archives, the window title, the main content
        /// manager, Begin as the start of the first screen, the version, platform and loading title, the cutter, and the
        /// puzzle and clock extensions.
        /// </summary>
        public static GBGameGL CreateGame()
        {
            // The path is resolved against the program's base directory, not the working
            // directory, so content is found however the program is started.
            SysConfig.Main.DataFolder = Path.Combine(AppContext.BaseDirectory, "content");
            SysConfig.Main.WindowTitle = "SOLBETIX";
            SysConfig.Main.MainCM = "main";
            // The engine starts the first screen through Begin, which hands straight over to the
            // preloader.
            SysConfig.Main.ScreenStartLinkedActionAlt = LinkedAction.FromAction(Begin);
            Configuration.Strings.EXE_VERSION_NUMBER = typeof(Program).Assembly.GetName().Version.ToString();
            // The {0} and {1} placeholders stay in place for later formatting, giving "SOLBETIX
            // {0} ({1})".
            Configuration.Strings.WHILE_LOADING_AT_STARTUP__MAIN_TEXT_TEMPLATE = SysConfig.Main.WindowTitle + " {0} ({1})";

            // Wires the readers together: the Alvavio reader gets file-system IO, and its accessor
            // is wrapped in the smart accessor, which becomes the engine's stream source.
            AlvavioReader.AlvavioReader.IOHelper = new CaligineBase.IOBase.FileSystemIOHelper();
            var streamAccessor = new SmartStreamAccessor.SmartStreamAccessor();
            streamAccessor.SetStreamAccessor(new AlvavioReader.StreamAccessor());
            Engine3DProxy.StreamReaders.Readers.SetStreamAccessor(streamAccessor);

            Extension.Accessor.PuzzleCutterExtension = new SOLBETIXAndroidEx.PuzzleCutterExtension();

            var game = new GBGameGL { Settings = new UserSettings() };
            // The platform name comes from the game object, so it can only be set after GBGameGL
            // exists.
            Configuration.Strings.EXE_PLATFORM = game.GetOSName();
            game.AddBrileDexExtension(new AdvJigsawPuzzle.Registar());
            game.AddBrileDexExtension(new ClockContent.CountUpClock.Registar());
            return game;
        }

        /// <summary>
        /// The entry point of the game.
        /// </summary>
        /// <param name="caller">
        /// Should be the onject that calls this Begin() method. As this point
        /// in the game, this must exonentially be the Platform3.ScreenBuilder.
        /// We should not need to call this Begin() method no where else in the
        /// game.
        /// </param>
        /// <param name="linkedActionIdentifier">
        /// For explanantion, refer to the IRequestableRepository.AddRequestor().
        /// </param>
        /// <param name="parameters">
        /// For explanantion, refer to the IRequestableRepository.AddRequestor().
        /// </param>
        public static void Begin(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            SOLBETIX.Game.Preloader.Controller.Begin(caller, linkedActionIdentifier, parameters);
        }
    }
}
