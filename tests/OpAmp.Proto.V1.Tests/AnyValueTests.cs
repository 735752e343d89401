/*
 * Builds a key-value list holding a string and an array of an integer and bytes, round-trips it
 * through protobuf bytes, and checks the result and the descriptor's message order.
 */
using System.Linq;
using Google.Protobuf;
using Xunit;

namespace OpAmp.Proto.V1.Tests
{
    public class AnyValueTests
    {
        [Fact]
        public void KvlistWithNestedArrayRoundTrips()
        {
            var array = new ArrayValue();
            array.Values.Add(new AnyValue { IntValue = -42 });
            array.Values.Add(new AnyValue { BytesValue = ByteString.CopyFrom(1, 2, 3) });
            var kvlist = new KeyValueList();
            kvlist.Values.Add(new KeyValue { Key = "name", Value = new AnyValue { StringValue = "agent" } });
            kvlist.Values.Add(new KeyValue { Key = "list", Value = new AnyValue { ArrayValue = array } });
            var value = new AnyValue { KvlistValue = kvlist };

            // Serializing and parsing back lets the equality check cover every nested field and
            // oneof case.
            var parsed = AnyValue.Parser.ParseFrom(value.ToByteArray());

            Assert.Equal(value, parsed);
            Assert.Equal(AnyValue.ValueOneofCase.KvlistValue, parsed.ValueCase);
            // Index 1 is the "list" entry, whose array starts with -42.
            Assert.Equal(-42, parsed.KvlistValue.Values[1].Value.ArrayValue.Values[0].IntValue);
            Assert.Equal(new[] { "AnyValue", "ArrayValue", "KeyValueList", "KeyValue" },
                AnyvalueReflection.Descriptor.MessageTypes.Select(m => m.Name));
            // Same requires the identical descriptor instance, not merely an equal one.
            Assert.Same(AnyValue.Descriptor, AnyvalueReflection.Descriptor.MessageTypes[0]);
        }
    }
}
