// Example user of OpAmp.Proto.V1 (the OpAMP AnyValue messages): builds a nested AnyValue, serializes it, parses
// it back and prints it.
using System;
using Google.Protobuf;
using OpAmp.Proto.V1;

namespace OpAmpExample;

internal static class Program
{
    private static int Main()
    {
        var array = new ArrayValue();
        array.Values.Add(new AnyValue { StringValue = "linux" });
        array.Values.Add(new AnyValue { IntValue = 64 });
        var kvlist = new KeyValueList();
        kvlist.Values.Add(new KeyValue { Key = "service.name", Value = new AnyValue { StringValue = "checkout" } });
        kvlist.Values.Add(new KeyValue { Key = "instances", Value = new AnyValue { IntValue = 3 } });
        kvlist.Values.Add(new KeyValue { Key = "platform", Value = new AnyValue { ArrayValue = array } });
        var value = new AnyValue { KvlistValue = kvlist };

        var bytes = value.ToByteArray();
        var parsed = AnyValue.Parser.ParseFrom(bytes);

        Console.WriteLine("serialized: " + bytes.Length + " bytes");
        Console.WriteLine("parsed: " + parsed);
        Console.WriteLine("equal to the original: " + parsed.Equals(value));
        return 0;
    }
}
