#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  /// <summary>Holder for reflection information generated from NetVizControllerConfiguration.proto</summary>
  internal static class NetVizControllerConfigurationReflection {
    #region Descriptor

    /// <summary>
    /// Holds the descriptor built by the static constructor, which is the only place that writes
    /// it. Callers can never see it as null, because the runtime finishes the type initializer
    /// before any static member is reached. If that initializer throws, the field is never set.
    /// Every later access to the class then raises TypeInitializationException instead of returning
    /// null. Reassigning the field elsewhere would break the shared instance, because all
    /// reflection over these messages goes through it.
    /// </summary>
    static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Entry point for protobuf reflection over every message this schema declares, such as
    /// NetVizAgent, FlowGroup and PacketCaptureSettings. Other reflection classes that import this
    /// schema would pass this value in their own dependency arrays, just as this class passes
    /// ProtocolBufferPayloadReflection.Descriptor and DtoBaseReflection.Descriptor. The property
    /// has no setter, so callers cannot swap the descriptor. Each call returns the same object,
    /// which makes reference comparisons between descriptors obtained here meaningful.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field with no null check, lazy creation or locking. All three are unneeded
      // because the runtime runs the static constructor exactly once and makes the other threads
      // wait for it. A new lazy path added here would have to keep that one-instance guarantee.
      get { return descriptor; }
    }

    /// <summary>
    /// An explicit static constructor means the type is not marked beforefieldinit. The descriptor
    /// is therefore built exactly at the first access to Descriptor, not at some earlier point the
    /// runtime might choose. The runtime runs it once per application domain, and concurrent first
    /// callers block until it completes. Any exception raised inside is wrapped in
    /// TypeInitializationException. After that the class stays unusable for the life of the domain,
    /// so a corrupted embedded string or a mismatched type list fails hard on first use.
    /// </summary>
    static NetVizControllerConfigurationReflection() {
      // FromGeneratedCode takes three inputs. The first is the serialized descriptor bytes:
      // string.Concat joins the base64 chunks and Convert.FromBase64String decodes them, throwing
      // FormatException if any chunk is damaged. The second is the dependency array. Reading each
      // dependency's Descriptor runs that class's static constructor first, so imported
      // descriptors exist before this one is linked. The third is the CLR type map. Its outer null
      // means the file declares no top-level enums. The nested entries pair with the schema's
      // messages by position, so they must stay in declaration order. Inside each entry, the
      // property names pair with fields by position, so NetVizAgent's first name, Id, binds to its
      // first field. The trailing three nulls mean no oneofs, no nested enums and no nested
      // messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(
          System.Convert.FromBase64String(
              string.Concat(
                  "CiNOZXRWaXpDb250cm9sbGVyQ29uZmlndXJhdGlvbi5wcm90bxIWY29tLnJh", 
                  "bGJldmVsLmVlLmR0by5wYhobUHJvdG9jb2xCdWZmZXJQYXlsb2FkLnByb3Rv", 
                  "Gg1EdG9CYXNlLnByb3RvIrsCCgtOZXRWaXpBZ2VudBIKCgJpZBgCIAEoAxIU", 
                  "Cgx1bmlxdWVIb3N0SWQYAyABKAkSGwoTbGFzdFVwZGF0ZVRpbWVzdGFtcBgE", 
                  "IAEoAxIQCghob3N0TmFtZRgFIAEoCRIPCgd2ZXJzaW9uGAYgASgJEg4KBm9z", 
                  "TmFtZRgHIAEoCRIRCglvc1ZlcnNpb24YCCABKAkSEQoJbGFzdFN0YXJ0GAkg", 
                  "ASgDEhIKCmluc3RhbGxEaXIYCiABKAkSEwoLaW5zdGFsbFRpbWUYCyABKAMS", 
                  "EQoJcHJvY2Vzc0lEGAwgASgFEhMKC2lwQWRkcmVzc2VzGA0gAygJEhUKDW5l", 
                  "dFZpekRtbU1vZGUYDiABKAkSDQoFc3RhdGUYDyABKAkSHQoVY29uZmlndXJh", 
                  "dGlvblNldHRpbmdzGBAgASgJIqACChdOZXRWaXpBZ2VudENvbmZpZ0FjdGlv", 
                  "bhIWCg5jb25maWdBY3Rpb25JZBgCIAEoAxIfChdjb25maWd1cmF0aW9uQWN0", 
                  "aW9uVHlwZRgDIAEoCRISCgphZ2VudFN0YXRlGAQgASgJEhUKDW5ldFZpekRt", 
                  "bU1vZGUYBSABKAkSQwoMcGNhcFNldHRpbmdzGAYgASgLMi0uY29tLnJhbGJl", 
                  "dmVsLmVlLmR0by5wYi5QYWNrZXRDYXB0dXJlU2V0dGluZ3MSSwoMYWN0aW9u", 
                  "U3RhdHVzGAcgASgLMjUuY29tLnJhbGJldmVsLmVlLmR0by5wYi5OZXRWaXpB", 
                  "Z2VudENvbmZpZ0FjdGlvblN0YXR1cxIPCgdhZ2VudElkGAggASgDInQKHU5l", 
                  "dFZpekFnZW50Q29uZmlnQWN0aW9uU3RhdHVzEiQKHG5ldFZpekFnZW50Q29u", 
                  "ZmlnQWN0aW9uU3RhdGUYAiABKAkSFAoMZXJyb3JNZXNzYWdlGAMgASgJEhcK", 
                  "D3JlY2VudFRpbWVTdGFtcBgEIAEoAyJMChhOZXRWaXpBZ2VudENvbmZpZ3Vy", 
                  "YXRpb24SCgoCaWQYAiABKAMSFQoNbmV0Vml6RG1tTW9kZRgDIAEoCRINCgVz", 
                  "dGF0ZRgEIAEoCSKgAQoJQ2FsbENoYWluEj4KDHNvdXJjZUVudGl0eRgCIAEo", 
                  "CzIoLmNvbS5yYWxiZXZlbC5lZS5kdG8ucGIuRW50aXR5RGVmaW5pdGlvbhI8", 
                  "CgpkZXN0RW50aXR5GAMgASgLMiguY29tLnJhbGJldmVsLmVlLmR0by5wYi5F", 
                  "bnRpdHlEZWZpbml0aW9uEhUKDWFwcGxpY2F0aW9uSWQYBCABKAMifgoVQ2Fs", 
                  "bENoYWluSW50ZXJjb25uZWN0EgoKAmlkGAIgASgDEjQKCWNhbGxDaGFpbhgD", 
                  "IAEoCzIhLmNvbS5yYWxiZXZlbC5lZS5kdG8ucGIuQ2FsbENoYWluEhUKDWFw", 
                  "cGxpY2F0aW9uSWQYBCABKAMSDAoEdHlwZRgFIAEoCSLGAQoQQ2FsbENoYWlu", 
                  "U2VnbWVudBIKCgJpZBgCIAEoAxJDCgxpbnRlcmNvbm5lY3QYAyABKAsyLS5j", 
                  "b20ucmFsYmV2ZWwuZWUuZHRvLnBiLkNhbGxDaGFpbkludGVyY29ubmVjdBIR", 
                  "CglkaXJlY3Rpb24YBCABKAkSFQoNYXBwbGljYXRpb25JZBgFIAEoAxIRCglj", 
                  "cmVhdGVkT24YBiABKAMSEgoKbW9kaWZpZWRPbhgHIAEoAxIQCgh1bm1hcHBl", 
                  "ZBgIIAEoCCKvAQoJRmxvd0dyb3VwEgoKAmlkGAIgASgDEg0KBXNyY0lQGAMg", 
                  "ASgJEg4KBmRlc3RJUBgEIAEoCRIQCghkZXN0UG9ydBgFIAEoAxIQCghwcm90", 
                  "b2NvbBgGIAEoCRIVCg1mbG93R3JvdXBUeXBlGAcgASgJEhEKCWNyZWF0ZWRP", 
                  "bhgIIAEoAxISCgptb2RpZmllZE9uGAkgASgDEhUKDWFwcGxpY2F0aW9uSWQY", 
                  "CiABKAMixAEKHUZsb3dHcm91cHNSZWdpc3RyYXRpb25SZXF1ZXN0EkIKEGNh", 
                  "bGxDaGFpblNlZ21lbnQYAiABKAsyKC5jb20ucmFsYmV2ZWwuZWUuZHRvLnBi", 
                  "LkNhbGxDaGFpblNlZ21lbnQSNQoKZmxvd0dyb3VwcxgDIAMoCzIhLmNvbS5y", 
                  "YWxiZXZlbC5lZS5kdG8ucGIuRmxvd0dyb3VwEg4KBm5vZGVJZBgEIAEoAxIY", 
                  "ChB1bm1hcHBpbmdSZXF1ZXN0GAUgASgIIvkDCh5GbG93R3JvdXBzUmVnaXN0", 
                  "cmF0aW9uUmVzcG9uc2USVQoXbmV0d29ya0xpbmtzQnlGbG93R3JvdXAYAiAD", 
                  "KAsyNC5jb20ucmFsYmV2ZWwuZWUuZHRvLnBiLkZsb3dHcm91cFRvUmVwZWF0", 
                  "ZWRJbnQ2NFBhaXISQwoRY2FsbENoYWluU2VnbWVudHMYAyADKAsyKC5jb20u", 
                  "cmFsYmV2ZWwuZWUuZHRvLnBiLkNhbGxDaGFpblNlZ21lbnQSZQocY2FsbENo", 
                  "YWluU2VnbWVudHNCeUZsb3dHcm91cBgEIAMoCzI/LmNvbS5yYWxiZXZlbC5l", 
                  "ZS5kdG8ucGIuRmxvd0dyb3VwVG9SZXBlYXRlZENhbGxDaGFpblNlZ21lbnRQ", 
                  "YWlyEmEKI2RlbGV0ZWRGbG93R3JvdXBOZXR3b3JrTGlua01hcHBpbmdzGAUg", 
                  "AygLMjQuY29tLnJhbGJldmVsLmVlLmR0by5wYi5GbG93R3JvdXBUb1JlcGVh", 
                  "dGVkSW50NjRQYWlyEnEKKGRlbGV0ZWRGbG93R3JvdXBDYWxsQ2hhaW5TZWdt", 
                  "ZW50TWFwcGluZ3MYBiADKAsyPy5jb20ucmFsYmV2ZWwuZWUuZHRvLnBiLkZs", 
                  "b3dHcm91cFRvUmVwZWF0ZWRDYWxsQ2hhaW5TZWdtZW50UGFpciJdChxGbG93", 
                  "R3JvdXBUb1JlcGVhdGVkSW50NjRQYWlyEi4KA2tleRgBIAEoCzIhLmNvbS5y", 
                  "YWxiZXZlbC5lZS5kdG8ucGIuRmxvd0dyb3VwEg0KBXZhbHVlGAIgAygDIpIB", 
                  "CidGbG93R3JvdXBUb1JlcGVhdGVkQ2FsbENoYWluU2VnbWVudFBhaXISLgoD", 
                  "a2V5GAEgASgLMiEuY29tLnJhbGJldmVsLmVlLmR0by5wYi5GbG93R3JvdXAS", 
                  "NwoFdmFsdWUYAiADKAsyKC5jb20ucmFsYmV2ZWwuZWUuZHRvLnBiLkNhbGxD", 
                  "aGFpblNlZ21lbnQi+AEKEE5ldFZpeklQTWV0YWRhdGESCgoCaWQYAiABKAMS", 
                  "CgoCaXAYAyABKAkSDAoEZnFkbhgEIAEoCRJGCgpwcm9wZXJ0aWVzGAUgASgL", 
                  "MjIuY29tLnJhbGJldmVsLmVlLmR0by5wYi5OZXRWaXpJUE1ldGFkYXRhUHJv", 
                  "cGVydGllcxI4CgZlbnRpdHkYBiABKAsyKC5jb20ucmFsYmV2ZWwuZWUuZHRv", 
                  "LnBiLkVudGl0eURlZmluaXRpb24SEQoJY3JlYXRlZE9uGAcgASgDEhIKCm1v", 
                  "ZGlmaWVkT24YCCABKAMSFQoNYXBwbGljYXRpb25JZBgJIAEoAyIqChpOZXRW", 
                  "aXpJUE1ldGFkYXRhUHJvcGVydGllcxIMCgRmbGFnGAIgASgIIjEKD0NhcHR1", 
                  "cmVTZXR0aW5ncxIQCghkdXJhdGlvbhgCIAEoAxIMCgRzaXplGAMgASgDIvsC", 
                  "ChVQYWNrZXRDYXB0dXJlU2V0dGluZ3MSDgoGcGNhcElkGAIgASgDEkAKD2Nh", 
                  "cHR1cmVTZXR0aW5ncxgDIAEoCzInLmNvbS5yYWxiZXZlbC5lZS5kdG8ucGIu", 
                  "Q2FwdHVyZVNldHRpbmdzEkAKD3N0b3JhZ2VTZXR0aW5ncxgEIAEoCzInLmNv", 
                  "bS5yYWxiZXZlbC5lZS5kdG8ucGIuU3RvcmFnZVNldHRpbmdzEkoKFHJlbW90", 
                  "ZVNlcnZlclNldHRpbmdzGAUgASgLMiwuY29tLnJhbGJldmVsLmVlLmR0by5w", 
                  "Yi5SZW1vdGVTZXJ2ZXJTZXR0aW5ncxIcChRyZW1vdGVTdG9yYWdlRW5hYmxl", 
                  "ZBgGIAEoCBIWCg5maWxlTmFtZVByZWZpeBgHIAEoCRIRCgljcmVhdGVkT24Y", 
                  "CCABKAMSEgoKbW9kaWZpZWRPbhgJIAEoAxIRCgljcmVhdGVkQnkYCiABKAkS", 
                  "EgoKbW9kaWZpZWRCeRgLIAEoCSKQAQoUUmVtb3RlU2VydmVyU2V0dGluZ3MS", 
                  "DAoEaG9zdBgCIAEoCRIMCgRwb3J0GAMgASgFEhIKCnJlbW90ZVBhdGgYBCAB", 
                  "KAkSFgoOcmVtb3RlVXNlcm5hbWUYBSABKAkSFgoOcmVtb3RlUGFzc3dvcmQY", 
                  "BiABKAkSGAoQc2VsZWN0ZWRQcm90b2NvbBgHIAEoCSI/Cg9TdG9yYWdlU2V0", 
                  "dGluZ3MSGQoRbWF4QWxsb2NhdGVkU3BhY2UYAiABKAUSEQoJbG9jYWxQYXRo", 
                  "GAMgASgJIiAKD0ludDY0Q29sbGVjdGlvbhINCgVsb25ncxgBIAMoAyJyCidG", 
                  "bG93R3JvdXBzUmVnaXN0cmF0aW9uUmVxdWVzdENvbGxlY3Rpb24SRwoIcmVx", 
                  "dWVzdHMYASADKAsyNS5jb20ucmFsYmV2ZWwuZWUuZHRvLnBiLkZsb3dHcm91", 
                  "cHNSZWdpc3RyYXRpb25SZXF1ZXN0IlUKGk5ldFZpeklQTWV0YWRhdGFDb2xs", 
                  "ZWN0aW9uEjcKBWl0ZW1zGAEgAygLMiguY29tLnJhbGJldmVsLmVlLmR0by5w", 
                  "Yi5OZXRWaXpJUE1ldGFkYXRhInIKI1N0cmluZ1RvTmV0Vml6QWdlbnRDb25m", 
                  "aWdBY3Rpb25QYWlyEgsKA2tleRgBIAEoCRI+CgV2YWx1ZRgCIAEoCzIvLmNv", 
                  "bS5yYWxiZXZlbC5lZS5kdG8ucGIuTmV0Vml6QWdlbnRDb25maWdBY3Rpb24i", 
                  "cAoiU3RyaW5nVG9OZXRWaXpBZ2VudENvbmZpZ0FjdGlvbk1hcBJKCgVwYWly", 
                  "cxgBIAMoCzI7LmNvbS5yYWxiZXZlbC5lZS5kdG8ucGIuU3RyaW5nVG9OZXRW", 
                  "aXpBZ2VudENvbmZpZ0FjdGlvblBhaXIifAonTG9uZ1RvTmV0Vml6QWdlbnRD", 
                  "b25maWdBY3Rpb25TdGF0dXNQYWlyEgsKA2tleRgBIAEoAxJECgV2YWx1ZRgC", 
                  "IAEoCzI1LmNvbS5yYWxiZXZlbC5lZS5kdG8ucGIuTmV0Vml6QWdlbnRDb25m", 
                  "aWdBY3Rpb25TdGF0dXMieAomTG9uZ1RvTmV0Vml6QWdlbnRDb25maWdBY3Rp", 
                  "b25TdGF0dXNNYXASTgoFcGFpcnMYASADKAsyPy5jb20ucmFsYmV2ZWwuZWUu", 
                  "ZHRvLnBiLkxvbmdUb05ldFZpekFnZW50Q29uZmlnQWN0aW9uU3RhdHVzUGFp", 
                  "ciIYCgdCb29sZWFuEg0KBXZhbHVlGAEgASgIIhUKBExvbmcSDQoFdmFsdWUY", 
                  "ASABKANiBnByb3RvMw==")),
          new pbr::FileDescriptor[] { global::Com.Ralbevel.Ee.Rest.Controller.Proto.Request.ProtocolBufferPayloadReflection.Descriptor, global::Com.Ralbevel.Ee.Dto.Pb.DtoBaseReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgent), global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgent.Parser, new[]{ "Id", "UniqueHostId", "LastUpdateTimestamp", "HostName", "Version", "OsName", "OsVersion", "LastStart", "InstallDir", "InstallTime", "ProcessID", "IpAddresses", "NetVizDmmMode", "State", "ConfigurationSettings" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfigAction), global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfigAction.Parser, new[]{ "ConfigActionId", "ConfigurationActionType", "AgentState", "NetVizDmmMode", "PcapSettings", "ActionStatus", "AgentId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfigActionStatus), global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfigActionStatus.Parser, new[]{ "NetVizAgentConfigActionState", "ErrorMessage", "RecentTimeStamp" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfiguration), global::Com.Ralbevel.Ee.Dto.Pb.NetVizAgentConfiguration.Parser, new[]{ "Id", "NetVizDmmMode", "State" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.CallChain), global::Com.Ralbevel.Ee.Dto.Pb.CallChain.Parser, new[]{ "SourceEntity", "DestEntity", "ApplicationId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.CallChainInterconnect), global::Com.Ralbevel.Ee.Dto.Pb.CallChainInterconnect.Parser, new[]{ "Id", "CallChain", "ApplicationId", "Type" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.CallChainSegment), global::Com.Ralbevel.Ee.Dto.Pb.CallChainSegment.Parser, new[]{ "Id", "Interconnect", "Direction", "ApplicationId", "CreatedOn", "ModifiedOn", "Unmapped" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.FlowGroup), global::Com.Ralbevel.Ee.Dto.Pb.FlowGroup.Parser, new[]{ "Id", "SrcIP", "DestIP", "DestPort", "Protocol", "FlowGroupType", "CreatedOn", "ModifiedOn", "ApplicationId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationRequest), global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationRequest.Parser, new[]{ "CallChainSegment", "FlowGroups", "NodeId", "UnmappingRequest" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationResponse), global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationResponse.Parser, new[]{ "NetworkLinksByFlowGroup", "CallChainSegments", "CallChainSegmentsByFlowGroup", "DeletedFlowGroupNetworkLinkMappings", "DeletedFlowGroupCallChainSegmentMappings" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupToRepeatedInt64Pair), global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupToRepeatedInt64Pair.Parser, new[]{ "Key", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupToRepeatedCallChainSegmentPair), global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupToRepeatedCallChainSegmentPair.Parser, new[]{ "Key", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadata), global::Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadata.Parser, new[]{ "Id", "Ip", "Fqdn", "Properties", "Entity", "CreatedOn", "ModifiedOn", "ApplicationId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataProperties), global::Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataProperties.Parser, new[]{ "Flag" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.CaptureSettings), global::Com.Ralbevel.Ee.Dto.Pb.CaptureSettings.Parser, new[]{ "Duration", "Size" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.PacketCaptureSettings), global::Com.Ralbevel.Ee.Dto.Pb.PacketCaptureSettings.Parser, new[]{ "PcapId", "CaptureSettings", "StorageSettings", "RemoteServerSettings", "RemoteStorageEnabled", "FileNamePrefix", "CreatedOn", "ModifiedOn", "CreatedBy", "ModifiedBy" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.RemoteServerSettings), global::Com.Ralbevel.Ee.Dto.Pb.RemoteServerSettings.Parser, new[]{ "Host", "Port", "RemotePath", "RemoteUsername", "RemotePassword", "SelectedProtocol" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.StorageSettings), global::Com.Ralbevel.Ee.Dto.Pb.StorageSettings.Parser, new[]{ "MaxAllocatedSpace", "LocalPath" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.Int64Collection), global::Com.Ralbevel.Ee.Dto.Pb.Int64Collection.Parser, new[]{ "Longs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationRequestCollection), global::Com.Ralbevel.Ee.Dto.Pb.FlowGroupsRegistrationRequestCollection.Parser, new[]{ "Requests" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataCollection), global::Com.Ralbevel.Ee.Dto.Pb.NetVizIPMetadataCollection.Parser, new[]{ "Items" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.StringToNetVizAgentConfigActionPair), global::Com.Ralbevel.Ee.Dto.Pb.StringToNetVizAgentConfigActionPair.Parser, new[]{ "Key", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.StringToNetVizAgentConfigActionMap), global::Com.Ralbevel.Ee.Dto.Pb.StringToNetVizAgentConfigActionMap.Parser, new[]{ "Pairs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.LongToNetVizAgentConfigActionStatusPair), global::Com.Ralbevel.Ee.Dto.Pb.LongToNetVizAgentConfigActionStatusPair.Parser, new[]{ "Key", "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.LongToNetVizAgentConfigActionStatusMap), global::Com.Ralbevel.Ee.Dto.Pb.LongToNetVizAgentConfigActionStatusMap.Parser, new[]{ "Pairs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.Boolean), global::Com.Ralbevel.Ee.Dto.Pb.Boolean.Parser, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Com.Ralbevel.Ee.Dto.Pb.Long), global::Com.Ralbevel.Ee.Dto.Pb.Long.Parser, new[]{ "Value" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
