using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrileDexManager;
using GameScriptHandler;
using GameScriptHandler.Modules;
using GuiCommons.LinkableAction;
using RalveTra;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The script modules ModulesMgr registers and the engine API of 007 behind them.
    /// </summary>
    [Collection("Engine")]
    public class ScriptModulesTests
    {
        public ScriptModulesTests()
        {
            ModulesMgr.Instance.RegisterModules();
        }

        /// <summary>
        /// Runs BrileDex code on a script thread of its own: a script thread's calls stack takes one caller at a time.
        /// </summary>
        private static VariableValue Run(string code, string returnType)
        {
            return ScriptCaller.Instance.Execute(code, returnType, CancellationToken.None, nameof(ScriptModulesTests));
        }

        /// <summary>
        /// "modules.x.f(type, ...)" for each function 007 registered more than once with the same parameter types.
        /// </summary>
        private static List<string> IdenticalSignatures(object space, string path)
        {
            var found = new List<string>();
            var type = space.GetType();
            foreach (DictionaryEntry function in (IDictionary)type.GetField("FunctionDetails").GetValue(space))
            {
                var signatures = ((IEnumerable)function.Value).Cast<object>()
                    .Where(details => ((Delegate)details.GetType().GetField("Proccessor").GetValue(details)).Method.DeclaringType.FullName.StartsWith("GameScriptHandler."))
                    .Select(details => (DocumentedParameter[])details.GetType().GetField("Parameters").GetValue(details))
                    .Select(parameters => $"{path}.{function.Key}({string.Join(", ", parameters.Select(p => p.ElementAttribute + " " + p.ElementType))})");
                found.AddRange(signatures.GroupBy(x => x).Where(g => g.Count() > 1).Select(g => g.Key));
            }
            foreach (DictionaryEntry child in (IDictionary)type.GetField("ChildNamespaces").GetValue(space))
            {
                found.AddRange(IdenticalSignatures(child.Value, path.Length == 0 ? (string)child.Key : path + "." + child.Key));
            }
            return found;
        }

        [Fact]
        public void EveryModuleIsRegisteredOnceAndScriptsGetTheirResults()
        {
            var root = typeof(Solver).GetField("_rootNamespace", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Solver.Instance);
            Assert.Empty(IdenticalSignatures(root, ""));

            Assert.Equal(2, Run("return modules.string.contains(\"abcabc\", \"bc\");", "int").CastToInt());
            Assert.Equal(2.6, Run("return modules.math.round(2.56, 1);", "double").CastToDouble(), 3);
            Assert.Equal(0, Run("return modules.random.pickOne(1);", "int").CastToInt());
            Run("modules.dyn.set(\"level\", \"7\");", "void");
            Assert.Equal("7", Run("return modules.dyn.get(\"level\");", "string").CastToString());
        }

        [Fact]
        public void ScriptsSaveCheckAndDeleteAFileInLocalStorage()
        {
            string previousFolder = LocalStorage.Root.LocalFolderForApplication;
            LocalStorage.Root.LocalFolderForApplication = Path.Combine(Path.GetTempPath(), "solbetix-modules-" + Guid.NewGuid().ToString("N"));
            try
            {
                GameData.Singleton.Instance.GameData.GameDataOps2 = new GameDataOps.SaveAndLoad2();

                Assert.True(Run("return modules.saveAndLoad.save(\"notes.txt\", \"tests\", \"hello\");", "bool").CastToBool());
                Assert.True(Run("return modules.saveAndLoad.exists(\"notes.txt\", \"tests\");", "bool").CastToBool());
                Assert.True(SaveAndLoad.Load("notes.txt", "tests", out string text));
                Assert.Equal("hello", text);
                Assert.True(Run("return modules.saveAndLoad.delete(\"notes.txt\", \"tests\");", "bool").CastToBool());
                Assert.False(SaveAndLoad.Exists("notes.txt", "tests"));
            }
            finally
            {
                if (Directory.Exists(LocalStorage.Root.LocalFolderForApplication))
                {
                    Directory.Delete(LocalStorage.Root.LocalFolderForApplication, true);
                }
                LocalStorage.Root.LocalFolderForApplication = previousFolder;
            }
        }

        [Fact]
        public void AsyncCallRunsItsLinkedActionOnAnotherThread()
        {
            int caller = Environment.CurrentManagedThreadId, runner = caller;
            using var done = new ManualResetEventSlim();
            Scripts.MakeAsyncCall(LinkedAction.FromAction((sender, id, parameters) =>
            {
                runner = Environment.CurrentManagedThreadId;
                done.Set();
            }));
            Assert.True(done.Wait(5000));
            Assert.NotEqual(caller, runner);
        }

        [Fact]
        public void ScriptSignalReachesTheSignalForwarder()
        {
            List<SimpleValue> signal = null;
            GameData.Singleton.Instance.GameData.SignalForwarder = LinkedAction.FromAction((sender, id, parameters) => signal = parameters);
            try
            {
                Run("modules.csforwarder.forwardSignal(12, \"level\", \"3\");", "void");
            }
            finally
            {
                GameData.Singleton.Instance.GameData.SignalForwarder = null;
            }
            Assert.Equal(new[] { "12", "level", "3" }, signal.Select(value => value.GetAsString()).ToArray());
            Assert.Equal(12, signal[0].GetAsInt());
        }
    }
}
