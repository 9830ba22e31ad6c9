/*
 * Keeps named CompositeBench instances and tracks the active one, starting with a bench under the
 * empty name. ActivateInstance first prunes the benches that hold no content, then reuses the
 * bench stored under the requested name or creates and registers a new one.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace GameData.Workbench
{
    public class WorkbenchManager
    {
        private readonly ConcurrentDictionary<string, CompositeBench>
            Benches;

        public CompositeBench ActiveBench { get; set; }
        public string ActiveBenchName { get; set; }

        public WorkbenchManager() {
            Benches = new ConcurrentDictionary<string,
                CompositeBench>();
            ActiveBenchName = "";
            ActiveBench = new CompositeBench();
            // The initial bench is registered under the empty name and is pruned like any other
            // once it is inactive and empty.
            Benches.TryAdd("", ActiveBench);
        }

        public void ActivateInstance(string name) {
            // Pruning runs before the switch and skips the current name, so the bench being left
            // survives this switch even when empty and can be removed at a later one.
            AutoClear();

            if (Benches.ContainsKey(name)) {
                ActiveBench = Benches[name];
            }
            else {
                ActiveBench = new CompositeBench();
                Benches.TryAdd(name, ActiveBench);
            }

            ActiveBenchName = name;
        }

        private void AutoClear() {
            string[] allKeys = Benches.Keys.ToArray();
            CompositeBench tmp;

            foreach (string key in allKeys) {
                if (key == ActiveBenchName) {
                    continue;
                }

                if (Benches.TryGetValue(key, out tmp)) {
                    if (!tmp.HasContent()) {
                        CompositeBench tmp1;
                        Benches.TryRemove(key, out tmp1);
                    }
                }
            }
        }
    }
}
