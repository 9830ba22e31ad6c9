/*
 * Runs whole scripts through the script caller. Each test gets the scripts written as files into
 * its own temp data folder; the constructor sets this up and Dispose tears it down. The tests
 * cover includes, constructors, properties, loops, exceptions, overloads, calls to registered C#
 * functions, background calls, and the errors for bad syntax or unmatched calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using BrileDex;
using BrileDex.Exceptions;
using BrileDexManager;
using RalveTra;
using Xunit;

namespace SOLBETIX.Tests
{
    public class BrileDexTests : IDisposable
    {
        /// <summary>
        /// The keys are script ids: a call names one between colons, as in :bdx_add:Add, and an
        /// #include names one in quotes. bdx_bad lacks a closing parenthesis.
        /// </summary>
        private static readonly Dictionary<string, string> Scripts = new Dictionary<string, string>
        {
            ["bdx_add"] = "[public] [static] int Add(int a, int b) { return a + b; }",
            ["bdx_lib"] = "[public] [static] int Twice(int x) { return x * 2; }",
            ["bdx_prog"] = @"#include ""bdx_lib"";
[public] [static] int counter = 0;
[public] [static] void Constructor() { counter = 10; }
[public] [static] property int Value { get { return counter; } set { counter = value; } }
[public] [static] int Run() {
  List<int> items = new List<int>();
  for (int i = 0; i < 5; i++) { items.Add(i); }
  int sum = 0;
  int j = 0;
  while (j < items.Count()) { if (items[j] % 2 == 0) { sum = sum + items[j]; } j++; }
  try { throw new Exception(""boom""); } catch (Exception ex) { if (ex.Message == ""boom"") { sum = sum + 100; } }
  Value = Value + sum;
  return Value + Twice(1);
}",
            ["bdx_store"] = "[public] [static] int stored = 0; [public] [static] void Store(int v) { stored = v; } [public] [static] int Get() { return stored; }",
            ["bdx_flow"] = @"[public] [static] int Pick(int a) { return a; }
[public] [static] int Pick(int a, int b = 3) { return a + b; }
[public] [static] int Finally() { int x = 1; try { return 5; } finally { x = 2; } return 7; }
[public] [static] int Step() { int i = 0; if (i++ < 5) { return i; } return 0; }
[public] [static] int Nested() { List<List<int>> rows = new List<List<int>>(); rows.Add(new List<int>()); return rows.Count(); }",
            ["bdx_bad"] = "[public] [static] int Add(int a, int b) { return (a + b; }",
        };

        private readonly string _folder = Path.Combine(Path.GetTempPath(), "solbetix-scripts-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the data folder
        /// before the constructor replaces it. Dispose puts it back.
        /// </summary>
        private readonly string _previousFolder = SysConfig.Main.DataFolder;

        /// <summary>
        /// The scripts as the engine finds them: "id.c-cup" files in the data folder.
        /// </summary>
        public BrileDexTests()
        {
            Directory.CreateDirectory(_folder);
            foreach (var script in Scripts)
            {
                // Each script goes into a file named with its id and the .c-cup extension.
                File.WriteAllText(Path.Combine(_folder, script.Key + ".c-cup"), script.Value);
            }
            SysConfig.Main.DataFolder = _folder;
            GameHarness.SetStreamAccessor();
            // Forces BaseScreen's static constructor to run now, so whatever it sets up is in
            // place before any script is run.
            RuntimeHelpers.RunClassConstructor(typeof(GameScreen.Common.BaseScreen).TypeHandle);
        }

        public void Dispose()
        {
            SysConfig.Main.DataFolder = _previousFolder;
            Directory.Delete(_folder, true);
        }

        private static VariableValue Run(string call)
        {
            // Runs the call on the main thread's name without cancellation, expecting an int
            // result.
            return ScriptCaller.Instance.Execute(call, "int", CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD);
        }

        private static void RegisterAdd(string path)
        {
            // Registers the namespace first, then a solver named "add" under it, with two int
            // parameters that the lambda sums.
            Solver.Instance.RegisterNamespace(new Documented { ElementName = path });
            Solver.Instance.RegisterSolver(path, new Documented { ElementName = "add" },
                new[] { new DocumentedParameter { ElementName = "a", ElementType = "int" }, new DocumentedParameter { ElementName = "b", ElementType = "int" } },
                (signature, parameters, ct, threadId) => VariableValue.FromInt(parameters[0].CastToInt() + parameters[1].CastToInt()));
        }

        [Fact]
        public void HostSuppliesScriptAndCallsItsFunction()
        {
            Assert.Equal(5, Run("return :bdx_add:Add(2,3);").CastToInt());
        }

        [Fact]
        public void ScriptCallsRegisteredCSharpFunction()
        {
            RegisterAdd("modules.bdxhost");
            Assert.Equal(42, Run("return modules.bdxhost.add(40, 2);").CastToInt());
        }

        [Fact]
        public void IncludeConstructorPropertyLoopsListAndExceptions()
        {
            // counter 10 (constructor) + 0+2+4 (even items) + 100 (caught exception) + Twice(1) from the included script
            Assert.Equal(118, Run("return :bdx_prog:Run();").CastToInt());
        }

        [Fact]
        public void OverloadsReturnFromTryIncrementInAConditionAndNestedGenerics()
        {
            // the overload with fewest parameters gets its argument; a return in try outlives finally
            Assert.Equal(1, Run("return :bdx_flow:Pick(1);").CastToInt());
            // The finally block's assignment to x does not change the 5 already being returned,
            // and the later return 7 is never reached.
            Assert.Equal(5, Run("return :bdx_flow:Finally();").CastToInt());
            // The post-increment compares the old value 0 with 5, which passes; then i is 1, and
            // that is what is returned.
            Assert.Equal(1, Run("return :bdx_flow:Step();").CastToInt());
            // The outer list holds one inner list, so the count is 1.
            Assert.Equal(1, Run("return :bdx_flow:Nested();").CastToInt());
        }

        [Fact]
        public void BackgroundCallEndsWithTaskCompleted()
        {
            // Set by the TaskCompleted handler, which runs once the background call ends.
            var done = new ManualResetEventSlim();
            string completedId = null;
            EventHandler<TaskCompletedEventArgs> handler = (s, e) => { completedId = e.TaskId; done.Set(); };
            // ScriptCaller is a single shared instance, so the handler is removed in finally;
            // otherwise it would keep firing in later tests.
            ScriptCaller.Instance.TaskCompleted += handler;
            try
            {
                // The background call returns its task id as a string, and the completion event
                // later reports the same id.
                var taskId = ScriptCaller.Instance.ExecuteAsynchronuos(":bdx_store:Store(7);", CancellationToken.None, ScriptCaller.NAME_OF_MAIN_THREAD).CastToString();
                // Waits at most ten seconds for completion.
                Assert.True(done.Wait(10000));
                Assert.Equal(taskId, completedId);
                // The static field keeps the value stored by the background call, and a later
                // synchronous call reads it back.
                Assert.Equal(7, Run("return :bdx_store:Get();").CastToInt());
            }
            finally
            {
                ScriptCaller.Instance.TaskCompleted -= handler;
            }
        }

        [Fact]
        public void SyntaxErrorsAndUnmatchedCallsFail()
        {
            // The unbalanced parenthesis in bdx_add's twin makes parsing fail when the script is
            // loaded for the call.
            Assert.Throws<CCParsingException>(() => Run("return :bdx_bad:Add(2,3);"));

            // One registration: a string argument then matches no signature, and the message names
            // the unknown method.
            RegisterAdd("modules.bdxmatch");
            // no signature takes a string first
            var ex = Assert.Throws<NotImplementedException>(() => Run("return modules.bdxmatch.add(\"a\", 3);"));
            Assert.Contains("Unknown method", ex.Message);
            // two identical signatures: too many matches
            RegisterAdd("modules.bdxmatch");
            Assert.Throws<NotImplementedException>(() => Run("return modules.bdxmatch.add(1, 3);"));
        }
    }
}
