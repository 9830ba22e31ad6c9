/*
 * Holds process-wide loading state: the stream accessor that FileHelper reads through, the
 * graphics device, and a table of decoders keyed by file extension.
 */
using IOBase;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.IO;

namespace Engine3DMono.StreamReaders
{
    public static class Readers
    {
        public static IStreamAccessor Accessor { get; private set; }
        public static GraphicsDevice GDevice { get; private set; }

        static Dictionary<string, IDecoder> _decoders = new Dictionary<string, IDecoder>();

        public static void SetStreamAccessor(IStreamAccessor accessor)
        {
            Accessor = accessor;
        }

        public static Stream DecodePlatformSpecific(Stream streamIn, string fileExtension)
        {
            // Throws KeyNotFoundException when no decoder is registered for the extension, and
            // extension keys match case-sensitively.
            return _decoders[fileExtension].Decode(streamIn);
        }

        public static void SetDecoder(IDecoder decoder, string fileExtension)
        {
            // Registering an extension again replaces its earlier decoder.
            if (_decoders.ContainsKey(fileExtension))
            {
                _decoders[fileExtension] = decoder;
            }
            else
            {
                _decoders.Add(fileExtension, decoder);
            }
        }

        public static void SetGDevice(object device)
        {
            // The cast throws InvalidCastException for any object that is not a GraphicsDevice.
            GDevice = (GraphicsDevice)device;
        }
    }
}
