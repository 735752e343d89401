/*
 * Builds and reads a key-value payload held in an Entries message, where each value is the
 * serialized bytes of a wrapper message (StringPB, LongPB, BooleanPB) or of any message passed in
 * as bytes. AddEntry overloads encode the value, append the Entry to Payload in call order, and
 * also index it by key in a dictionary of lists, so the GetFirstValueByKey methods can find the
 * first value for a key. Deserialize replaces Payload from a stream and rebuilds that index, and
 * Serialize writes Payload out. ToDisplayString renders the payload as JSON-like text by trying
 * the known wrapper types on each value in turn. Static Convert helpers move between plain values,
 * messages and byte arrays.
 */
using Alvirel.Pb.Common;
using Com.Ralbevel.Ee.Dto.Pb;
using Com.Ralbevel.Ee.Rest.Controller.Proto.Request;
using Google.Protobuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AlviRel.Utils.Communication
{

    /// <summary>
    /// Generic payload container allows access to the KVP. Providing conversion to the
    /// backend message types. 
    /// </summary>
    public class ProtobufPayload
    {
        /// <summary>
        /// This is the generic payload which will be converted to the appropriate message type. 
        /// </summary>
        Entries entries = new Entries();

        /// <summary>
        /// This allows access to the payload contents. The backend will need to convert the 
        /// payload to the appropriate protor message type before sending to the backend service.
        /// </summary>
        public Entries Payload
        {
            get
            {
                return entries;
            }
            // Assigning here doesn't rebuild the key index in collection; only Deserialize does.
            // After a direct assignment, lookups keep answering from whatever was indexed before,
            // while ToDisplayString and Serialize see the new entries.
            set
            {
                entries = value;
            }
        }

        /// <summary>
        /// dictiinary provided fast retrieval of Entities based on key
        /// </summary>
        private Dictionary<string, List<Entries.Types.Entry>> collection = new Dictionary<string, List<Entries.Types.Entry>>();

        public ProtobufPayload()
        {
        }

        /// <summary>
        /// True only when the key was indexed with at least one entry, either by AddEntry or by
        /// Deserialize.
        /// </summary>
        public bool HasEntries(string key)
        {
            return collection.ContainsKey(key) && collection[key].Count > 0;
        }

        /// <summary>
        /// A missing key gives null, because the null bytes from GetFirstValueByKey skip parsing.
        /// </summary>
        public string GetFirstValueByKeyString(string key)
        {
            return ConvertToString(GetFirstValueByKey(key));
        }

        /// <summary>
        /// A missing key gives long.MinValue as a sentinel; use the overload with default_val to
        /// choose a different fallback.
        /// </summary>
        public long GetFirstValueByKeyLong(string key)
        {
            return ConvertToLong(GetFirstValueByKey(key));
        }

        public long GetFirstValueByKeyLong(string key, long default_val)
        {
            byte[] val = GetFirstValueByKey(key);
            // The fallback applies only when no bytes come back. An entry added with null bytes
            // still yields an empty array, which parses as a default LongPB rather than returning
            // default_val.
            return val != null ? ConvertToLong(val) : default_val;
        }

        public int GetFirstValueByKeyInt(string key)
        {
            // A missing key gives int.MinValue.
            return ConvertToInt(GetFirstValueByKey(key));
        }

        public bool GetFirstValueByKeyBool(string key)
        {
            // A missing key gives false, which can't be told apart from a stored false.
            return ConvertToBool(GetFirstValueByKey(key));
        }

        /// <summary>
        /// The first entry added or deserialized for the key wins; later entries with the same key
        /// are reachable only through Payload. ToByteArray returns a copy, so callers may change
        /// the array.
        /// </summary>
        public byte[] GetFirstValueByKey(string key)
        {
            if (!collection.ContainsKey(key))
            {
                return null;
            }

            List<Entries.Types.Entry> values = collection[key];
            if (values.Count < 1)
            {
                return null;
            }

            return values[0].Value.ToByteArray();
        }

        /// <summary>
        /// Returns null for null input or for bytes the parser rejects. A successful parse doesn't
        /// prove the bytes were an Entries, since protobuf keeps unrecognised fields, so callers
        /// also check that the result has items.
        /// </summary>
        static private Entries ConvertToEntriesNullable(byte[] val)
        {
            try
            {
                Entries protoVal = val != null ? Entries.Parser.ParseFrom(val) : null;
                if (protoVal != null)
                {
                    return protoVal;
                }
            }
            catch (InvalidProtocolBufferException)
            {
            }
            return null;
        }

        /// <summary>
        /// Same pattern as the Entries case, yielding the repeated name-value pairs, or null when
        /// the bytes are null or rejected.
        /// </summary>
        static private IEnumerable<NameValuePair> ConvertToNameValuePairNullalble(byte[] val)
        {
            try
            {
                NameValuePairList protoVal = val != null ? NameValuePairList.Parser.ParseFrom(val) : null;
                if (protoVal != null)
                {
                    return protoVal.NamevaluepairList;
                }
            }
            catch (InvalidProtocolBufferException)
            {
            }
            return null;
        }

        /// <summary>
        /// Same pattern again, for StringList, yielding its repeated strings.
        /// </summary>
        static private IEnumerable<string> ConvertToStringListNullable(byte[] val)
        {
            try
            {
                StringList protoVal = val != null ? StringList.Parser.ParseFrom(val) : null;
                if (protoVal != null)
                {
                    return protoVal.StringList_;
                }
            }
            catch (InvalidProtocolBufferException)
            {
            }
            return null;
        }

        /// <summary>
        /// Unlike the list converters, there is no catch here, so a parse error propagates to the
        /// caller; null input gives null.
        /// </summary>
        static private string ConvertToStringNullable(byte[] val, bool throwException = false)
        {
            StringPB protoVal = val != null ? StringPB.Parser.ParseFrom(val) : null;

            return protoVal != null ? protoVal.Entry : null;
        }

        static private string ConvertToString(byte[] val)
        {
            return ConvertToStringNullable(val, true);
        }

        /// <summary>
        /// Null comes back only for null input. Any bytes that LongPB accepts, including an empty
        /// array, produce a value.
        /// </summary>
        static private long? ConvertToLongNullable(byte[] val, bool throwException = false)
        {
            LongPB protoVal = val != null ? LongPB.Parser.ParseFrom(val) : null;

            return protoVal != null ? new long?(protoVal.Entry) : null;

        }

        static private long ConvertToLong(byte[] val)
        {
            return ConvertToLongNullable(val, true) ?? long.MinValue;
        }

        static private int? ConvertToIntNullable(byte[] val, bool throwException = false)
        {
            IntegerPB protoVal = val != null ? IntegerPB.Parser.ParseFrom(val) : null;

            return protoVal != null ? new int?(protoVal.Entry) : null;

        }

        static private int ConvertToInt(byte[] val)
        {
            return ConvertToIntNullable(val, true) ?? int.MinValue;
        }

        static private bool ConvertToBool(byte[] val)
        {
            return ConvertToBoolNullable(val, true) ?? false;
        }

        static private bool? ConvertToBoolNullable(byte[] val, bool throwException = false)
        {
            BooleanPB protoVal = val != null ? BooleanPB.Parser.ParseFrom(val) : null;

            return protoVal != null ? new bool?(protoVal.Entry) : null;
        }

        /// <summary>
        /// Recreates the dictionary if it is null and starts a list on the first use of a key.
        /// Appending keeps each key's list in the same order as Payload.Entry.
        /// </summary>
        private void AddEntryToCollection(string key, Entries.Types.Entry entry)
        {
            if (this.collection == null)
            {
                this.collection = new Dictionary<string, List<Entries.Types.Entry>>();
            }
            if (!this.collection.ContainsKey(key))
            {
                this.collection.Add(key, new List<Entries.Types.Entry>());
            }
            this.collection[key].Add(entry);
        }


        public void AddEntry(string key, string val)
        {
            // The Entry stores an empty key for null, while the index uses the key as given. After
            // Deserialize, entries with empty keys are not indexed, because Convert(Entries) skips
            // them. A null val becomes zero bytes, which leaves Value empty.
            Entries.Types.Entry e = new Entries.Types.Entry { Key = key ?? string.Empty, Value = ByteString.CopyFrom(Convert(val)) };
            Payload.Entry.Add(e);
            AddEntryToCollection(key, e);
        }

        public void AddEntry(string key, long val)
        {
            Entries.Types.Entry e = new Entries.Types.Entry { Key = key ?? string.Empty, Value = ByteString.CopyFrom(Convert(val)) };
            Payload.Entry.Add(e);
            AddEntryToCollection(key, e);
        }

        public void AddEntry(string key, bool val)
        {
            Entries.Types.Entry e = new Entries.Types.Entry { Key = key ?? string.Empty, Value = ByteString.CopyFrom(Convert(val)) };
            Payload.Entry.Add(e);
            AddEntryToCollection(key, e);
        }

        /// <summary>
        /// generally for use by propog_parms. propog_parms are propogating protobuf objects like ThreadKey and StringPB
        /// rather than primitives since they are already correctly contrusted opbjects. If null is passed then value is 
        /// left unset.
        /// </summary>
        public void AddEntry(string key, byte[] val)
        {
            // With null bytes, Value stays empty, which ToDisplayString shows as null and
            // SafeConvertEntryValue turns into default.
            Entries.Types.Entry e = new Entries.Types.Entry { Key = key ?? string.Empty };
            if (val != null)
            {
                e.Value = ByteString.CopyFrom(val);
            }
            Payload.Entry.Add(e);
            AddEntryToCollection(key, e);
        }

        private Dictionary<string, List<Entries.Types.Entry>> Convert()
        {
            return Convert(Payload);
        }

        /// <summary>
        /// Writes the Entries wire format with no length prefix, then flushes so the bytes reach
        /// the underlying stream.
        /// </summary>
        public void Serialize(Stream dest)
        {
            Payload.WriteTo(dest);
            dest.Flush();
        }

        public void Deserialize(Stream source)
        {
            // ParseFrom reads to the end of the stream, so the stream must hold exactly one
            // payload. The index is then rebuilt from the parsed entries.
            Payload = Entries.Parser.ParseFrom(source);
            collection = Convert();
        }

        public string ToDisplayString()
        {            
            // Groups Payload afresh instead of using the index, so the output reflects Payload
            // even after a direct assignment.
            var collection = Convert();
            StringBuilder sb = new StringBuilder();
            AsDisplayString(sb, collection);
            return sb.ToString();
        }

        static private void AsDisplayString(StringBuilder sb, Dictionary<string, List<Entries.Types.Entry>> collection)
        {
            // Output shape for two keys a and b: "[ " and a newline, then the entries of a, then
            // ", " and a newline, then the entries of b, then " ]". Keys are printed by each
            // entry, not here.
            sb.AppendLine( "[ ");
            bool first = true;
            foreach(var kvp in collection)
            {
                if (!first)
                {
                    sb.AppendLine(", ");
                }
                else
                {
                    first = false;
                }

                AsDisplayString(sb, kvp.Value);
            }
            sb.Append(" ]");
        }

        /// <summary>
        /// Entries that share a key are joined with ", " on the same line.
        /// </summary>
        static private void AsDisplayString(StringBuilder sb, List<Entries.Types.Entry> list)
        {
            bool first = true;
            for (int i = 0; i < list.Count; i++)
            {
                var entry = list[i];
                if (!first)
                {
                    sb.Append(", ");
                }
                else
                {
                    first = false;
                }

                AsDisplayString(sb, entry);
            }
        }

        static private void AsDisplayString(StringBuilder sb, Entries.Types.Entry entry)
        {
            // Keys and values are inserted without escaping quotes.
            sb.Append("{ \"" + entry.Key + "\": ");
            if(entry.Value.IsEmpty)
            {
                // This early return sits outside the try, so it closes its own brace; the returns
                // inside the try get " }" from the finally block.
                sb.Append("null }");
                return;
            }

            try
            {
                var byteArray = entry.Value.ToByteArray();

                // Tries the formats from most to least structured: a nested Entries (rendered
                // recursively), a name-value list, a string list, and finally the scalar wrappers.
                // A format counts only if it parses and yields at least one item.
                var entries = ConvertToEntriesNullable(byteArray);
                if (entries?.Entry != null && entries.Entry.Any())
                {
                    AsDisplayString(sb, Convert(entries));
                    return;
                }

                var nameValuePairList = ConvertToNameValuePairNullalble(byteArray);
                if (nameValuePairList != null && nameValuePairList.Any())
                {
                    sb.Append("[ ");
                    bool first = true;
                    foreach (var pair in nameValuePairList)
                    {
                        if (!first)
                        {
                            sb.Append(", ");
                        }
                        else
                        {
                            first = false;
                        }
                        sb.Append("{ \"" + pair.Name + "\": \"" + pair.Value + "\" }");
                    }
                    sb.Append(" ]");
                    return;
                }

                var stringList = ConvertToStringListNullable(byteArray);
                if (stringList != null && stringList.Any())
                {
                    sb.Append("[ ").Append(string.Join(", ", stringList.Select(s => "\"" + s + "\"").ToArray())).Append(" ]");
                    return;
                }

                sb.Append("\"" + ToDisplayString(byteArray) + "\"" );
            }
            catch(Exception ex)
            {
                // Any failure, such as a StringPB parse error from ToDisplayString, is written
                // inline with its message rather than aborting the whole rendering.
                sb.Append((entry != null ? entry.ToString() : null) + "(err: " + ex.Message + ")");
            }
            finally
            {
                sb.Append(" }");
            }
        }

        static private string ToDisplayString(byte[] byteArray)
        {
            // ConvertToStringNullable
            string str = string.Empty;
            // A parse error here is not caught in this method; it reaches the catch in the calling
            // AsDisplayString.
            str = ConvertToStringNullable(byteArray, throwException: false);
            if (!string.IsNullOrEmpty(str))
            {
                // Strings longer than 16384 characters are cut to that length before the type
                // label is added.
                return (str.Length > 16384 ? str.Substring(0, 16384) : str) + "(StringPB)";
            }

            //ConvertToLongNullable
            long? l = ConvertToLongNullable(byteArray, throwException: false);
            // ConvertToLongNullable returns a value for any bytes LongPB accepts, so the IntegerPB
            // and BooleanPB branches below are reached only when that parse throws.
            if (l.HasValue)
            {
                return l.ToString() + "(LongPB/unknown)";
            }

            // ConvertToIntNullable
            int? i = ConvertToIntNullable(byteArray, throwException: false);
            if (i.HasValue)
            {
                return i.ToString() + "(IntegerPB)";
            }

            // ConvertToBoolNullable
            bool? b = ConvertToBoolNullable(byteArray, throwException: false);
            if (b.HasValue)
            {
                return b.ToString() + "(BooleanPB)";
            }

            return "(unknown)";
        }

        /// <summary>
        /// Groups the protobuf Entries by key.
        /// </summary>
        /// <param name="entries"></param>
        static private Dictionary<string, List<Entries.Types.Entry>> Convert(Entries entries)
        {
            // Groups entries by key, keeping their order within each key; entries with a null or
            // empty key are left out.
            Dictionary<string, List<Entries.Types.Entry>> collection = new Dictionary<string, List<Entries.Types.Entry>>();
            for (int i = 0; i < entries.Entry.Count; i++)
            {
                Entries.Types.Entry entry = entries.Entry[i];
                if (!string.IsNullOrEmpty(entry.Key))
                {
                    if (!collection.ContainsKey(entry.Key))
                    {
                        collection[entry.Key] = new List<Entries.Types.Entry>();
                    }
                    collection[entry.Key].Add(entry);
                }
            }
            return collection;
        }

        /// <summary>
        /// Convert an input val to a binary converted value for the protobuf Entry.Value field.
        /// </summary>
        static private byte[] Convert(string val)
        {
            if (val == null) {
                // Zero bytes leave Entry.Value empty, so display shows null instead of a StringPB.
                return new byte[0];
            }
            StringPB p = new StringPB() { Entry = val };
            return p.ToByteArray();
        }
        /// <summary>
        /// Convert an input val to a binary converted value for the protobuf Entry.Value field.
        /// </summary>
        static private byte[] Convert(long val)
        {
            LongPB p = new LongPB() { Entry = val };
            return p.ToByteArray();
        }
        /// <summary>
        /// Convert an input val to a binary converted value for the protobuf Entry.Value field.
        /// </summary>
        static public byte[] Convert(bool val)
        {
            BooleanPB p = new BooleanPB() { Entry = val };
            return p.ToByteArray();
        }

        public static byte[] Convert<T>(T pbItem) where T : Google.Protobuf.IMessage<T>
        {
            // A null message gives null bytes instead of throwing.
            return pbItem?.ToByteArray();
        }

        public static T Convert<T>(MessageParser<T> parser, byte[] val) where T : IMessage<T>
        {
            // Null bytes give default(T), which is null for message classes.
            return val != null ? parser.ParseFrom(val) : default(T);
        }

        /// <summary>
        /// Convert the value of a kvp entry to the T protobuff. If the entry is null or its value is empty then the default T object will be returned.
        /// </summary>
        public static T SafeConvertEntryValue<T>(MessageParser<T> parser, Entries.Types.Entry entry) where T : Google.Protobuf.IMessage<T>
        {
            if (entry == null)
            {
                return default;
            }

            // An unset or empty value returns default rather than a parsed, all-default message.
            if (entry.Value.IsEmpty)
            {
                return default;
            }

            return parser.ParseFrom(entry.Value);
        }

        /// <summary>
        /// Convert a list of strings to the protobuf enumerated repeated type strings. If either input is null this method no ops.
        /// </summary>
        /// <param name="pb_names"></param>
        /// <param name="names"></param>
        public static void Convert(IList<string> pb_names, string[] names)
        {
            // Appends to whatever pb_names already holds; nothing is cleared first.
            if (pb_names == null || names == null) { return; }
            for (int i = 0; i < names.Length; i++)
            {
                pb_names.Add(names[i]);
            }
        }
    }
}
