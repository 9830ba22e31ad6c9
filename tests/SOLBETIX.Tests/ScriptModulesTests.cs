/*
 * Runs xUnit tests against a running game through GameHarness. The tests check the script function
 * registry for duplicate signatures by reflection and run BrileDex snippets through ScriptCaller.
 * They also use GameHarness.Run, Frames and Click on the game to test workbench-built controls,
 * queued sync calls, background tasks, message boxes and sounds. Tests that switch the signal
 * forwarder, the active workbench or the active soundsbench switch them back before they end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrileDexManager;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using Microsoft.Xna.Framework.Audio;
using RalveTra;
using Xunit;
using AdvSound = GameScriptHandler.Modules.Soundsbench.AdvSound;
using Workbench = GameScriptHandler.Modules.Workbench;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The script modules ModulesMgr registers and the engine API of 007 behind them.
    /// </summary>
    [Collection("Engine")]
    public class ScriptModulesTests
    {
        /// <summary>
        /// Layer() uses this code, and the BrileDex script below repeats it as a literal that must
        /// match it.
        /// </summary>
        private const string LAYER = "top_gui";

        /// <summary>
        /// The game registers the script modules, and its extensions after them, as it starts.
        /// </summary>
        public ScriptModulesTests()
        {
            GameHarness.Run(game => { });
        }

        /// <summary>
        /// Runs BrileDex code on a script thread of its own: a script thread's calls stack takes one caller at a time.
        /// </summary>
        private static VariableValue Run(string code, string returnType)
        {
            // returnType names the BrileDex type the result is read as, and "void" is used for
            // none.
            return ScriptCaller.Instance.Execute(code, returnType, CancellationToken.None, nameof(ScriptModulesTests));
        }

        /// <summary>
        /// "modules.x.f(type, ...)" for each function 007 registered more than once with the same parameter types.
        /// </summary>
        private static List<string> IdenticalSignatures(object space, string path)
        {
            // FunctionDetails maps each function name to its overloads. Only overloads whose
            // Proccessor delegate is declared in a type under "GameScriptHandler." are compared,
            // and each one becomes a text signature.
            var found = new List<string>();
            var type = space.GetType();
            foreach (DictionaryEntry function in (IDictionary)type.GetField("FunctionDetails").GetValue(space))
            {
                var signatures = ((IEnumerable)function.Value).Cast<object>()
                    .Where(details => ((Delegate)details.GetType().GetField("Proccessor").GetValue(details)).Method.DeclaringType.FullName.StartsWith("GameScriptHandler."))
                    .Select(details => (DocumentedParameter[])details.GetType().GetField("Parameters").GetValue(details))
                    .Select(parameters => $"{path}.{function.Key}({string.Join(", ", parameters.Select(p => p.ElementAttribute + " " + p.ElementType))})");
                // A signature that occurs two or more times is reported once.
                found.AddRange(signatures.GroupBy(x => x).Where(g => g.Count() > 1).Select(g => g.Key));
            }
            foreach (DictionaryEntry child in (IDictionary)type.GetField("ChildNamespaces").GetValue(space))
            {
                // Paths are built from the namespace keys. A child "math" under the root gets the
                // path "math", and a child "ext" under that gets "math.ext".
                found.AddRange(IdenticalSignatures(child.Value, path.Length == 0 ? (string)child.Key : path + "." + child.Key));
            }
            return found;
        }

        [Fact]
        public void EveryModuleIsRegisteredOnceAndScriptsGetTheirResults()
        {
            // Solver keeps its root namespace in a private field, so the field is read by
            // reflection.
            var root = typeof(Solver).GetField("_rootNamespace", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Solver.Instance);
            Assert.Empty(IdenticalSignatures(root, ""));

            // The result counts occurrences: "bc" occurs twice in "abcabc".
            Assert.Equal(2, Run("return modules.string.contains(\"abcabc\", \"bc\");", "int").CastToInt());
            // The value is compared to three decimal places.
            Assert.Equal(2.6, Run("return modules.math.round(2.56, 1);", "double").CastToDouble(), 3);
            Assert.Equal(0, Run("return modules.random.pickOne(1);", "int").CastToInt());
            Run("modules.dyn.set(\"level\", \"7\");", "void");
            Assert.Equal("7", Run("return modules.dyn.get(\"level\");", "string").CastToString());
        }

        [Fact]
        public void AsyncCallRunsItsLinkedActionOnAnotherThread()
        {
            // runner starts equal to caller, so the NotEqual check only passes once the action has
            // stored its own thread id.
            int caller = Environment.CurrentManagedThreadId, runner = caller;
            using var done = new ManualResetEventSlim();
            Scripts.MakeAsyncCall(LinkedAction.FromAction((sender, id, parameters) =>
            {
                runner = Environment.CurrentManagedThreadId;
                done.Set();
            }));
            // Waits at most 5000 ms for the action to run.
            Assert.True(done.Wait(5000));
            Assert.NotEqual(caller, runner);
        }

        [Fact]
        public void ScriptSignalReachesTheSignalForwarder()
        {
            List<SimpleValue> signal = null;
            // The game's forwarder is saved here and restored in finally even if the script fails,
            // so later tests see it again.
            var gameForwarder = GameData.Singleton.Instance.GameData.SignalForwarder;
            GameData.Singleton.Instance.GameData.SignalForwarder = LinkedAction.FromAction((sender, id, parameters) => signal = parameters);
            try
            {
                Run("modules.csforwarder.forwardSignal(12, \"level\", \"3\");", "void");
            }
            finally
            {
                GameData.Singleton.Instance.GameData.SignalForwarder = gameForwarder;
            }
            // Every forwarded value is compared as a string, so 12 is expected as "12".
            Assert.Equal(new[] { "12", "level", "3" }, signal.Select(value => value.GetAsString()).ToArray());
        }

        private static GuiCommons.Types.LayerTypes.IScreenLayer Layer()
        {
            return GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(LAYER);
        }

        /// <summary>
        /// Clicks the middle of a control on the tests' layer.
        /// </summary>
        private static void ClickOn(string frameId)
        {
            int x = 0, y = 0;
            GameHarness.Run(game =>
            {
                var frame = Layer().GetComponent(frameId);
                // The centre of the frame is used. A frame with Left 700 and Width 200 gives x
                // 800.
                x = frame.Left + frame.Width / 2;
                y = frame.Top + frame.Height / 2;
            });
            // The frame is read inside GameHarness.Run, but the click is sent outside it.
            GameHarness.Click(x, y);
        }

        [Fact]
        public void TheEngineApiPlacesAWorkbenchsControlsOnALayerItsButtonActsWhenClickedAndClearEmptiesTheWorkbench()
        {
            GameHarness.Home();
            int clicks = 0;
            string label = null, text = null, button = null, previous = null;
            GameData.Workbench.CompositeBench bench = null;
            GameHarness.Run(game =>
            {
                previous = Workbench.Management.GetName();
                // previous holds the workbench that was active before, and it is activated again
                // near the end.
                Workbench.Management.Activate("WORKBENCH_ApiTest");
                bench = GameData.Singleton.Instance.GameData.WorkbenchManager.ActiveBench;
                label = Workbench.Frames.Label.CreateLabel(700, 400, EAnchorType.TopLeft, 400, 80, EFaceDrawingMethod.None, "ABSENT");
                text = Workbench.Content.Text.CreateText("Built by the API", Color.White, 0, 0, 0, 0, "DisplaySubTitle_RSO");
                Workbench.Frames.Helpers.Content(label, text);
                Workbench.Frames.Helpers.Place(label, LAYER);
                button = Workbench.Frames.Button.CreateButton(LinkedAction.FromAction((sender, id, parameters) => clicks++), true,
                    700, 600, EAnchorType.TopLeft, 200, 80, "fancy_button");
                Workbench.Frames.Helpers.Place(button, LAYER);
            });
            // One frame runs between placing the button and clicking it.
            GameHarness.Frames(1);
            ClickOn(button);
            Assert.Equal(1, clicks);

            GameHarness.Run(game =>
            {
                var layer = Layer();
                // The label shows the same content instance that the bench holds under the text
                // id.
                Assert.Same(bench.ContentBench.Get(text), layer.GetComponent(label).Content);
                Workbench.Frames.Helpers.Remove(label, LAYER);
                Workbench.Frames.Helpers.Remove(button, LAYER);
                Assert.False(layer.HasComponent(button));

                // previous is activated before the test bench is cleared, and the active name is
                // then checked to be previous again.
                Workbench.Management.Activate(previous);
                Workbench.Management.Clear("WORKBENCH_ApiTest");
                Assert.False(bench.HasContent());
                Assert.Equal(previous, Workbench.Management.GetName());
            });
        }

        [Fact]
        public void QueuedSyncCallsRunOnTheGameThreadOnceTheFrameThatSawThemIsDrawn()
        {
            GameHarness.Home();
            // 0 means the queued action has not run yet.
            int runner = 0, gameThread = 0;
            GameHarness.Run(game =>
            {
                gameThread = Environment.CurrentManagedThreadId;
                Scripts.QueueSyncCall(LinkedAction.FromAction((sender, id, parameters) => runner = Environment.CurrentManagedThreadId));
                Scripts.QueueSyncCall("modules.dyn.set(\"queued\", \"yes\");");
            });
            // After one frame neither queued call has run: runner is still 0 and the stored value
            // is still "".
            GameHarness.Frames(1);
            Assert.Equal(0, runner);
            Assert.Equal("", Run("return modules.dyn.get(\"queued\");", "string").CastToString());

            // After a second frame both calls have run, and the action ran on the thread that
            // queued it.
            GameHarness.Frames(1);
            Assert.Equal(gameThread, runner);
            Assert.Equal("yes", Run("return modules.dyn.get(\"queued\");", "string").CastToString());
        }

        [Fact]
        public void ABackgroundScriptCallIsRecordedByTheGameAndAScriptWaitsForIt()
        {
            GameHarness.Home();
            // The call returns a task id, which RunningTasks records at once.
            string task = ScriptCaller.Instance.ExecuteAsynchronuos("modules.dyn.set(\"background\", \"done\");",
                CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD).CastToString();
            Assert.True(GameData.Singleton.Instance.GameData.RunningTasks.ContainsKey(task));

            // Once the wait has finished, the task is no longer listed and its work is visible.
            Run("modules.script.wait(\"" + task + "\");", "void");
            Assert.False(GameData.Singleton.Instance.GameData.RunningTasks.ContainsKey(task));
            Assert.Equal("done", Run("return modules.dyn.get(\"background\");", "string").CastToString());
        }

        [Fact]
        public void AScriptBuildsControlsThroughTheModulesAndItsButtonRunsItsScriptWhenClicked()
        {
            GameHarness.Home();
            // The static counter lives in the loaded script. The button's action text calls
            // ":uitest:Clicked();", so it depends on the module name given to LoadFromContent.
            const string script = @"
[public] [static] int clicks = 0;
[public] [static] void Clicked() { clicks = clicks + 1; }
[public] [static] int Clicks() { return clicks; }
[public] [static] string Build() {
  string previous = modules.workbench.management.getName();
  modules.workbench.management.activate(""WORKBENCH_ScriptTest"");
  string label = modules.workbench.frames.label(700, 400, ""TopLeft"", 400, 80, ""None"", ""ABSENT"", 0f);
  modules.workbench.frames.content(label, modules.workbench.content.text(""Built by a script"", ""#FFFFFF"", 0, 0, 0, 0, ""Middle"", ""Center"", ""DisplaySubTitle_RSO""));
  modules.workbench.frames.place(label, ""top_gui"");
  modules.workbench.management.activate(previous);
  return label;
}
[public] [static] string Press() {
  return modules.ui.button(""Press"", """", "":uitest:Clicked();"", true, 700, 600, ""TopLeft"", ""fancy_button"", 300, 80, ""top_gui"");
}";
            string label = null, button = null;
            GameHarness.Run(game =>
            {
                // The name "uitest" is what the ":uitest:" prefixes below resolve to.
                ScriptCaller.Instance.LoadFromContent("uitest", script, CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD);
                label = ScriptCaller.Instance.Execute(":uitest:Build();", "string", CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD).CastToString();
                button = ScriptCaller.Instance.Execute(":uitest:Press();", "string", CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD).CastToString();
            });
            GameHarness.Frames(1);
            ClickOn(button);

            GameHarness.Run(game =>
            {
                Assert.Equal(1, ScriptCaller.Instance.Execute(":uitest:Clicks();", "int", CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD).CastToInt());
                var layer = Layer();
                Assert.Equal("Built by a script", ((GuiControls.Content.TextContent)layer.GetComponent(label).Content).Text);
                // The button is removed through the ui module and the label directly through the
                // layer.
                ScriptCaller.Instance.Execute("modules.ui.remove(\"" + button + "\", \"top_gui\");", CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD);
                layer.RemoveComponent(label);
                Assert.False(layer.HasComponent(button));
                Workbench.Management.Clear("WORKBENCH_ScriptTest");
            });
        }

        [Fact]
        public void AScriptsMessageBoxOpensOnADialogsLayerAndClosingItReleasesTheSinksOfAllItHolds()
        {
            GameHarness.Home();
            const string DIALOGS = "system_dialogs";
            // Pipeline keeps its registered sinks in a private dictionary keyed by sink name,
            // which is read here by reflection.
            var sinks = (IDictionary)typeof(GuiCommons.Messaging.Pipeline).GetField("_sinks", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(GuiCommons.Messaging.Pipeline.Instance);
            GameHarness.Run(game =>
            {
                Run("modules.message.yesno(\"\", \"\", \"Leave\", \"Leave now?\", \"" + DIALOGS + "\");", "void");
                // The dialogs layer must hold exactly one component, and it must be a YNForm.
                var form = Assert.IsType<GameControls.Modules2.Msgbox.YNForm>(GameHarness.Components(DIALOGS).Single());
                // the sinks of the scroll bars of the window's content area and of the scrollable panel in it
                var area = form.Dialog.ContentArea;
                // Each panel has two scroll bars with two sink names each, so every panel adds
                // four names.
                var held = area.ApparentGuestContentDictionary.Values.OfType<GuiControls.Controls.ScrollablePanel>().Append(area)
                    .SelectMany(panel => new[] { "_vScroll", "_hScroll" }.Select(field => typeof(GuiControls.Controls.ScrollablePanel)
                        .GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)))
                    .SelectMany(bar => new[] { "Sink_MouseDown_hnd", "Sink_MouseUp_hnd" }.Select(sink => (string)bar.GetType().GetProperty(sink).GetValue(bar)))
                    .ToList();
                Assert.NotEmpty(held);
                Assert.All(held, sink => Assert.True(sinks.Contains(sink)));

                // Closing the form must remove it from the layer and unregister every sink name
                // collected above.
                Run("modules.message.closeTopmost(\"" + DIALOGS + "\");", "void");
                Assert.Empty(GameHarness.Components(DIALOGS));
                Assert.All(held, sink => Assert.False(sinks.Contains(sink)));
            });
        }

        [Fact]
        public void ASoundOfTheActiveBenchPlaysPausesResumesFollowsTheBenchVolumeAndStops()
        {
            GameHarness.Home();
            const string CHANNEL = "TestChannel";
            int stops = 0;
            string previous = null;
            IDictionary sounds = null;
            // Reads the engine's sound instance for the test channel, and it only works once
            // sounds has been assigned.
            Engine3DMono.Types.CgSoundEffectInstance Sound() => (Engine3DMono.Types.CgSoundEffectInstance)sounds[CHANNEL];

            GameHarness.Run(game =>
            {
                // the engine's playing sound instances, by channel
                sounds = (IDictionary)typeof(Engine3DMono.Content.MyContentManager).GetField("_soundInstances", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(Engine3DMono.Singleton.Instance.ContentManager);
                var benches = GameData.Singleton.Instance.GameData.SoundsbenchManager;
                previous = benches.ActiveBenchName;
                // The "tests" bench is made active at volume 0.25, and the previously active bench
                // is restored at the end.
                benches.ActivateInstance("tests");
                AdvSound.SetBenchVolume(0.25f);
                AdvSound.AddSound(CHANNEL, SysConfig.Main.MainCM, SOLBETIX.Configuration.Sounds.SOUND_PUZZLE_SAVED,
                    1f, true, 0, LinkedAction.FromAction((sender, id, parameters) => stops++), 0);
            });
            GameHarness.Frames(1);
            float quiet = 0;
            GameHarness.Run(game =>
            {
                Assert.Equal(SoundState.Playing, Sound().State);
                // quiet is the volume at a bench volume of 0.25.
                quiet = Sound().Volume;
                AdvSound.PauseSound(CHANNEL);
                Assert.Equal(SoundState.Paused, Sound().State);
                AdvSound.ResumeSound(CHANNEL);
                Assert.Equal(SoundState.Playing, Sound().State);
                AdvSound.SetBenchVolume(0.5f);
            });
            GameHarness.Frames(1);
            GameHarness.Run(game =>
            {
                Assert.True(quiet > 0);
                // Doubling the bench volume to 0.5 must double the instance volume, for example
                // from 0.25 to 0.5, to three decimals.
                Assert.Equal(2 * quiet, Sound().Volume, 3);
                AdvSound.StopSound(CHANNEL, true);
                Assert.Equal(SoundState.Stopped, Sound().State);
            });
            // Two frames after the stop, the stop callback has fired exactly once and the channel
            // is gone from the engine's instances.
            GameHarness.Frames(2);
            GameHarness.Run(game =>
            {
                Assert.Equal(1, stops);
                Assert.False(sounds.Contains(CHANNEL));
                GameData.Singleton.Instance.GameData.SoundsbenchManager.ActivateInstance(previous);
            });
        }
    }
}
