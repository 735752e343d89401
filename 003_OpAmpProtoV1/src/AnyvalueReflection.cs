/*
 * Builds the protobuf file descriptor that the generated message types AnyValue, ArrayValue,
 * KeyValueList and KeyValue use for reflection. The static constructor decodes an embedded
 * serialized descriptor and registers each message's CLR type, parser, property names and oneof
 * names with it. Descriptor then exposes the result.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace OpAmp.Proto.V1 {

  /// <summary>Holder for reflection information generated from anyvalue.proto</summary>
  internal static class AnyvalueReflection {
    #region Descriptor
    /// <summary>
    /// Assigned only by the static constructor; callers read it through Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs the static constructor before this getter's first use, so callers get the
    /// built descriptor.
    /// </summary>
    public static pbr::FileDescriptor Descriptor => descriptor;
    
    static AnyvalueReflection() {
      // The concatenated base64 text is the serialized descriptor; altering any chunk makes
      // decoding or descriptor parsing fail.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5hbnl2YWx1ZS5wcm90bxIOb3BhbXAucHJvdG8udjEi7gEKCEFueVZhbHVl",
            "EhYKDHN0cmluZ192YWx1ZRgBIAEoCUgAEhQKCmJvb2xfdmFsdWUYAiABKAhI",
            "ABITCglpbnRfdmFsdWUYAyABKANIABIWCgxkb3VibGVfdmFsdWUYBCABKAFI",
            "ABIxCgthcnJheV92YWx1ZRgFIAEoCzIaLm9wYW1wLnByb3RvLnYxLkFycmF5",
            "VmFsdWVIABI0Cgxrdmxpc3RfdmFsdWUYBiABKAsyHC5vcGFtcC5wcm90by52",
            "MS5LZXlWYWx1ZUxpc3RIABIVCgtieXRlc192YWx1ZRgHIAEoDEgAQgcKBXZh",
            "bHVlIjYKCkFycmF5VmFsdWUSKAoGdmFsdWVzGAEgAygLMhgub3BhbXAucHJv",
            "dG8udjEuQW55VmFsdWUiOAoMS2V5VmFsdWVMaXN0EigKBnZhbHVlcxgBIAMo",
            "CzIYLm9wYW1wLnByb3RvLnYxLktleVZhbHVlIkAKCEtleVZhbHVlEgsKA2tl",
            "eRgBIAEoCRInCgV2YWx1ZRgCIAEoCzIYLm9wYW1wLnByb3RvLnYxLkFueVZh",
            "bHVlQj9aLGdpdGh1Yi5jb20vb3Blbi10ZWxlbWV0cnkvb3BhbXAtZ28vcHJv",
            "dG9idWZzqgIOT3BBbXAuUHJvdG8uVjFiBnByb3RvMw=="));
      // The empty array means no dependency descriptors are supplied. The type infos are matched
      // to the descriptor's messages by position. Property names follow field order, and
      // AnyValue's seven fields share its single oneof, "Value".
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::OpAmp.Proto.V1.AnyValue), global::OpAmp.Proto.V1.AnyValue.Parser, new[]{ "StringValue", "BoolValue", "IntValue", "DoubleValue", "ArrayValue", "KvlistValue", "BytesValue" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::OpAmp.Proto.V1.ArrayValue), global::OpAmp.Proto.V1.ArrayValue.Parser, new[]{ "Values" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::OpAmp.Proto.V1.KeyValueList), global::OpAmp.Proto.V1.KeyValueList.Parser, new[]{ "Values" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::OpAmp.Proto.V1.KeyValue), global::OpAmp.Proto.V1.KeyValue.Parser, new[]{ "Key", "Value" }, null, null, null, null)
          }));
    }
    #endregion
  }
}
#endregion Designer generated code
