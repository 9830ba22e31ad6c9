/*
 * Holds loaded engines keyed by their EngineId.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrileDex.EngineManagement
{
    internal class ScriptsCache
    {
        private Dictionary<string, BrileDexEngine> _cachedScripts;

        public ScriptsCache()
        {
            _cachedScripts = new Dictionary<string, BrileDexEngine>();
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id, so callers check IsCached first.
        /// </summary>
        public BrileDexEngine GetEngine(string engineId)
        {
            return _cachedScripts[engineId];
        }

        public bool IsCached(string engineId)
        {
            return _cachedScripts.ContainsKey(engineId);
        }

        /// <summary>
        /// Dictionary.Add throws if an engine with the same EngineId is already cached.
        /// </summary>
        public void Cache(BrileDexEngine engine)
        {
            _cachedScripts.Add(engine.EngineId, engine);
        }

        public void DeCache(string engineId)
        {
            _cachedScripts.Remove(engineId);
        }

        /// <summary>
        /// Iterates over a copied key array because removing entries while enumerating Keys would
        /// throw. Each engine's Clear runs before its removal, which DeCache does not do.
        /// </summary>
        public void ClearCache()
        {
            foreach (string engineId in _cachedScripts.Keys.ToArray())
            {
                _cachedScripts[engineId].Clear();
                _cachedScripts.Remove(engineId);
            }
            _cachedScripts.Clear();
        }
    }
}
