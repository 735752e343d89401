/*
 * Reads a stream to its end into a byte array and leaves the caller holding a stream positioned at
 * 0 that still yields the same data.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace AlviRel.Utils.Communication
{
    internal class StreamUtils
    {
        public static byte[] SafeConvertStreamToBytes(ref Stream stream)
        {
            // Null input returns null without touching anything.
            if (stream == null) return null;
            byte[] buffer = null;
            Stream newStream = null;
            try
            {
                var memoryStream = new MemoryStream();
                buffer = new byte[4096];
                int num;
                while ((num = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, num);
                }
                // buffer now holds the full copy; the 4096-byte array was only the read chunk.
                buffer = memoryStream.ToArray();
                // Seekable: rewind the original and dispose the copy. Otherwise the original is
                // consumed, so the ref parameter is swapped to the MemoryStream and the original
                // is disposed.
                if (stream.CanSeek)
                {
                    newStream = memoryStream;
                    stream.Position = 0L;
                }
                else
                {
                    newStream = stream;
                    stream = memoryStream;
                    stream.Position = 0L;
                }
            }
            finally
            {
                if (newStream != null)
                {
                    newStream.Dispose();
                }
            }
            return buffer;
        }
    }
}
