/*
 * Encodes and decodes key/value entry lists and one-field messages with Google.Protobuf's coded
 * streams. Read walks field 1 of the outer message and parses each one as a nested message whose
 * field 1 is the key and field 2 the value, skipping other fields; an entry lacking these fields
 * gets a null key or an empty value. Write nests each entry the same way. Every builder writes
 * through Message, which flushes the coded stream before copying out its bytes. ReadValue gives an
 * empty string for an empty message, reads a varint first field as a number, and reads any other
 * first field as text.
 */
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;

namespace ControllerStub
{
    /// <summary>
    /// The key/value lists the agents post and read as protobuf: Entries {repeated Entry entry = 1},
    /// Entry {string key = 1; bytes value = 2}; single values are wrapped as {entry = 1}.
    /// </summary>
    public static class PayloadEntries
    {
        public static List<KeyValuePair<string, byte[]>> Read(byte[] data)
        {
            var entries = new List<KeyValuePair<string, byte[]>>();
            var input = new CodedInputStream(data);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if (WireFormat.GetTagFieldNumber(tag) != 1)
                {
                    input.SkipLastField();
                    continue;
                }
                var entry = new CodedInputStream(input.ReadBytes().ToByteArray());
                string key = null;
                byte[] value = new byte[0];
                while ((tag = entry.ReadTag()) != 0)
                {
                    switch (WireFormat.GetTagFieldNumber(tag))
                    {
                        case 1:
                            key = entry.ReadString();
                            break;
                        case 2:
                            value = entry.ReadBytes().ToByteArray();
                            break;
                        default:
                            entry.SkipLastField();
                            break;
                    }
                }
                entries.Add(new KeyValuePair<string, byte[]>(key, value));
            }
            return entries;
        }

        public static byte[] Write(IEnumerable<KeyValuePair<string, byte[]>> entries)
        {
            return Message(output =>
            {
                foreach (var entry in entries)
                {
                    output.WriteTag(1, WireFormat.WireType.LengthDelimited);
                    output.WriteBytes(ByteString.CopyFrom(Message(e =>
                    {
                        e.WriteTag(1, WireFormat.WireType.LengthDelimited);
                        e.WriteString(entry.Key);
                        e.WriteTag(2, WireFormat.WireType.LengthDelimited);
                        e.WriteBytes(ByteString.CopyFrom(entry.Value));
                    })));
                }
            });
        }

        /// <summary>
        /// The text of a StringPB, or of a LongPB as its number.
        /// </summary>
        public static string ReadValue(byte[] value)
        {
            var input = new CodedInputStream(value);
            uint tag = input.ReadTag();
            if (tag == 0)
            {
                return string.Empty;
            }
            return WireFormat.GetTagWireType(tag) == WireFormat.WireType.Varint
                ? input.ReadInt64().ToString()
                : input.ReadString();
        }

        public static byte[] String(string value)
        {
            return Message(output =>
            {
                output.WriteTag(1, WireFormat.WireType.LengthDelimited);
                output.WriteString(value);
            });
        }

        /// <summary>
        /// A message holding one int64 field.
        /// </summary>
        public static byte[] Int64(int field, long value)
        {
            return Message(output =>
            {
                output.WriteTag(field, WireFormat.WireType.Varint);
                output.WriteInt64(value);
            });
        }

        /// <summary>
        /// A message holding one length-delimited field (bytes, string or message).
        /// </summary>
        public static byte[] Field(int field, byte[] value)
        {
            return Message(output =>
            {
                output.WriteTag(field, WireFormat.WireType.LengthDelimited);
                output.WriteBytes(ByteString.CopyFrom(value));
            });
        }

        /// <summary>
        /// The values of one length-delimited field of a message, repeated or not, in order.
        /// </summary>
        public static List<byte[]> Fields(byte[] message, int field)
        {
            var values = new List<byte[]>();
            var input = new CodedInputStream(message ?? new byte[0]);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if (WireFormat.GetTagFieldNumber(tag) == field && WireFormat.GetTagWireType(tag) == WireFormat.WireType.LengthDelimited)
                {
                    values.Add(input.ReadBytes().ToByteArray());
                }
                else
                {
                    input.SkipLastField();
                }
            }
            return values;
        }

        public static byte[] Bool(bool value)
        {
            return Message(output =>
            {
                output.WriteTag(1, WireFormat.WireType.Varint);
                output.WriteBool(value);
            });
        }

        private static byte[] Message(System.Action<CodedOutputStream> write)
        {
            var stream = new MemoryStream();
            var output = new CodedOutputStream(stream);
            write(output);
            output.Flush();
            return stream.ToArray();
        }
    }
}
