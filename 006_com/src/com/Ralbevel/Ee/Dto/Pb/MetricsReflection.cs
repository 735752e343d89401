/*
 * Builds, once per process, the reflection descriptor for Metrics.proto from a serialized
 * descriptor embedded as Base64 text. The static constructor decodes that text, links it to the
 * descriptor of a dependency file so cross-file type references resolve, and maps four message
 * types to their CLR classes, parsers and property names. Message classes reach their reflection
 * data through the Descriptor property.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  /// <summary>Holder for reflection information generated from Metrics.proto</summary>
  internal static class MetricsReflection {

    #region Descriptor
    /// <summary>File descriptor for Metrics.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Is never null once the class is usable, because the static constructor assigns it before
      // any static member can be read.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs exactly once, before the first access to a static member, so later reads of Descriptor
    /// cost nothing.
    /// </summary>
    static MetricsReflection() {
      // The concatenated text decodes into the serialized descriptor bytes that FromGeneratedCode
      // parses; it is split into chunks only to keep the source lines short.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ci9wcm90by9hZ2VudC1hcGktZ2VuZXJhdGVkLXByb3RvczMvTWV0cmljcy5w",
            "cm90bxIZY29tLnNpbmd1bGFyaXR5LmVlLmR0by5wYhobUHJvdG9jb2xCdWZm",
            "ZXJQYXlsb2FkLnByb3RvIpkBCg1SYXdNZXRyaWNEYXRhEkgKEG1ldHJpY0lk",
            "ZW50aWZpZXIYAiABKAsyLi5jb20uc2luZ3VsYXJpdHkuZWUuZHRvLnBiLlJh",
            "d01ldHJpY0lkZW50aWZpZXISPgoLbWV0cmljVmFsdWUYAyABKAsyKS5jb20u",
            "c2luZ3VsYXJpdHkuZWUuZHRvLnBiLlJhd01ldHJpY1ZhbHVlIlgKEVJhd01l",
            "dHJpY0RhdGFMaXN0EkMKEXJhd21ldHJpY2RhdGFMaXN0GAIgAygLMiguY29t",
            "LnNpbmd1bGFyaXR5LmVlLmR0by5wYi5SYXdNZXRyaWNEYXRhIqIBChNSYXdN",
            "ZXRyaWNJZGVudGlmaWVyEgoKAmlkGAIgASgDEgwKBG5hbWUYAyABKAkSFgoO",
            "dGltZVJvbGx1cFR5cGUYBCABKAkSGQoRY2x1c3RlclJvbGx1cFR5cGUYBSAB",
            "KAkSEAoIaG9sZVR5cGUYBiABKAkSEQoJYWdlbnRUeXBlGAcgASgJEhkKEWxp",
            "dGVBbGVydENvbmZpZ0lkGAggASgJIlcKDlJhd01ldHJpY1ZhbHVlEgsKA3N1",
            "bRgCIAEoAxINCgVjb3VudBgDIAEoAxILCgNtaW4YBCABKAMSCwoDbWF4GAUg",
            "ASgDEg8KB2N1cnJlbnQYBiABKANiBnByb3RvMw=="));
      // The dependency array must list every imported file, and reading its Descriptor runs that
      // class's own initializer first. The four GeneratedClrTypeInfo entries must follow the order
      // of messages in the file, and each name array follows its message's field order. The four
      // nulls after each name array mean no oneofs, nested enums, extensions or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Com.Ralbevel.Ee.Rest.Controller.Proto.Request.ProtocolBufferPayloadReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.RawMetricData), global::Com.Ralbevel.Ee.Dto.Pb.RawMetricData.Parser, new[]{ "MetricIdentifier", "MetricValue" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList), global::Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList.Parser, new[]{ "RawmetricdataList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.RawMetricIdentifier), global::Com.Ralbevel.Ee.Dto.Pb.RawMetricIdentifier.Parser, new[]{ "Id", "Name", "TimeRollupType", "ClusterRollupType", "HoleType", "AgentType", "LiteAlertConfigId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.RawMetricValue), global::Com.Ralbevel.Ee.Dto.Pb.RawMetricValue.Parser, new[]{ "Sum", "Count", "Min", "Max", "Current" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
