/*
 * Reads a whole stream into a byte array while leaving the caller a readable stream at position 0.
 */
using System.IO;

namespace AlviRel.Utils.Communication
{
    internal class StreamUtils
    {
        public static byte[] SafeConvertStreamToBytes(ref Stream stream)
        {
            // Null input gives null, and an empty stream gives an empty array.
            if (stream == null)
            {
                return null;
            }
            var memoryStream = new MemoryStream();
            Stream storedStream = null;
            byte[] bytes = null;
            try { 
                var buffer = new byte[4 * 1024];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                }

                bytes = memoryStream.ToArray();
                // Seekable input is rewound to 0, not to its earlier position, and the copy is
                // disposed. Otherwise the ref is swapped to the MemoryStream copy and the original
                // stream is disposed.
                if (stream.CanSeek)
                {
                    storedStream = memoryStream;
                    stream.Position = 0;
                }
                else
                {
                    storedStream = stream;
                    stream = memoryStream;
                    stream.Position = 0;
                }
            }
            finally
            {
                storedStream?.Dispose();
            }
            return bytes;
        }
    }
}
