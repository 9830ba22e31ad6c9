/*
 * Wraps one replaceable sound Bench, forwarding Clear to it and reporting content only when that
 * bench holds sounds.
 */
namespace GameData.SoundsBench {
    public class CompositeBench {
        private Bench _bench;

        public CompositeBench() {
            _bench = new Bench();
        }

        public Bench Bench {
            get { return _bench; }
            set { _bench = value; }
        }


        public void Clear() {
            _bench.Clear();
        }

        public bool HasContent() {
            if (_bench.HasContent()) {
                return true;
            }

            return false;
        }
    }
}
