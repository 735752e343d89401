#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace netvizagent.api.configuration.NetVizAgentCommunication {

  /// <summary>Holder for reflection information generated from Protocol/netviz-agent-api-protos3/main/proto3/NetVizAgentCommunication.proto</summary>
  internal static class NetVizAgentCommunicationReflection {

    #region Descriptor
    /// <summary>
    /// Reading this property triggers the static constructor if it has not run yet, so callers
    /// never see the unset field. If the constructor threw, every access raises
    /// TypeInitializationException instead, and the type stays unusable for the rest of the
    /// process. Descriptor.MessageTypes[0] maps to CaptureSettings and EnumTypes[0] to
    /// CaptureAction, because both follow the order of the arrays built below.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // No lock is needed here. The runtime runs a static constructor only once and blocks other
      // threads until it finishes, so every reader gets the same fully built instance.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this field. It is not readonly, but nothing else shown
    /// writes to it, so after initialization it holds one shared descriptor for the whole process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Decoding and cross-linking the descriptor happen at most once, the first time this class is
    /// touched. Any failure here becomes a TypeInitializationException for every later use of the
    /// class. That includes malformed Base64, bytes that do not parse as a descriptor, or a type
    /// list that does not match the declared messages and enums.
    /// </summary>
    static NetVizAgentCommunicationReflection() {
      // string.Concat joins the chunks with no separators, so splitting the text across lines has
      // no effect on the decoded bytes. Convert.FromBase64String throws FormatException if the
      // joined text is not valid Base64, for example a length that is not a multiple of four or a
      // stray character. The text must not be edited by hand, because any change alters the
      // descriptor that the bytes describe.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cklwcm90by9uZXR2aXotYWdlbnQtYXBpLXByb3RvczMvbWFpbi9wcm90bzMv",
            "TmV0Vml6QWdlbnRDb21tdW5pY2F0aW9uLnByb3RvIlMKD0NhcHR1cmVTZXR0",
            "aW5ncxISCghkdXJhdGlvbhgBIAEoBEgAEg4KBHNpemUYAiABKARIAUIPCg1k",
            "dXJhdGlvbk9uZU9mQgsKCXNpemVPbmVPZiLcAQoUUmVtb3RlU2VydmVyU2V0",
            "dGluZ3MSEgoIcHJvdG9jb2wYASABKAlIABIOCgRob3N0GAIgASgJSAESDgoE",
            "cG9ydBgDIAEoBEgCEg4KBHBhdGgYBCABKAlIAxISCgh1c2VybmFtZRgFIAEo",
            "CUgEEhIKCHBhc3N3b3JkGAYgASgJSAVCDwoNcHJvdG9jb2xPbmVPZkILCglo",
            "b3N0T25lT2ZCCwoJcG9ydE9uZU9mQgsKCXBhdGhPbmVPZkIPCg11c2VybmFt",
            "ZU9uZU9mQg8KDXBhc3N3b3JkT25lT2Yi2QEKD1N0b3JhZ2VTZXR0aW5ncxIn",
            "Cg1zdG9yYWdlT3B0aW9uGAEgASgOMg4uU3RvcmFnZU9wdGlvbkgAEgwKBHBh",
            "dGgYAiABKAkSEAoGcHJlZml4GAMgASgJSAESKwoMcmVtb3RlU2VydmVyGAQg",
            "ASgLMhUuUmVtb3RlU2VydmVyU2V0dGluZ3MSFgoMbWF4RGlza1NwYWNlGAUg",
            "ASgESAJCFAoSc3RvcmFnZU9wdGlvbk9uZU9mQg0KC3ByZWZpeE9uZU9mQhMK",
            "EW1heERpc2tTcGFjZU9uZU9mItsBCg1QYWNrZXRDYXB0dXJlEiAKBmFjdGlv",
            "bhgBIAEoDjIOLkNhcHR1cmVBY3Rpb25IABInCgtjYXB0dXJlSW5mbxgCIAEo",
            "CzIQLkNhcHR1cmVTZXR0aW5nc0gBEicKC3N0b3JhZ2VJbmZvGAMgASgLMhAu",
            "U3RvcmFnZVNldHRpbmdzSAISEAoGcGNhcGlkGAQgASgESANCDQoLYWN0aW9u",
            "T25lT2ZCEgoQY2FwdHVyZUluZm9PbmVPZkISChBzdG9yYWdlSW5mb09uZU9m",
            "Qg0KC3BjYXBpZE9uZU9mInoKDUNvbmZpZ3VyYXRpb24SFQoEbW9kZRgBIAEo",
            "DjIHLkRNTW9kZRIaCgVzdGF0ZRgCIAEoDjILLkFnZW50U3RhdGUSJQoNcGFj",
            "a2V0Q2FwdHVyZRgDIAEoCzIOLlBhY2tldENhcHR1cmUSDwoHYWdlbnRJZBgE",
            "IAEoBCK3AQoUQ29uZmlndXJhdGlvblJlcXVlc3QSGAoOY29uZmlnQWN0aW9u",
            "SWQYASABKARIABIiCgR0eXBlGAIgASgOMhIuQ29uZmlndXJhdGlvblR5cGVI",
            "ARInCg1jb25maWd1cmF0aW9uGAMgASgLMg4uQ29uZmlndXJhdGlvbkgCQhUK",
            "E2NvbmZpZ0FjdGlvbklkT25lT2ZCCwoJdHlwZU9uZU9mQhQKEmNvbmZpZ3Vy",
            "YXRpb25PbmVPZiKNAQoTQ29uZmlnU3RhdHVzTWVzc2FnZRISCghjb25maWdJ",
            "RBgBIAEoBEgAEh8KBnN0YXR1cxgCIAEoDjINLkNvbmZpZ1N0YXR1c0gBEhEK",
            "B21lc3NhZ2UYAyABKAlIAkIPCg1jb25maWdJRE9uZU9mQg0KC3N0YXR1c09u",
            "ZU9mQg4KDG1lc3NhZ2VPbmVPZiJiChRDb25maWdTdGF0dXNSZXNwb25zZRIq",
            "Cgxjb25maWdTdGF0dXMYASADKAsyFC5Db25maWdTdGF0dXNNZXNzYWdlEh4K",
            "FmV4cGlyZWRDb25maWdBY3Rpb25JZHMYAiADKAQiPQoQRXh0ZW5kZWRQcm9w",
            "ZXJ0eRINCgNrZXkYASABKAlIABIOCgZ2YWx1ZXMYAiADKAlCCgoIa2V5T25l",
            "b2Yi8gQKCUFnZW50SW5mbxITCgl0aW1lc3RhbXAYASABKARIABISCghob3N0",
            "bmFtZRgCIAEoCUgBEhAKBm9zTmFtZRgDIAEoCUgCEhMKCW9zVmVyc2lvbhgE",
            "IAEoCUgDEhYKDGFnZW50VmVyc2lvbhgFIAEoCUgEEhoKEGxhc3RBZ2VudFJl",
            "c3RhcnQYBiABKARIBRIUCgppbnN0YWxsRGlyGAcgASgJSAYSFQoLaW5zdGFs",
            "bFRpbWUYCCABKARIBxITCglwcm9jZXNzSUQYCSABKA1ICBITCgtpcEFkZHJl",
            "c3NlcxgKIAMoCRIaCgdkbW1Nb2RlGAsgASgOMgcuRE1Nb2RlSAkSIQoKYWdl",
            "bnRTdGF0ZRgMIAEoDjILLkFnZW50U3RhdGVIChIWCgx1bmlxdWVIb3N0SWQY",
            "DSABKAlICxIRCgdhZ2VudElkGA4gASgESAwSLQoSZXh0ZW5kZWRQcm9wZXJ0",
            "aWVzGA8gAygLMhEuRXh0ZW5kZWRQcm9wZXJ0eUIQCg50aW1lc3RhbXBPbmVP",
            "ZkIPCg1ob3N0bmFtZU9uZU9mQg0KC29zTmFtZU9uZU9mQhAKDm9zVmVyc2lv",
            "bk9uZU9mQhMKEWFnZW50VmVyc2lvbk9uZU9mQhcKFWxhc3RBZ2VudFJlc3Rh",
            "cnRPbmVPZkIRCg9pbnN0YWxsRGlyT25lT2ZCEgoQaW5zdGFsbFRpbWVPbmVP",
            "ZkIQCg5wcm9jZXNzSURPbmVPZkIOCgxkbW1Nb2RlT25lT2ZCEQoPYWdlbnRT",
            "dGF0ZU9uZU9mQhMKEXVuaXF1ZUhvc3RJZE9uZU9mQg4KDGFnZW50SWRPbmVP",
            "ZiIxChBBZ2VudEluZm9XcmFwcGVyEh0KCWFnZW50SW5mbxgBIAEoCzIKLkFn",
            "ZW50SW5mbyK/AQoIRmxvd0luZm8SEQoHc3JjQWRkchgBIAEoCUgAEhIKCGRl",
            "c3RBZGRyGAIgASgJSAESEQoHc3JjUG9ydBgDIAEoDUgCEhIKCGRlc3RQb3J0",
            "GAQgASgNSAMSEgoIcHJvdG9jb2wYBSABKA1IBEIOCgxzcmNBZGRyT25lT2ZC",
            "DwoNZGVzdEFkZHJPbmVPZkIOCgxzcmNQb3J0T25lT2ZCDwoNZGVzdFBvcnRP",
            "bmVPZkIPCg1wcm90b2NvbE9uZU9mIkYKCkV2ZW50c0RhdGESDQoDa2V5GAEg",
            "ASgJSAASDwoFdmFsdWUYAiABKARIAUIKCghrZXlPbmVPZkIMCgp2YWx1ZU9u",
            "ZU9mIucBCgpFdmVudHNJbmZvEhMKCXRpbWVzdGFtcBgBIAEoBEgAEhsKBHR5",
            "cGUYAiABKA4yCy5FdmVudHNUeXBlSAESHwoHc3VidHlwZRgDIAEoDjIOLkV2",
            "ZW50c1N1YlR5cGUSIQoIc2V2ZXJpdHkYBCABKA4yDy5FdmVudHNTZXZlcml0",
            "eRIVCgtkZXNjcmlwdGlvbhgFIAEoCUgCEhkKBGRhdGEYBiADKAsyCy5FdmVu",
            "dHNEYXRhQhAKDnRpbWVzdGFtcE9uZU9mQgsKCXR5cGVPbmVPZkISChBkZXNj",
            "cmlwdGlvbk9uZU9mIjwKBkV2ZW50cxIZCgRpbmZvGAEgAygLMgsuRXZlbnRz",
            "SW5mbxIXCgRmbG93GAIgASgLMgkuRmxvd0luZm8iSwoKRXZlbnRzTGlzdBIT",
            "Cgl0aW1lc3RhbXAYASABKARIABIWCgVldmVudBgCIAMoCzIHLkV2ZW50c0IQ",
            "Cg50aW1lc3RhbXBPbmVPZiKnAQoITWV0YWRhdGESJwoOaXBNZXRhZGF0YUxp",
            "c3QYASABKAsyDy5JUE1ldGFkYXRhTGlzdBI1ChVmbG93R3JvdXBNZXRhZGF0",
            "YUxpc3QYAiABKAsyFi5GbG93R3JvdXBNZXRhZGF0YUxpc3QSHgoUbWV0YWRh",
            "dGFNb2RpZmllZERhdGUYAyABKARIAEIbChltZXRhZGF0YU1vZGlmaWVkRGF0",
            "ZU9uZU9mIkIKCklQTWV0YWRhdGESDAoCaXAYASABKAlIABIMCgRmcWRuGAIg",
            "ASgJEg0KBWZsYWdzGAMgASgNQgkKB2lwT25lT2YiMQoOSVBNZXRhZGF0YUxp",
            "c3QSHwoKaXBNZXRhZGF0YRgBIAMoCzILLklQTWV0YWRhdGEiRgoVRmxvd0dy",
            "b3VwTWV0YWRhdGFMaXN0Ei0KEWZsb3dHcm91cE1ldGFkYXRhGAEgAygLMhIu",
            "Rmxvd0dyb3VwTWV0YWRhdGEiawoRRmxvd0dyb3VwTWV0YWRhdGESJQoJZmxv",
            "d0dyb3VwGAEgASgLMhAuTmV0dml6Rmxvd0dyb3VwSAASHQoJY2FsbENoYWlu",
            "GAIgAygLMgouQ2FsbENoYWluQhAKDmZsb3dHcm91cE9uZU9mIpABCglDYWxs",
            "Q2hhaW4SDwoFYXBwaWQYASABKA1IABIgCgpmcm9tRW50aXR5GAIgASgLMgou",
            "RW50aXR5RGVmSAESHgoIdG9FbnRpdHkYAyABKAsyCi5FbnRpdHlEZWZIAkIM",
            "CgphcHBpZE9uZU9mQhEKD2Zyb21FbnRpdHlPbmVPZkIPCg10b0VudGl0eU9u",
            "ZU9mIk4KCUVudGl0eURlZhIMCgJpZBgBIAEoDUgAEhsKBHR5cGUYAiABKA4y",
            "Cy5FbnRpdHlUeXBlSAFCCQoHaWRPbmVPZkILCgl0eXBlT25lT2YiUAoVTWV0",
            "YWRhdGFDb25maWd1cmF0aW9uEjcKFmZsb3dHcm91cENvbmZpZ3VyYXRpb24Y",
            "ASABKAsyFy5GbG93R3JvdXBDb25maWd1cmF0aW9uIkoKFkZsb3dHcm91cENv",
            "bmZpZ3VyYXRpb24SMAoTZmxvd0dyb3VwRFBJQ29uZmlncxgBIAMoCzITLkZs",
            "b3dHcm91cERQSUNvbmZpZyJwChJGbG93R3JvdXBEUElDb25maWcSJQoJZmxv",
            "d0dyb3VwGAEgASgLMhAuTmV0dml6Rmxvd0dyb3VwSAASEQoHZHBpRmxhZxgC",
            "IAEoCEgBQhAKDmZsb3dHcm91cE9uZU9mQg4KDGRwaUZsYWdPbmVPZiLBAgoM",
            "TmV0dml6TWV0cmljEg4KBG5hbWUYASABKAlIABIPCgV2YWx1ZRgCIAEoBEgB",
            "EhQKCnRpbWVyb2xsdXAYAyABKAlIAhIXCg1jbHVzdGVycm9sbHVwGAQgASgJ",
            "SAMSGAoOYWdncmVnYXRvcnR5cGUYBSABKAlIBBIQCghjYXRlZ29yeRgGIAEo",
            "CRIUCgptZXRyaWNQYXRoGAcgASgJSAUSEAoIbWluVmFsdWUYCCABKAQSEAoI",
            "bWF4VmFsdWUYCSABKAQSDQoFY291bnQYCiABKARCCwoJbmFtZU9uZU9mQgwK",
            "CnZhbHVlT25lT2ZCEQoPdGltZXJvbGx1cE9uZU9mQhQKEmNsdXN0ZXJyb2xs",
            "dXBPbmVPZkIVChNhZ2dyZWdhdG9ydHlwZU9uZU9mQhEKD21ldHJpY1BhdGhP",
            "bmVPZiKjAQoPTmV0dml6Rmxvd0dyb3VwEhEKB3NyY0FkZHIYASABKAlIABIS",
            "CghkZXN0QWRkchgCIAEoCUgBEhIKCGRlc3RQb3J0GAMgASgNSAISEgoIcHJv",
            "dG9jb2wYBCABKA1IA0IOCgxzcmNBZGRyT25lT2ZCDwoNZGVzdEFkZHJPbmVP",
            "ZkIPCg1kZXN0UG9ydE9uZU9mQg8KDXByb3RvY29sT25lT2YifgoQRmxvd0dy",
            "b3VwTWV0cmljcxIRCgl0aW1lc3RhbXAYASABKAQSJQoJZmxvd0dyb3VwGAIg",
            "ASgLMhAuTmV0dml6Rmxvd0dyb3VwSAASHgoHbWV0cmljcxgDIAMoCzINLk5l",
            "dHZpek1ldHJpY0IQCg5mbG93R3JvdXBPbmVPZiJWChRGbG93R3JvdXBNZXRy",
            "aWNzTGlzdBIRCgl0aW1lc3RhbXAYASABKAQSKwoQZmxvd0dyb3VwTWV0cmlj",
            "cxgCIAMoCzIRLkZsb3dHcm91cE1ldHJpY3MiSgoLSG9zdE1ldHJpY3MSDgoE",
            "bmFtZRgBIAEoCUgAEh4KB21ldHJpY3MYAiADKAsyDS5OZXR2aXpNZXRyaWNC",
            "CwoJbmFtZU9uZU9mIkcKD0hvc3RNZXRyaWNzTGlzdBIRCgl0aW1lc3RhbXAY",
            "ASABKAQSIQoLaG9zdE1ldHJpY3MYAiADKAsyDC5Ib3N0TWV0cmljcyJNCgtT",
            "b2NrZXRUdXBsZRINCgVzcmNJUBgBIAEoDRINCgVkc3RJUBgCIAEoDRIPCgdz",
            "cmNQb3J0GAMgAygNEg8KB2RzdFBvcnQYBCABKA0iNAoPU29ja2V0VHVwbGVM",
            "aXN0EiEKC3NvY2tldFR1cGxlGAEgAygLMgwuU29ja2V0VHVwbGUiIAoPU2Vy",
            "dmVyUG9ydHNMaXN0Eg0KBXBvcnRzGAEgAygNIpgBChFBcHBDaGFubmVsTWVz",
            "c2FnZRILCgNwaWQYASABKA0SDgoGbm9kZUlkGAIgASgEEi4KEm91dFNvY2tl",
            "dFR1cGxlTGlzdBgDIAEoCzIQLlNvY2tldFR1cGxlTGlzdEgAEisKD3NlcnZl",
            "clBvcnRzTGlzdBgEIAEoCzIQLlNlcnZlclBvcnRzTGlzdEgAQgkKB3BheWxv",
            "YWQqRgoNQ2FwdHVyZUFjdGlvbhISCg5DQV9EVU1NWV9GSUVMRBAAEgkKBVNU",
            "QVJUEAESCgoGQ0FOQ0VMEAISCgoGU1RBVFVTEAMqLwoGRE1Nb2RlEgcKA0tQ",
            "SRAAEg4KCkRJQUdOT1NUSUMQARIMCghBRFZBTkNFRBACKicKCkFnZW50U3Rh",
            "dGUSCwoHRU5BQkxFRBAAEgwKCERJU0FCTEVEEAEqOgoNU3RvcmFnZU9wdGlv",
            "bhISCg5TT19EVU1NWV9GSUVMRBAAEgkKBUxPQ0FMEAESCgoGUkVNT1RFEAIq",
            "PgoRQ29uZmlndXJhdGlvblR5cGUSBwoDRE1NEAASCQoFU1RBVEUQARIICgRQ",
            "Q0FQEAISCwoHQUdFTlRJRBADKjgKDENvbmZpZ1N0YXR1cxIOCgpJTlBST0dS",
            "RVNTEAASCwoHRkFJTFVSRRABEgsKB1NVQ0NFU1MQAioaCgpFdmVudHNUeXBl",
            "EgwKCEVUX0VWRU5UEAAqRQoNRXZlbnRzU3ViVHlwZRIVChFFU1RfVU5JTklU",
            "SUFMSVpFRBAAEg8KC0VTVF9ORVRXT1JLEAESDAoIRVNUX1BDQVAQAipXCg5F",
            "dmVudHNTZXZlcml0eRISCg5FU19EVU1NWV9GSUVMRBAAEgsKB0VTX0lORk8Q",
            "ARILCgdFU19XQVJOEAISCgoGRVNfRVJSEAMSCwoHRVNfQ1JJVBAEKlkKCkVu",
            "dGl0eVR5cGUSEgoORVRfRFVNTVlfRklFTEQQABISCg5FVF9BUFBMSUNBVElP",
            "ThABEhAKDEVUX0NPTVBPTkVOVBACEhEKDUVUX1VOUkVTT0xWRUQQA0JYCh1u",
            "ZXR2aXphZ2VudC5hcGkuY29uZmlndXJhdGlvbqoCNm5ldHZpemFnZW50LmFw",
            "aS5jb25maWd1cmF0aW9uLk5ldFZpekFnZW50Q29tbXVuaWNhdGlvbmIGcHJv",
            "dG8z"));
      // The empty FileDescriptor array declares no dependencies, so every message and enum that a
      // field refers to must be defined in these bytes. The first array lists 10 enum types and
      // the null means no extensions. Then come 36 message entries, each giving the type, its
      // parser, its property names and its oneof names, with null for extensions, nested enums and
      // nested messages. Entries bind by index: entry 9 (AgentInfo) pairs with the tenth message
      // declared in the bytes, so reordering or inserting an entry would attach a CLR type to the
      // wrong message. Reflection accessors look up the listed property names on the CLR type, so
      // renaming a property requires the same change here. Most scalar fields have a matching
      // single-field oneof, such as Duration with DurationOneOf, which lets readers tell an unset
      // value from a zero. Entries with a null oneof list, such as Configuration and
      // ConfigStatusResponse, do not have this wrapping.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.CaptureAction), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.DMMode), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.AgentState), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.StorageOption), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigurationType), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigStatus), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EventsType), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EventsSubType), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EventsSeverity), typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EntityType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.CaptureSettings), global::netvizagent.api.configuration.NetVizAgentCommunication.CaptureSettings.Parser, new[]{ "Duration", "Size" }, new[]{ "DurationOneOf", "SizeOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.RemoteServerSettings), global::netvizagent.api.configuration.NetVizAgentCommunication.RemoteServerSettings.Parser, new[]{ "Protocol", "Host", "Port", "Path", "Username", "Password" }, new[]{ "ProtocolOneOf", "HostOneOf", "PortOneOf", "PathOneOf", "UsernameOneOf", "PasswordOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.StorageSettings), global::netvizagent.api.configuration.NetVizAgentCommunication.StorageSettings.Parser, new[]{ "StorageOption", "Path", "Prefix", "RemoteServer", "MaxDiskSpace" }, new[]{ "StorageOptionOneOf", "PrefixOneOf", "MaxDiskSpaceOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.PacketCapture), global::netvizagent.api.configuration.NetVizAgentCommunication.PacketCapture.Parser, new[]{ "Action", "CaptureInfo", "StorageInfo", "Pcapid" }, new[]{ "ActionOneOf", "CaptureInfoOneOf", "StorageInfoOneOf", "PcapidOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.Configuration), global::netvizagent.api.configuration.NetVizAgentCommunication.Configuration.Parser, new[]{ "Mode", "State", "PacketCapture", "AgentId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigurationRequest), global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigurationRequest.Parser, new[]{ "ConfigActionId", "Type", "Configuration" }, new[]{ "ConfigActionIdOneOf", "TypeOneOf", "ConfigurationOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigStatusMessage), global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigStatusMessage.Parser, new[]{ "ConfigID", "Status", "Message" }, new[]{ "ConfigIDOneOf", "StatusOneOf", "MessageOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigStatusResponse), global::netvizagent.api.configuration.NetVizAgentCommunication.ConfigStatusResponse.Parser, new[]{ "ConfigStatus", "ExpiredConfigActionIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ExtendedProperty), global::netvizagent.api.configuration.NetVizAgentCommunication.ExtendedProperty.Parser, new[]{ "Key", "Values" }, new[]{ "KeyOneof" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.AgentInfo), global::netvizagent.api.configuration.NetVizAgentCommunication.AgentInfo.Parser, new[]{ "Timestamp", "Hostname", "OsName", "OsVersion", "AgentVersion", "LastAgentRestart", "InstallDir", "InstallTime", "ProcessID", "IpAddresses", "DmmMode", "AgentState", "UniqueHostId", "AgentId", "ExtendedProperties" }, new[]{ "TimestampOneOf", "HostnameOneOf", "OsNameOneOf", "OsVersionOneOf", "AgentVersionOneOf", "LastAgentRestartOneOf", "InstallDirOneOf", "InstallTimeOneOf", "ProcessIDOneOf", "DmmModeOneOf", "AgentStateOneOf", "UniqueHostIdOneOf", "AgentIdOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.AgentInfoWrapper), global::netvizagent.api.configuration.NetVizAgentCommunication.AgentInfoWrapper.Parser, new[]{ "AgentInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowInfo), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowInfo.Parser, new[]{ "SrcAddr", "DestAddr", "SrcPort", "DestPort", "Protocol" }, new[]{ "SrcAddrOneOf", "DestAddrOneOf", "SrcPortOneOf", "DestPortOneOf", "ProtocolOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EventsData), global::netvizagent.api.configuration.NetVizAgentCommunication.EventsData.Parser, new[]{ "Key", "Value" }, new[]{ "KeyOneOf", "ValueOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EventsInfo), global::netvizagent.api.configuration.NetVizAgentCommunication.EventsInfo.Parser, new[]{ "Timestamp", "Type", "Subtype", "Severity", "Description", "Data" }, new[]{ "TimestampOneOf", "TypeOneOf", "DescriptionOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.Events), global::netvizagent.api.configuration.NetVizAgentCommunication.Events.Parser, new[]{ "Info", "Flow" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EventsList), global::netvizagent.api.configuration.NetVizAgentCommunication.EventsList.Parser, new[]{ "Timestamp", "Event" }, new[]{ "TimestampOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.Metadata), global::netvizagent.api.configuration.NetVizAgentCommunication.Metadata.Parser, new[]{ "IpMetadataList", "FlowGroupMetadataList", "MetadataModifiedDate" }, new[]{ "MetadataModifiedDateOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.IPMetadata), global::netvizagent.api.configuration.NetVizAgentCommunication.IPMetadata.Parser, new[]{ "Ip", "Fqdn", "Flags" }, new[]{ "IpOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.IPMetadataList), global::netvizagent.api.configuration.NetVizAgentCommunication.IPMetadataList.Parser, new[]{ "IpMetadata" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetadataList), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetadataList.Parser, new[]{ "FlowGroupMetadata" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetadata), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetadata.Parser, new[]{ "FlowGroup", "CallChain" }, new[]{ "FlowGroupOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.CallChain), global::netvizagent.api.configuration.NetVizAgentCommunication.CallChain.Parser, new[]{ "Appid", "FromEntity", "ToEntity" }, new[]{ "AppidOneOf", "FromEntityOneOf", "ToEntityOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.EntityDef), global::netvizagent.api.configuration.NetVizAgentCommunication.EntityDef.Parser, new[]{ "Id", "Type" }, new[]{ "IdOneOf", "TypeOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.MetadataConfiguration), global::netvizagent.api.configuration.NetVizAgentCommunication.MetadataConfiguration.Parser, new[]{ "FlowGroupConfiguration" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupConfiguration), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupConfiguration.Parser, new[]{ "FlowGroupDPIConfigs" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupDPIConfig), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupDPIConfig.Parser, new[]{ "FlowGroup", "DpiFlag" }, new[]{ "FlowGroupOneOf", "DpiFlagOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizMetric), global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizMetric.Parser, new[]{ "Name", "Value", "Timerollup", "Clusterrollup", "Aggregatortype", "Category", "MetricPath", "MinValue", "MaxValue", "Count" }, new[]{ "NameOneOf", "ValueOneOf", "TimerollupOneOf", "ClusterrollupOneOf", "AggregatortypeOneOf", "MetricPathOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup), global::netvizagent.api.configuration.NetVizAgentCommunication.NetvizFlowGroup.Parser, new[]{ "SrcAddr", "DestAddr", "DestPort", "Protocol" }, new[]{ "SrcAddrOneOf", "DestAddrOneOf", "DestPortOneOf", "ProtocolOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetrics), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetrics.Parser, new[]{ "Timestamp", "FlowGroup", "Metrics" }, new[]{ "FlowGroupOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetricsList), global::netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetricsList.Parser, new[]{ "Timestamp", "FlowGroupMetrics" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.HostMetrics), global::netvizagent.api.configuration.NetVizAgentCommunication.HostMetrics.Parser, new[]{ "Name", "Metrics" }, new[]{ "NameOneOf" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.HostMetricsList), global::netvizagent.api.configuration.NetVizAgentCommunication.HostMetricsList.Parser, new[]{ "Timestamp", "HostMetrics" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple), global::netvizagent.api.configuration.NetVizAgentCommunication.SocketTuple.Parser, new[]{ "SrcIP", "DstIP", "SrcPort", "DstPort" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.SocketTupleList), global::netvizagent.api.configuration.NetVizAgentCommunication.SocketTupleList.Parser, new[]{ "SocketTuple" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.ServerPortsList), global::netvizagent.api.configuration.NetVizAgentCommunication.ServerPortsList.Parser, new[]{ "Ports" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::netvizagent.api.configuration.NetVizAgentCommunication.AppChannelMessage), global::netvizagent.api.configuration.NetVizAgentCommunication.AppChannelMessage.Parser, new[]{ "Pid", "NodeId", "OutSocketTupleList", "ServerPortsList" }, new[]{ "Payload" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
