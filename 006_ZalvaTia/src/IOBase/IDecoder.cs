using System.IO;

namespace IOBase {
    /// <summary>
    /// Provides method to unlock stream
    /// </summary>
    public interface IDecoder {
        /// <summary>
        /// Decodes stream
        /// </summary>
        /// <param name="streamIn">Stream to unlock</param>
        /// <returns>Unlocked stream</returns>
        Stream Decode(Stream streamIn);
    }
}
