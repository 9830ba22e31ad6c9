/*
 * Keeps sound benches by name in a concurrent dictionary, with one bench marked active; the empty
 * name is registered as the first active bench. ActivateInstance switches the active bench,
 * creating it on first use and pruning other benches that have no content left. The remaining
 * methods pass one call on to every bench, each looping over a snapshot of the values so that
 * benches added or removed meanwhile do not disturb the loop. GetLinkedActions gathers what the
 * benches' last update reported as due.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using GuiCommons.LinkableAction;

namespace GameData.SoundsBench
{
    /// <summary>
    /// The named sounds benches; one of them is active. All of them play and get updated.
    /// </summary>
    public class SoundsbenchManager
    {
        /// <summary>
        /// Every bench that plays and updates, the active one included; ActivateInstance also
        /// stores the active bench here under ActiveBenchName.
        /// </summary>
        private readonly ConcurrentDictionary<string, CompositeBench> _benches;

        public CompositeBench ActiveBench { get; set; }
        public string ActiveBenchName { get; set; }

        public SoundsbenchManager()
        {
            _benches = new ConcurrentDictionary<string, CompositeBench>();
            ActiveBenchName = "";
            ActiveBench = new CompositeBench();
            _benches.TryAdd("", ActiveBench);
        }

        public void ActivateInstance(string name)
        {
            // Prunes before the switch, while ActiveBenchName still holds the outgoing name, so
            // the bench being left is kept even if empty and only other benches without content
            // are dropped.
            AutoClear();

            if (_benches.TryGetValue(name, out CompositeBench bench))
            {
                ActiveBench = bench;
            }
            else
            {
                // An unknown name gets a fresh empty bench, which stays registered until a later
                // switch finds it empty and not active.
                ActiveBench = new CompositeBench();
                _benches.TryAdd(name, ActiveBench);
            }

            ActiveBenchName = name;
        }

        /// <summary>
        /// Stops the sounds of every bench, without their linked actions.
        /// </summary>
        public void ClearAll()
        {
            foreach (CompositeBench bench in _benches.Values.ToArray())
            {
                bench.Clear();
            }
        }

        public void UpdateAll()
        {
            foreach (CompositeBench bench in _benches.Values.ToArray())
            {
                bench.Bench.Update();
            }
        }

        /// <summary>
        /// The linked actions the benches' last update found due: scripts to call and linked actions to evaluate.
        /// </summary>
        public void GetLinkedActions(out List<string> scripts, out List<LinkedAction> actions)
        {
            scripts = new List<string>();
            actions = new List<LinkedAction>();

            foreach (CompositeBench bench in _benches.Values.ToArray())
            {
                // Null or empty script names and null actions are skipped, so callers only get
                // entries they can act on.
                scripts.AddRange(bench.Bench.LinkedActionsToBeCalled.Where(script => !string.IsNullOrEmpty(script)));
                actions.AddRange(bench.Bench.LinkedActionsToBeCalledAlt.Where(action => action != null));
            }
        }

        public void SystemMuteChangedAll(bool muted)
        {
            foreach (CompositeBench bench in _benches.Values.ToArray())
            {
                bench.Bench.SystemMuteChanged(muted);
            }
        }

        public void SystemPausedChangedAll(bool paused)
        {
            foreach (CompositeBench bench in _benches.Values.ToArray())
            {
                bench.Bench.SystemPausedChanged(paused);
            }
        }

        public void SystemVolumeChangedAll()
        {
            foreach (CompositeBench bench in _benches.Values.ToArray())
            {
                bench.Bench.SystemVolumeChanged();
            }
        }

        private void AutoClear()
        {
            // Iterates a copy of the keys so entries can be removed during the loop; a key removed
            // meanwhile fails TryGetValue and is skipped.
            foreach (string key in _benches.Keys.ToArray())
            {
                if (key == ActiveBenchName)
                {
                    continue;
                }

                if (_benches.TryGetValue(key, out CompositeBench bench) && !bench.HasContent())
                {
                    _benches.TryRemove(key, out _);
                }
            }
        }
    }
}
