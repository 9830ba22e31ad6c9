/*
 * Exercises two game-data services outside the game loop. SaveAndLoad writes, finds, reads and
 * deletes text files and streams under the savegames folder of a temporary local storage root,
 * which is restored and removed afterwards. A SoundsbenchManager keeps one bench per instance name
 * and reports a stopped sound's linked action only after its configured delay has passed through
 * successive UpdateAll frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameData;
using GameData.SoundsBench;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using Xunit;

namespace SOLBETIX.Tests
{
    [Collection("Engine")]
    public class GameDataTests
    {
        [Fact]
        public void ModulesSaveAndLoadSavesChecksLoadsAndDeletesFilesAndStreamsInLocalStorage()
        {
            string previousFolder = LocalStorage.Root.LocalFolderForApplication;
            string folder = Path.Combine(Path.GetTempPath(), "solbetix-tests-" + Guid.NewGuid().ToString("N"));
            LocalStorage.Root.LocalFolderForApplication = folder;
            try
            {
                // The SaveAndLoad2 operations are installed first; the savegames folder they
                // report must then lie under the temporary root.
                GameData.Singleton.Instance.GameData.GameDataOps2 = new GameDataOps.SaveAndLoad2();
                IGameDataOps2 ops = GameData.Singleton.Instance.GameData.GameDataOps2;

                Assert.True(SaveAndLoad.Save("settings.json", "", "{\"MusicVolume\":40}"));
                // The slash-separated folder argument becomes nested directories,
                // alice/set1/collection1, under the savegames folder.
                Assert.True(SaveAndLoad.SaveStream("puzzle01", "alice/set1/collection1", new MemoryStream(new byte[] { 1, 2, 3 })));

                string savegames = ops.GetSavegamesFolder();
                Assert.StartsWith(folder, savegames);
                // Only settings.json sits directly in the savegames folder, since the stream went
                // into the nested folders.
                Assert.Equal(new[] { "settings.json" },
                    Directory.GetFiles(savegames).Select(file => Path.GetFileName(file)).ToArray());
                Assert.Equal(new[] { "puzzle01" },
                    Directory.GetFiles(Path.Combine(savegames, "alice", "set1", "collection1")).Select(file => Path.GetFileName(file)).ToArray());
                Assert.True(SaveAndLoad.Exists("puzzle01", "alice/set1/collection1"));
                Assert.False(SaveAndLoad.Exists("puzzle02", "alice/set1/collection1"));

                Assert.True(SaveAndLoad.Load("settings.json", "", out string settings));
                Assert.Equal("{\"MusicVolume\":40}", settings);
                Assert.True(SaveAndLoad.LoadStream("puzzle01", "alice/set1/collection1", out MemoryStream puzzle));
                Assert.Equal(new byte[] { 1, 2, 3 }, puzzle.ToArray());
                // Loading a stream that was never saved returns false rather than throwing.
                Assert.False(SaveAndLoad.LoadStream("puzzle02", "alice/set1/collection1", out _));

                Assert.True(SaveAndLoad.DeleteFile("settings.json", ""));
                Assert.False(SaveAndLoad.Load("settings.json", "", out _));
                // Deleting the top folder removes the whole tree, so the stream saved under it can
                // no longer be loaded.
                Assert.True(SaveAndLoad.DeleteFolder("alice"));
                Assert.False(Directory.Exists(Path.Combine(savegames, "alice")));
                Assert.False(SaveAndLoad.LoadStream("puzzle01", "alice/set1/collection1", out _));
            }
            finally
            {
                LocalStorage.Root.LocalFolderForApplication = previousFolder;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void SoundStoppedBeforeItsStartFiresItsLinkedActionAfterTheDelayOnItsOwnBench()
        {
            var manager = new SoundsbenchManager();
            var action = LinkedAction.FromAction((sender, id, parameters) => { });

            // Activating a name creates or reuses its bench; switching to "" and "sfx" and back to
            // "music" must give the same bench instance.
            manager.ActivateInstance("music");
            CompositeBench music = manager.ActiveBench;
            // The sound is added with 1000 ms and 150 ms values and the action that must later
            // come back from GetLinkedActions.
            music.Bench.AddSound("BackgroundMusicChannel", "main", "song", 1f, false, 1000, action, 150);
            manager.ActivateInstance("");
            manager.ActivateInstance("sfx");
            manager.ActivateInstance("music");
            Assert.Same(music, manager.ActiveBench);

            // 1 s before the start: a 100 ms frame plays nothing and fires nothing.
            GuiCommons.Singleton.Instance.UserInputState.GameTime = new GuiCommons.Input.GameTime
            {
                ElapsedGameTime = TimeSpan.FromMilliseconds(100)
            };
            // Every UpdateAll advances by the 100 ms set above, since the game time is not changed
            // again.
            manager.UpdateAll();
            manager.GetLinkedActions(out List<string> scripts, out List<LinkedAction> actions);
            Assert.Empty(scripts);
            Assert.Empty(actions);

            // Stopped before it started: the linked action is due 150 ms later, i.e. on the second frame.
            manager.ActiveBench.Bench.Stop("BackgroundMusicChannel", true);
            manager.UpdateAll();
            manager.GetLinkedActions(out scripts, out actions);
            Assert.Empty(actions);

            manager.UpdateAll();
            manager.GetLinkedActions(out scripts, out actions);
            Assert.Empty(scripts);
            // The action returned is the very instance passed to AddSound, and it is reported
            // exactly once.
            Assert.Same(action, Assert.Single(actions));
        }
    }
}
