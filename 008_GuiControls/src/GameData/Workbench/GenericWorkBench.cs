/*
 * Stores values of one type under string ids in a concurrent dictionary. Get returns the type's
 * default for an unknown id instead of throwing. Set adds or overwrites, Delete ignores unknown
 * ids, and Clear swaps in a new empty dictionary.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GameData.Workbench
{
    public class GenericWorkBench<T>
    {
        private ConcurrentDictionary<string, T> _allContent =
            new ConcurrentDictionary<string, T>();

        public bool HasContent() {
            return _allContent.Count != 0;
        }

        public void Delete(string id) {
            T tmp;

            if (_allContent.ContainsKey(id)) {
                _allContent.TryRemove(id, out tmp);
            }
        }

        public void Clear() {
            _allContent =
                new ConcurrentDictionary<string, T>();
        }

        public T Get(string id) {
            if (_allContent.ContainsKey(id)) {
                return _allContent[id];
            }

            // For a reference or interface type T this is null, so a missing id cannot be told
            // apart from a stored null.
            return default(T);
        }

        public void Set(string id, T value) {
            if (_allContent.ContainsKey(id)) {
                _allContent[id] = value;
            }
            else {
                _allContent.TryAdd(id, value);
            }
        }
    }
}
