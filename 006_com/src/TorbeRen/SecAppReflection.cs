/*
 * Builds the protobuf file descriptor once from serialized descriptor bytes and binds each message
 * it declares to a generated C# class, its parser and its property names. The static constructor
 * does all the work on first access, so the descriptor exists before any lookup through
 * `Descriptor`. `Package.Descriptor` reads its `MessageDescriptor` from here by position. The
 * descriptor declares no dependencies on other descriptor files.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace TorbeRen {

  /// <summary>Holder for reflection information generated from proto/SecApp.proto</summary>
  internal static class SecAppReflection {

    #region Descriptor
    /// <summary>
    /// The runtime runs the static constructor before this getter's first call, so callers of this
    /// property never see null.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and read through `Descriptor`.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per application domain and blocks concurrent first callers until
    /// it finishes, so all of them see the same descriptor. If it throws, every later use of the
    /// class raises `TypeInitializationException`.
    /// </summary>
    static SecAppReflection() {
      // The serialized descriptor is Base64 text split into pieces and joined by `string.Concat`.
      // Malformed text makes `FromBase64String` throw `FormatException`, which surfaces through
      // the type initializer as described above.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJwcm90by9TZWNBcHAucHJvdG8SCmFwcGRfcHJvdG8iRAoHUGFja2FnZRIQ",
            "CghqYXJfcGF0aBgBIAEoCRIVCg1tYW5pZmVzdF9saXN0GAIgAygJEhAKCHBv",
            "bV9saXN0GAMgAygJIrsDChFNYW5hZ2VtZW50UmVxdWVzdBISCgplcG9jaF9t",
            "c2VjGAEgASgDEjgKDG1lc3NhZ2VfdHlwZRgCIAEoDjIiLmFwcGRfcHJvdG8u",
            "TWFuYWdlbWVudFJlcXVlc3QuVHlwZRILCgNhcHAYAyABKAkSDAoEdGllchgE",
            "IAEoCRIMCgRub2RlGAUgASgJEhIKCmFjY2Vzc19rZXkYBiABKAkSFAoMYWNj",
            "b3VudF9uYW1lGAcgASgJEhEKCW5vZGVfdXVpZBgMIAEoCRIRCglmaWxlX25h",
            "bWUYDSABKAkSDwoHdmVyc2lvbhgIIAEoAxINCgVmb3JjZRgOIAEoCBIQCghp",
            "bnN0YW5jZRgPIAEoCRIbChNhZ2VudF9idWlsZF92ZXJzaW9uGAkgASgJEhIK",
            "CmlzX3N0YXJ0ZWQYCiABKAgSEgoKaXNfZW5hYmxlZBgLIAEoCBITCgtpc19i",
            "bG9ja2luZxgQIAEoCBISCgphZ2VudF90eXBlGBEgASgJEhgKEHJlcXVlc3Rf",
            "cmVzcG9uc2UYEiADKAkiJQoEVHlwZRIdChlNRVNTQUdFX1RZUEVfUkVHSVNU",
            "UkFUSU9OEAAingEKEk1hbmFnZW1lbnRSZXNwb25zZRIQCghpc19lcnJvchgB",
            "IAEoCBIRCglub2RlX3V1aWQYAiABKAkSGgoSaGFzX3BvbGljeV9jb250ZW50",
            "GAMgASgIEhsKE3BvbGljeV9maWxlX2NvbnRlbnQYBCABKAkSGAoQc2VjdXJp",
            "dHlfZW5hYmxlZBgFIAEoCBIQCghyZXNwb25zZRgGIAEoCSKiAQoVU29ja2V0",
            "Q29ubmVjdGlvbkV2ZW50EhgKEHN0YW1wX2Vwb2NoX21zZWMYASABKAMSEQoJ",
            "aXNfc2VydmVyGAIgASgIEg4KBmlzX25pbxgDIAEoCBITCgtzdGFja190cmFj",
            "ZRgEIAEoCRITCgt0aHJlYWRfbmFtZRgFIAEoCRIVCg1zb2NrZXRfc3RyaW5n",
            "GAYgASgJEgsKA3VybBgHIAEoCSKtAQoMR2VuZXJpY0V2ZW50EhgKEHN0YW1w",
            "X2Vwb2NoX21zZWMYASABKAMSDAoEbmFtZRgCIAEoCRILCgNtc2cYAyABKAkS",
            "EwoLc3RhY2tfdHJhY2UYBCABKAkSEwoLdGhyZWFkX25hbWUYBSABKAkSGQoR",
            "c3VwcHJlc3NlZF9ldmVudHMYBiABKAMSDQoFYnRfaWQYByABKAMSFAoMcmVx",
            "dWVzdF9ndWlkGAggASgJIr4BCg5FeGNlcHRpb25FdmVudBIYChBzdGFtcF9l",
            "cG9jaF9tc2VjGAEgASgDEgwKBG5hbWUYAiABKAkSCwoDbXNnGAMgASgJEg0K",
            "BWNhdXNlGAQgASgJEhMKC3N0YWNrX3RyYWNlGAUgASgJEhMKC3RocmVhZF9u",
            "YW1lGAYgASgJEhkKEXN1cHByZXNzZWRfZXZlbnRzGAcgASgDEg0KBWJ0X2lk",
            "GAggASgDEhQKDHJlcXVlc3RfZ3VpZBgJIAEoCSLWAgoPUGVybWlzc2lvbkV2",
            "ZW50EhgKEHN0YW1wX2Vwb2NoX21zZWMYASABKAMSEgoKcGVybWlzc2lvbhgC",
            "IAEoCRITCgtzdGFja190cmFjZRgDIAEoCRIWCg5saWJyYXJ5X3NvdXJjZRgE",
            "IAEoCRJWChdzZWN1cml0eV9ldmVudF9pbmZvX21hcBgFIAMoCzI1LmFwcGRf",
            "cHJvdG8uUGVybWlzc2lvbkV2ZW50LlNlY3VyaXR5RXZlbnRJbmZvTWFwRW50",
            "cnkSEwoLdGhyZWFkX25hbWUYBiABKAkSGQoRc3VwcHJlc3NlZF9ldmVudHMY",
            "ByABKAMSDQoFYnRfaWQYCCABKAMSFAoMcmVxdWVzdF9ndWlkGAkgASgJGjsK",
            "GVNlY3VyaXR5RXZlbnRJbmZvTWFwRW50cnkSCwoDa2V5GAEgASgJEg0KBXZh",
            "bHVlGAIgASgJOgI4ASIuCgtCbG9ja2VkSW5mbxIPCgdibG9ja2VkGAEgASgI",
            "Eg4KBnJlYXNvbhgCIAEoCSL4AQoFRXZlbnQSGAoQc3RhbXBfZXBvY2hfbXNl",
            "YxgBIAEoAxIoCgdibG9ja2VkGAIgASgLMhcuYXBwZF9wcm90by5CbG9ja2Vk",
            "SW5mbxITCgtzdGFja190cmFjZRgDIAEoCRISCgVidF9pZBgEIAEoA0gBiAEB",
            "EhkKDHJlcXVlc3RfZ3VpZBgFIAEoCUgCiAEBEjsKFXByb2Nlc3NfZXhlY3V0",
            "ZV9ldmVudBgQIAEoCzIaLmFwcGRfcHJvdG8uUHJvY2Vzc0V4ZWN1dGVIAEIP",
            "Cg1ldmVudF9kZXRhaWxzQggKBl9idF9pZEIPCg1fcmVxdWVzdF9ndWlkIkUK",
            "DlByb2Nlc3NFeGVjdXRlEhkKEXdvcmtpbmdfZGlyZWN0b3J5GAEgASgJEhgK",
            "EGNvbW1hbmRfZWxlbWVudHMYAiADKAkiggQKDVNlY3VyaXR5RXZlbnQSEAoI",
            "ZXZlbnRfaWQYASABKAkSHQoVc3RhcnRfdGltZV9lcG9jaF9tc2VjGAIgASgD",
            "EhwKFHN0b3BfdGltZV9lcG9jaF9tc2VjGAMgASgDEhYKDmJsb2NrZWRfcmVh",
            "c29uGAQgASgJElUKF3RyYW5zYWN0aW9uX2RldGFpbHNfbWFwGAUgAygLMjQu",
            "YXBwZF9wcm90by5TZWN1cml0eUV2ZW50LlRyYW5zYWN0aW9uRGV0YWlsc01h",
            "cEVudHJ5EkAKHnRyYW5zYWN0aW9uX2dlbmVyaWNfZXZlbnRfbGlzdBgGIAMo",
            "CzIYLmFwcGRfcHJvdG8uR2VuZXJpY0V2ZW50EkQKIHRyYW5zYWN0aW9uX2V4",
            "Y2VwdGlvbl9ldmVudF9saXN0GAcgAygLMhouYXBwZF9wcm90by5FeGNlcHRp",
            "b25FdmVudBJGCiF0cmFuc2FjdGlvbl9wZXJtaXNzaW9uX2V2ZW50X2xpc3QY",
            "CCADKAsyGy5hcHBkX3Byb3RvLlBlcm1pc3Npb25FdmVudBIlCgpldmVudF9s",
            "aXN0GAkgAygLMhEuYXBwZF9wcm90by5FdmVudBo8ChpUcmFuc2FjdGlvbkRl",
            "dGFpbHNNYXBFbnRyeRILCgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAk6AjgB",
            "IlIKElNlY3VyaXR5RXZlbnRCYXRjaBI8ChlzZWN1cml0eV9ldmVudF9iYXRj",
            "aF9saXN0GAEgAygLMhkuYXBwZF9wcm90by5TZWN1cml0eUV2ZW50IjUKD0dl",
            "bmVyaWNSZXNwb25zZRIQCghyZXNwb25zZRgBIAEoCRIQCghpc19lcnJvchgC",
            "IAEoCCIiCg1BcmdlbnRvVGVuYW50EhEKCXRlbmFudF9pZBgBIAEoCSITChFU",
            "ZW5hbnRMaXN0UmVxdWVzdCJEChJUZW5hbnRMaXN0UmVzcG9uc2USLgoLdGVu",
            "YW50X2xpc3QYASADKAsyGS5hcHBkX3Byb3RvLkFyZ2VudG9UZW5hbnRCLAoQ",
            "Y29tLmFyZ2VudG8uYXBwZFoYYXJnZW50by9wcm90by9hcHBkX3Byb3RvYgZw",
            "cm90bzM="));
      // The empty array means no imported descriptor files. The entries must follow the order of
      // message types in the descriptor data, since the i-th message type is bound to the i-th
      // entry. Each entry gives the CLR type, its parser and its property names in field order.
      // `TenantListRequest` passes null names because it has no fields. `Event`'s fourth argument
      // names its oneofs. `ManagementRequest`'s fifth lists its nested enum. The `{ null }` arrays
      // for `PermissionEvent` and `SecurityEvent` stand for a nested map entry type with no CLR
      // class.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.Package), global::TorbeRen.Package.Parser, new[]{ "JarPath", "ManifestList", "PomList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.ManagementRequest), global::TorbeRen.ManagementRequest.Parser, new[]{ "EpochMsec", "MessageType", "App", "Tier", "Node", "AccessKey", "AccountName", "NodeUuid", "FileName", "Version", "Force", "Instance", "AgentBuildVersion", "IsStarted", "IsEnabled", "IsBlocking", "AgentType", "RequestResponse" }, null, new[]{ typeof(global::TorbeRen.ManagementRequest.Types.Type) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.ManagementResponse), global::TorbeRen.ManagementResponse.Parser, new[]{ "IsError", "NodeUuid", "HasPolicyContent", "PolicyFileContent", "SecurityEnabled", "Response" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.SocketConnectionEvent), global::TorbeRen.SocketConnectionEvent.Parser, new[]{ "StampEpochMsec", "IsServer", "IsNio", "StackTrace", "ThreadName", "SocketString", "Url" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.GenericEvent), global::TorbeRen.GenericEvent.Parser, new[]{ "StampEpochMsec", "Name", "Msg", "StackTrace", "ThreadName", "SuppressedEvents", "BtId", "RequestGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.ExceptionEvent), global::TorbeRen.ExceptionEvent.Parser, new[]{ "StampEpochMsec", "Name", "Msg", "Cause", "StackTrace", "ThreadName", "SuppressedEvents", "BtId", "RequestGuid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.PermissionEvent), global::TorbeRen.PermissionEvent.Parser, new[]{ "StampEpochMsec", "Permission", "StackTrace", "LibrarySource", "SecurityEventInfoMap", "ThreadName", "SuppressedEvents", "BtId", "RequestGuid" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.BlockedInfo), global::TorbeRen.BlockedInfo.Parser, new[]{ "Blocked", "Reason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.Event), global::TorbeRen.Event.Parser, new[]{ "StampEpochMsec", "Blocked", "StackTrace", "BtId", "RequestGuid", "ProcessExecuteEvent" }, new[]{ "EventDetails", "BtId", "RequestGuid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.ProcessExecute), global::TorbeRen.ProcessExecute.Parser, new[]{ "WorkingDirectory", "CommandElements" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.SecurityEvent), global::TorbeRen.SecurityEvent.Parser, new[]{ "EventId", "StartTimeEpochMsec", "StopTimeEpochMsec", "BlockedReason", "TransactionDetailsMap", "TransactionGenericEventList", "TransactionExceptionEventList", "TransactionPermissionEventList", "EventList" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.SecurityEventBatch), global::TorbeRen.SecurityEventBatch.Parser, new[]{ "SecurityEventBatchList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.GenericResponse), global::TorbeRen.GenericResponse.Parser, new[]{ "Response", "IsError" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.CaldenexTenant), global::TorbeRen.CaldenexTenant.Parser, new[]{ "TenantId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.TenantListRequest), global::TorbeRen.TenantListRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::TorbeRen.TenantListResponse), global::TorbeRen.TenantListResponse.Parser, new[]{ "TenantList" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
