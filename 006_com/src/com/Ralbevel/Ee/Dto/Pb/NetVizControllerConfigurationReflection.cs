#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Com.Ralbevel.Ee.Dto.Pb {

  /// <summary>Holder for reflection information generated from protobuf/netviz-agent-api-protos3/main/proto3/NetVizControllerConfiguration.proto</summary>
  internal static class NetVizControllerConfigurationReflection {
    #region Descriptor

    /// <summary>
    /// The field is assigned only in the static constructor and never changes after that. Every
    /// message type in this file shares this one instance, so reference comparisons between their
    /// file descriptors hold.
    /// </summary>
    static pbr::FileDescriptor descriptor;
    /// <summary>
    /// This getter is the single entry point used by the message types to find their
    /// MessageDescriptor, and by dependent files that import this schema. Touching it is what
    /// triggers the static constructor.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter never returns null once the type initializer has completed successfully. If
      // initialization failed, the getter cannot be reached at all, because the access throws
      // instead.
      get { return descriptor; }
    }

    /// <summary>
    /// The CLR runs this static constructor at most once, on first access to the class, and blocks
    /// other threads until it finishes. This is why the descriptor field needs no locking and is
    /// never observed half-built.
    /// </summary>
    static NetVizControllerConfigurationReflection() {
      // The list of dependency descriptors must contain every file the serialized descriptor
      // imports, and in the same order. Each dependency's own Descriptor getter runs its type
      // initializer first, so both dependencies are fully built before this file is cross-linked.
      // A missing or reordered dependency makes the build fail, because message fields that refer
      // to types in those files cannot be resolved.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(
          System.Convert.FromBase64String(
              string.Concat(
                  "Ck5wcm90by9uZXR2aXotYWdlbnQtYXBpLXByb3RvczMvbWFpbi9wcm90bzMv", 
                  "TmV0Vml6Q29udHJvbGxlckNvbmZpZ3VyYXRpb24ucHJvdG8SGWNvbS5zaW5n", 
                  "dWxhcml0eS5lZS5kdG8ucGIaG1Byb3RvY29sQnVmZmVyUGF5bG9hZC5wcm90", 
                  "bxoNRHRvQmFzZS5wcm90byK7AgoLTmV0Vml6QWdlbnQSCgoCaWQYAiABKAMS", 
                  "FAoMdW5pcXVlSG9zdElkGAMgASgJEhsKE2xhc3RVcGRhdGVUaW1lc3RhbXAY", 
                  "BCABKAMSEAoIaG9zdE5hbWUYBSABKAkSDwoHdmVyc2lvbhgGIAEoCRIOCgZv", 
                  "c05hbWUYByABKAkSEQoJb3NWZXJzaW9uGAggASgJEhEKCWxhc3RTdGFydBgJ", 
                  "IAEoAxISCgppbnN0YWxsRGlyGAogASgJEhMKC2luc3RhbGxUaW1lGAsgASgD", 
                  "EhEKCXByb2Nlc3NJRBgMIAEoBRITCgtpcEFkZHJlc3NlcxgNIAMoCRIVCg1u", 
                  "ZXRWaXpEbW1Nb2RlGA4gASgJEg0KBXN0YXRlGA8gASgJEh0KFWNvbmZpZ3Vy", 
                  "YXRpb25TZXR0aW5ncxgQIAEoCSKmAgoXTmV0Vml6QWdlbnRDb25maWdBY3Rp", 
                  "b24SFgoOY29uZmlnQWN0aW9uSWQYAiABKAMSHwoXY29uZmlndXJhdGlvbkFj", 
                  "dGlvblR5cGUYAyABKAkSEgoKYWdlbnRTdGF0ZRgEIAEoCRIVCg1uZXRWaXpE", 
                  "bW1Nb2RlGAUgASgJEkYKDHBjYXBTZXR0aW5ncxgGIAEoCzIwLmNvbS5zaW5n", 
                  "dWxhcml0eS5lZS5kdG8ucGIuUGFja2V0Q2FwdHVyZVNldHRpbmdzEk4KDGFj", 
                  "dGlvblN0YXR1cxgHIAEoCzI4LmNvbS5zaW5ndWxhcml0eS5lZS5kdG8ucGIu", 
                  "TmV0Vml6QWdlbnRDb25maWdBY3Rpb25TdGF0dXMSDwoHYWdlbnRJZBgIIAEo", 
                  "AyJ0Ch1OZXRWaXpBZ2VudENvbmZpZ0FjdGlvblN0YXR1cxIkChxuZXRWaXpB", 
                  "Z2VudENvbmZpZ0FjdGlvblN0YXRlGAIgASgJEhQKDGVycm9yTWVzc2FnZRgD", 
                  "IAEoCRIXCg9yZWNlbnRUaW1lU3RhbXAYBCABKAMiTAoYTmV0Vml6QWdlbnRD", 
                  "b25maWd1cmF0aW9uEgoKAmlkGAIgASgDEhUKDW5ldFZpekRtbU1vZGUYAyAB", 
                  "KAkSDQoFc3RhdGUYBCABKAkipgEKCUNhbGxDaGFpbhJBCgxzb3VyY2VFbnRp", 
                  "dHkYAiABKAsyKy5jb20uc2luZ3VsYXJpdHkuZWUuZHRvLnBiLkVudGl0eURl", 
                  "ZmluaXRpb24SPwoKZGVzdEVudGl0eRgDIAEoCzIrLmNvbS5zaW5ndWxhcml0", 
                  "eS5lZS5kdG8ucGIuRW50aXR5RGVmaW5pdGlvbhIVCg1hcHBsaWNhdGlvbklk", 
                  "GAQgASgDIoEBChVDYWxsQ2hhaW5JbnRlcmNvbm5lY3QSCgoCaWQYAiABKAMS", 
                  "NwoJY2FsbENoYWluGAMgASgLMiQuY29tLnNpbmd1bGFyaXR5LmVlLmR0by5w", 
                  "Yi5DYWxsQ2hhaW4SFQoNYXBwbGljYXRpb25JZBgEIAEoAxIMCgR0eXBlGAUg", 
                  "ASgJIskBChBDYWxsQ2hhaW5TZWdtZW50EgoKAmlkGAIgASgDEkYKDGludGVy", 
                  "Y29ubmVjdBgDIAEoCzIwLmNvbS5zaW5ndWxhcml0eS5lZS5kdG8ucGIuQ2Fs", 
                  "bENoYWluSW50ZXJjb25uZWN0EhEKCWRpcmVjdGlvbhgEIAEoCRIVCg1hcHBs", 
                  "aWNhdGlvbklkGAUgASgDEhEKCWNyZWF0ZWRPbhgGIAEoAxISCgptb2RpZmll", 
                  "ZE9uGAcgASgDEhAKCHVubWFwcGVkGAggASgIIq8BCglGbG93R3JvdXASCgoC", 
                  "aWQYAiABKAMSDQoFc3JjSVAYAyABKAkSDgoGZGVzdElQGAQgASgJEhAKCGRl", 
                  "c3RQb3J0GAUgASgDEhAKCHByb3RvY29sGAYgASgJEhUKDWZsb3dHcm91cFR5", 
                  "cGUYByABKAkSEQoJY3JlYXRlZE9uGAggASgDEhIKCm1vZGlmaWVkT24YCSAB", 
                  "KAMSFQoNYXBwbGljYXRpb25JZBgKIAEoAyLKAQodRmxvd0dyb3Vwc1JlZ2lz", 
                  "dHJhdGlvblJlcXVlc3QSRQoQY2FsbENoYWluU2VnbWVudBgCIAEoCzIrLmNv", 
                  "bS5zaW5ndWxhcml0eS5lZS5kdG8ucGIuQ2FsbENoYWluU2VnbWVudBI4Cgpm", 
                  "bG93R3JvdXBzGAMgAygLMiQuY29tLnNpbmd1bGFyaXR5LmVlLmR0by5wYi5G", 
                  "bG93R3JvdXASDgoGbm9kZUlkGAQgASgDEhgKEHVubWFwcGluZ1JlcXVlc3QY", 
                  "BSABKAgiiAQKHkZsb3dHcm91cHNSZWdpc3RyYXRpb25SZXNwb25zZRJYChdu", 
                  "ZXR3b3JrTGlua3NCeUZsb3dHcm91cBgCIAMoCzI3LmNvbS5zaW5ndWxhcml0", 
                  "eS5lZS5kdG8ucGIuRmxvd0dyb3VwVG9SZXBlYXRlZEludDY0UGFpchJGChFj", 
                  "YWxsQ2hhaW5TZWdtZW50cxgDIAMoCzIrLmNvbS5zaW5ndWxhcml0eS5lZS5k", 
                  "dG8ucGIuQ2FsbENoYWluU2VnbWVudBJoChxjYWxsQ2hhaW5TZWdtZW50c0J5", 
                  "Rmxvd0dyb3VwGAQgAygLMkIuY29tLnNpbmd1bGFyaXR5LmVlLmR0by5wYi5G", 
                  "bG93R3JvdXBUb1JlcGVhdGVkQ2FsbENoYWluU2VnbWVudFBhaXISZAojZGVs", 
                  "ZXRlZEZsb3dHcm91cE5ldHdvcmtMaW5rTWFwcGluZ3MYBSADKAsyNy5jb20u", 
                  "c2luZ3VsYXJpdHkuZWUuZHRvLnBiLkZsb3dHcm91cFRvUmVwZWF0ZWRJbnQ2", 
                  "NFBhaXISdAooZGVsZXRlZEZsb3dHcm91cENhbGxDaGFpblNlZ21lbnRNYXBw", 
                  "aW5ncxgGIAMoCzJCLmNvbS5zaW5ndWxhcml0eS5lZS5kdG8ucGIuRmxvd0dy", 
                  "b3VwVG9SZXBlYXRlZENhbGxDaGFpblNlZ21lbnRQYWlyImAKHEZsb3dHcm91", 
                  "cFRvUmVwZWF0ZWRJbnQ2NFBhaXISMQoDa2V5GAEgASgLMiQuY29tLnNpbmd1", 
                  "bGFyaXR5LmVlLmR0by5wYi5GbG93R3JvdXASDQoFdmFsdWUYAiADKAMimAEK", 
                  "J0Zsb3dHcm91cFRvUmVwZWF0ZWRDYWxsQ2hhaW5TZWdtZW50UGFpchIxCgNr", 
                  "ZXkYASABKAsyJC5jb20uc2luZ3VsYXJpdHkuZWUuZHRvLnBiLkZsb3dHcm91", 
                  "cBI6CgV2YWx1ZRgCIAMoCzIrLmNvbS5zaW5ndWxhcml0eS5lZS5kdG8ucGIu", 
                  "Q2FsbENoYWluU2VnbWVudCL+AQoQTmV0Vml6SVBNZXRhZGF0YRIKCgJpZBgC", 
                  "IAEoAxIKCgJpcBgDIAEoCRIMCgRmcWRuGAQgASgJEkkKCnByb3BlcnRpZXMY", 
                  "BSABKAsyNS5jb20uc2luZ3VsYXJpdHkuZWUuZHRvLnBiLk5ldFZpeklQTWV0", 
                  "YWRhdGFQcm9wZXJ0aWVzEjsKBmVudGl0eRgGIAEoCzIrLmNvbS5zaW5ndWxh", 
                  "cml0eS5lZS5kdG8ucGIuRW50aXR5RGVmaW5pdGlvbhIRCgljcmVhdGVkT24Y", 
                  "ByABKAMSEgoKbW9kaWZpZWRPbhgIIAEoAxIVCg1hcHBsaWNhdGlvbklkGAkg", 
                  "ASgDIioKGk5ldFZpeklQTWV0YWRhdGFQcm9wZXJ0aWVzEgwKBGZsYWcYAiAB", 
                  "KAgiMQoPQ2FwdHVyZVNldHRpbmdzEhAKCGR1cmF0aW9uGAIgASgDEgwKBHNp", 
                  "emUYAyABKAMihAMKFVBhY2tldENhcHR1cmVTZXR0aW5ncxIOCgZwY2FwSWQY", 
                  "AiABKAMSQwoPY2FwdHVyZVNldHRpbmdzGAMgASgLMiouY29tLnNpbmd1bGFy", 
                  "aXR5LmVlLmR0by5wYi5DYXB0dXJlU2V0dGluZ3MSQwoPc3RvcmFnZVNldHRp", 
                  "bmdzGAQgASgLMiouY29tLnNpbmd1bGFyaXR5LmVlLmR0by5wYi5TdG9yYWdl", 
                  "U2V0dGluZ3MSTQoUcmVtb3RlU2VydmVyU2V0dGluZ3MYBSABKAsyLy5jb20u", 
                  "c2luZ3VsYXJpdHkuZWUuZHRvLnBiLlJlbW90ZVNlcnZlclNldHRpbmdzEhwK", 
                  "FHJlbW90ZVN0b3JhZ2VFbmFibGVkGAYgASgIEhYKDmZpbGVOYW1lUHJlZml4", 
                  "GAcgASgJEhEKCWNyZWF0ZWRPbhgIIAEoAxISCgptb2RpZmllZE9uGAkgASgD", 
                  "EhEKCWNyZWF0ZWRCeRgKIAEoCRISCgptb2RpZmllZEJ5GAsgASgJIpABChRS", 
                  "ZW1vdGVTZXJ2ZXJTZXR0aW5ncxIMCgRob3N0GAIgASgJEgwKBHBvcnQYAyAB", 
                  "KAUSEgoKcmVtb3RlUGF0aBgEIAEoCRIWCg5yZW1vdGVVc2VybmFtZRgFIAEo", 
                  "CRIWCg5yZW1vdGVQYXNzd29yZBgGIAEoCRIYChBzZWxlY3RlZFByb3RvY29s", 
                  "GAcgASgJIj8KD1N0b3JhZ2VTZXR0aW5ncxIZChFtYXhBbGxvY2F0ZWRTcGFj", 
                  "ZRgCIAEoBRIRCglsb2NhbFBhdGgYAyABKAkiIAoPSW50NjRDb2xsZWN0aW9u", 
                  "Eg0KBWxvbmdzGAEgAygDInUKJ0Zsb3dHcm91cHNSZWdpc3RyYXRpb25SZXF1", 
                  "ZXN0Q29sbGVjdGlvbhJKCghyZXF1ZXN0cxgBIAMoCzI4LmNvbS5zaW5ndWxh", 
                  "cml0eS5lZS5kdG8ucGIuRmxvd0dyb3Vwc1JlZ2lzdHJhdGlvblJlcXVlc3Qi", 
                  "WAoaTmV0Vml6SVBNZXRhZGF0YUNvbGxlY3Rpb24SOgoFaXRlbXMYASADKAsy", 
                  "Ky5jb20uc2luZ3VsYXJpdHkuZWUuZHRvLnBiLk5ldFZpeklQTWV0YWRhdGEi", 
                  "dQojU3RyaW5nVG9OZXRWaXpBZ2VudENvbmZpZ0FjdGlvblBhaXISCwoDa2V5", 
                  "GAEgASgJEkEKBXZhbHVlGAIgASgLMjIuY29tLnNpbmd1bGFyaXR5LmVlLmR0", 
                  "by5wYi5OZXRWaXpBZ2VudENvbmZpZ0FjdGlvbiJzCiJTdHJpbmdUb05ldFZp", 
                  "ekFnZW50Q29uZmlnQWN0aW9uTWFwEk0KBXBhaXJzGAEgAygLMj4uY29tLnNp", 
                  "bmd1bGFyaXR5LmVlLmR0by5wYi5TdHJpbmdUb05ldFZpekFnZW50Q29uZmln", 
                  "QWN0aW9uUGFpciJ/CidMb25nVG9OZXRWaXpBZ2VudENvbmZpZ0FjdGlvblN0", 
                  "YXR1c1BhaXISCwoDa2V5GAEgASgDEkcKBXZhbHVlGAIgASgLMjguY29tLnNp", 
                  "bmd1bGFyaXR5LmVlLmR0by5wYi5OZXRWaXpBZ2VudENvbmZpZ0FjdGlvblN0", 
                  "YXR1cyJ7CiZMb25nVG9OZXRWaXpBZ2VudENvbmZpZ0FjdGlvblN0YXR1c01h", 
                  "cBJRCgVwYWlycxgBIAMoCzJCLmNvbS5zaW5ndWxhcml0eS5lZS5kdG8ucGIu", 
                  "TG9uZ1RvTmV0Vml6QWdlbnRDb25maWdBY3Rpb25TdGF0dXNQYWlyIhgKB0Jv", 
                  "b2xlYW4SDQoFdmFsdWUYASABKAgiFQoETG9uZxINCgV2YWx1ZRgBIAEoA2IG", 
                  "cHJvdG8z")),
          new pbr::FileDescriptor[] { global::Com.Ralbevel.Ee.Rest.Controller.Proto.Request.ProtocolBufferPayloadReflection.Descriptor, global::DtoBaseReflection.Descriptor, },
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
