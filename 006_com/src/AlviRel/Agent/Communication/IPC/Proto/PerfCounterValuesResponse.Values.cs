/*
 * Packs an array of nullable floats into the message's Values byte string and unpacks it again,
 * five bytes per entry, so an unreadable counter survives the round trip as null rather than a
 * number.
 */
using System;
using Google.Protobuf;

namespace AlviRel.Agent.Communication.IPC.Proto
{
    internal sealed partial class PerfCounterValuesResponse
    {
        /// <summary>
        /// Each value takes five bytes in Values: a presence byte (0 for a counter that could not
        /// be read) and the float, little-endian.
        /// </summary>
        private const int ValueSize = 5;

        public PerfCounterValuesResponse(float?[] values) : this()
        {
            // Example: [1.5f, null] gives ten bytes; bytes 0 to 4 hold 1 and the float, and bytes
            // 5 to 9 stay zero.
            var bytes = new byte[values.Length * ValueSize];
            for (int i = 0; i < values.Length; i++)
            {
                if (!values[i].HasValue)
                {
                    continue;
                }
                bytes[i * ValueSize] = 1;
                byte[] raw = BitConverter.GetBytes(values[i].Value);
                // Normalizes to little-endian so both sides agree whatever the machine's byte
                // order.
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(raw);
                }
                Array.Copy(raw, 0, bytes, i * ValueSize + 1, 4);
            }
            Values = ByteString.CopyFrom(bytes);
        }

        public float?[] RetrieveValues()
        {
            byte[] bytes = Values.ToByteArray();
            // Integer division drops a trailing partial entry: twelve bytes give two values.
            var values = new float?[bytes.Length / ValueSize];
            for (int i = 0; i < values.Length; i++)
            {
                if (bytes[i * ValueSize] == 0)
                {
                    continue;
                }
                var raw = new byte[4];
                Array.Copy(bytes, i * ValueSize + 1, raw, 0, 4);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(raw);
                }
                values[i] = BitConverter.ToSingle(raw, 0);
            }
            return values;
        }
    }
}
