/*
 * Registers I/O dependencies with Engine3DMono.StreamReaders.Readers: a stream accessor, a decoder
 * tied to a file extension, and a graphics device passed as a plain object. Each method only
 * forwards its arguments, and this static class keeps nothing.
 */
using Engine3DMono.StreamReaders;
using IOBase;

namespace Engine3DProxy.StreamReaders
{
    public static class Readers
    {
        public static void SetStreamAccessor(IStreamAccessor accessor)
        {
            Engine3DMono.StreamReaders.Readers.SetStreamAccessor(accessor);
        }

        public static void SetDecoder(IDecoder decoder, string fileExtension)
        {
            Engine3DMono.StreamReaders.Readers.SetDecoder(decoder, fileExtension);
        }

        public static void SetGDevice(object device)
        {
            Engine3DMono.StreamReaders.Readers.SetGDevice(device);
        }
    }
}
