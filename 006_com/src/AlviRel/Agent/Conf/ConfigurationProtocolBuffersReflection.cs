#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace AlviRel.Agent.Conf {

  /// <summary>Holder for reflection information.</summary>
  public static class ConfigurationProtocolBuffersReflection {
    #region Descriptor
    /// <summary>
    /// Written only by the static constructor and never reassigned after that. Because the runtime
    /// finishes the static constructor before any static member is read, readers never see it
    /// unset. If building the descriptor throws, the whole type fails to initialize, and every
    /// later access throws TypeInitializationException rather than returning null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Gives callers the single shared descriptor for this schema, and each call returns the same
    /// instance. Through the returned FileDescriptor a caller can walk its message types, enum
    /// types, fields and dependencies, or look a type up by its full name. No locking or lazy
    /// building is needed here, because the runtime runs the static constructor once and makes it
    /// thread-safe before this getter can be reached.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// The steps must run in this order: decode the bytes first, then build the descriptor from
    /// them together with its dependency and the type bindings. Reading
    /// ConfigurationEnumsProtocolBuffersReflection.Descriptor inside the dependency array makes
    /// that class's static constructor run first. Its descriptor is therefore complete before this
    /// one needs it to resolve enum types that are not declared here. The two classes' constructors
    /// must not depend on each other in a cycle, or one of them would read the other's descriptor
    /// while it is still unset.
    /// </summary>
    static ConfigurationProtocolBuffersReflection() {
      // string.Concat joins the chunks before decoding, so only the joined text has to be valid
      // base64 and the places where the chunks split do not matter. Malformed text makes
      // FromBase64String throw FormatException, which surfaces as a type initialization failure.
      // These bytes are the only schema source for this descriptor. Any edit to them must keep the
      // messages, enums and fields in the same order as the bindings passed below, because those
      // bindings are matched by position.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJDb25maWd1cmF0aW9uUHJvdG9jb2xCdWZmZXJzLnByb3RvEhJBbHZpUmVs",
            "LkFnZW50LkNvbmYaJ0NvbmZpZ3VyYXRpb25FbnVtc1Byb3RvY29sQnVmZmVy",
            "cy5wcm90byIsCg5TdHJpbmdCb29sUGFpchILCgNrZXkYASABKAkSDQoFdmFs",
            "dWUYAiABKAgicwoLU3RyaW5nTWF0Y2gSDAoEdGV4dBgBIAEoCRIMCgRsaXN0",
            "GAIgAygJEjcKCm1hdGNoX3R5cGUYAyABKA4yIy5BbHZpUmVsLkFnZW50LkNv",
            "bmYuU3RyaW5nTWF0Y2hUeXBlEg8KB2ludmVyc2UYBCABKAgitAEKE0ZpbHRl",
            "ckNvbmZpZ3VyYXRpb24SLgoFbWF0Y2gYASABKAsyHy5BbHZpUmVsLkFnZW50",
            "LkNvbmYuU3RyaW5nTWF0Y2gSMQoHb25fdHlwZRgCIAEoDjIgLkFsdmlSZWwu",
            "QWdlbnQuQ29uZi5GaWx0ZXJPblR5cGUSKAogaW5jbHVkZV9mdW5jdGlvbl9p",
            "Zl9ydWxlX2FwcGxpZXMYAyABKAgSEAoIZXhwbGljaXQYBCABKAgiuQEKB0VM",
            "VFJ1bGUSNAoKbWF0Y2hfdHlwZRgBIAEoDjIgLkFsdmlSZWwuQWdlbnQuQ29u",
            "Zi5GaWx0ZXJPblR5cGUSNQoIbWF0Y2hfb3AYAiABKA4yIy5BbHZpUmVsLkFn",
            "ZW50LkNvbmYuU3RyaW5nTWF0Y2hUeXBlEjMKCXJ1bGVfdHlwZRgDIAEoDjIg",
            "LkFsdmlSZWwuQWdlbnQuQ29uZi5GaWx0ZXJBY3Rpb24SDAoEdGV4dBgEIAEo",
            "CSKUAQoQRUxUQ29uZmlndXJhdGlvbhIhChl1c2VfaW5zdHJ1bWVudG9yX3Ry",
            "aWdnZXJzGAEgASgIEhAKCGxvZ19wYXRoGAIgASgJEg0KBWRlbGF5GAMgASgF",
            "EhAKCGR1cmF0aW9uGAQgASgFEioKBXJ1bGVzGAUgAygLMhsuQWx2aVJlbC5B",
            "Z2VudC5Db25mLkVMVFJ1bGUifQoUTWV0aG9kVHJhbnNmb3JtYXRpb24SOgoE",
            "dHlwZRgBIAEoDjIsLkFsdmlSZWwuQWdlbnQuQ29uZi5NZXRob2RUcmFuc2Zv",
            "cm1hdGlvblR5cGUSFAoMaW50ZXJjZXB0b3JzGAIgAygJEhMKC2NvbnRleHRf",
            "aWRzGAMgAygFIvwBCg9JbnN0cnVtZW50YXRpb24SDAoEbmFtZRgBIAEoCRIP",
            "CgdlbmFibGVkGAIgASgIEjYKDWNsYXNzX2lnbm9yZXMYAyADKAsyHy5BbHZp",
            "UmVsLkFnZW50LkNvbmYuU3RyaW5nTWF0Y2gSNQoNY2xhc3NfbWF0Y2hlcxgE",
            "IAMoCzIeLkFsdmlSZWwuQWdlbnQuQ29uZi5DbGFzc01hdGNoEgwKBGFyZ3MY",
            "BSABKAkSFgoOYWxsb3dfbXVsdGlwbGUYBiABKAgSNQoEbW9kZRgHIAEoDjIn",
            "LkFsdmlSZWwuQWdlbnQuQ29uZi5JbnN0cnVtZW50YXRpb25Nb2RlIloKGUlu",
            "c3RydW1lbnRhdGlvbkNvbGxlY3Rpb24SPQoQaW5zdHJ1bWVudGF0aW9ucxgB",
            "IAMoCzIjLkFsdmlSZWwuQWdlbnQuQ29uZi5JbnN0cnVtZW50YXRpb24iggIK",
            "CkNsYXNzTWF0Y2gSMwoKbmFtZV9tYXRjaBgBIAEoCzIfLkFsdmlSZWwuQWdl",
            "bnQuQ29uZi5TdHJpbmdNYXRjaBI2Cgp0eXBlX21hdGNoGAIgASgOMiIuQWx2",
            "aVJlbC5BZ2VudC5Db25mLkNsYXNzTWF0Y2hUeXBlEjcKDm1ldGhvZF9tYXRj",
            "aGVzGAMgAygLMh8uQWx2aVJlbC5BZ2VudC5Db25mLk1ldGhvZE1hdGNoEjsK",
            "EGFzc2VtYmx5X3ZlcnNpb24YBCABKA4yIS5BbHZpUmVsLkFnZW50LkNvbmYu",
            "RG90TmV0VmVyc2lvbhIRCglydWxlX25hbWUYBSABKAkivQEKC01ldGhvZE1h",
            "dGNoEjMKCm5hbWVfbWF0Y2gYASABKAsyHy5BbHZpUmVsLkFnZW50LkNvbmYu",
            "U3RyaW5nTWF0Y2gSNwoKdHlwZV9tYXRjaBgCIAEoDjIjLkFsdmlSZWwuQWdl",
            "bnQuQ29uZi5NZXRob2RNYXRjaFR5cGUSQAoOdHJhbnNmb3JtYXRpb24YAyAB",
            "KAsyKC5BbHZpUmVsLkFnZW50LkNvbmYuTWV0aG9kVHJhbnNmb3JtYXRpb24i",
            "lQEKGENvb3JkaW5hdG9yQ29uZmlndXJhdGlvbhI7Cghwcm9maWxlchgBIAEo",
            "CzIpLkFsdmlSZWwuQWdlbnQuQ29uZi5Qcm9maWxlckNvbmZpZ3VyYXRpb24S",
            "PAoJYXBwX2FnZW50GAIgASgLMikuQWx2aVJlbC5BZ2VudC5Db25mLkFwcEFn",
            "ZW50Q29uZmlndXJhdGlvbiK3DAoVUHJvZmlsZXJDb25maWd1cmF0aW9uEhgK",
            "EGNhbGxfZ3JhcGhfaG9va3MYASABKAgSHAoUY2FsbF9ncmFwaF93YXRjaF9k",
            "b2cYAiABKAgSYwokdHJlYXRfdmVyaWZpY2F0aW9uX2V4Y2VwdGlvbl9tZXRo",
            "b2RzGAMgASgOMjUuQWx2aVJlbC5BZ2VudC5Db25mLlRyZWF0VmVyaWZpY2F0",
            "aW9uRXhjZXB0aW9uTWV0aG9kcxIPCgdlbmFibGVkGAQgASgIEiAKGGluc3Ry",
            "dW1lbnRfZGVmYXVsdGRvbWFpbhgFIAEoCBIfChdjYWxsX2dyYXBoX292ZXJy",
            "aWRlX2RzcxgGIAEoCBIhChljYWxsX2dyYXBoX292ZXJyaWRlX2hvb2tzGAcg",
            "ASgIEjwKE2Fzc2VtYmx5X3doaXRlX2xpc3QYCCADKAsyHy5BbHZpUmVsLkFn",
            "ZW50LkNvbmYuU3RyaW5nTWF0Y2gSRAoTYXNzZW1ibHlfYmxhY2tfbGlzdBgJ",
            "IAMoCzInLkFsdmlSZWwuQWdlbnQuQ29uZi5GaWx0ZXJDb25maWd1cmF0aW9u",
            "EjMKC25nZW5fb3B0aW9uGAogASgOMh4uQWx2aVJlbC5BZ2VudC5Db25mLk5H",
            "RU5PcHRpb24SFwoPbmdlbl9hc3NlbWJsaWVzGAsgAygJEj8KEWVsdF9jb25m",
            "aWd1cmF0aW9uGAwgASgLMiQuQWx2aVJlbC5BZ2VudC5Db25mLkVMVENvbmZp",
            "Z3VyYXRpb24SHAoUc3VjY2Vzc2Z1bF9leGl0X2NvZGUYDSABKAUSJQodY2Fs",
            "bF9ncmFwaF9ob29rc19mYXN0X3JlbGVhc2UYDiABKAgSFwoKZXZlbnRfbWFz",
            "axgPIAEoBEgAiAEBEj0KEGluc3RydW1lbnRhdGlvbnMYECADKAsyIy5BbHZp",
            "UmVsLkFnZW50LkNvbmYuSW5zdHJ1bWVudGF0aW9uEhoKEmxvZ19sZXZlbHNf",
            "ZW5hYmxlZBgRIAEoDRIVCg1yZWppdF9lbmFibGVkGBIgASgIEhYKDnJlaml0",
            "X2ludGVydmFsGBMgASgNEhkKEXJlaml0X3B1bGxfY29uZmlnGBQgASgIEiEK",
            "GXJlaml0X2NvbmZpZ191cGRhdGVfcmV0cnkYFSABKA0SHgoWYWRkX2Fzc2Vt",
            "Ymx5X3JlZmVyZW5jZRgWIAEoCBIYChB2ZXJpZnlfc3RhY2t3YWxrGBcgASgI",
            "EiMKG3BvY29faW5zdHJ1bWVudGF0aW9uc19saW1pdBgYIAEoBRIfChdmdWxs",
            "X25vX2RlcGVuZGVuY3lfbW9kZRgZIAEoCBIjChtjYWxsX2dyYXBoX21vZHVs",
            "ZV9ibGFja2xpc3QYGiADKAkSEAoIc2VlZF9kc3MYGyABKAgSLwonaW5zdHJ1",
            "bWVudGF0aW9uX2xhdW5jaGNvbmRpdGlvbl9lbmFibGVkGBwgASgIElYKKWlu",
            "c3RydW1lbnRhdGlvbl9sYXVuY2hjb25kaXRpb25fd2hpdGVsaXN0GB0gAygL",
            "MiMuQWx2aVJlbC5BZ2VudC5Db25mLkxhdW5jaENvbmRpdGlvbhJcCiFhZ2Vu",
            "dF9ib290c3RyYXBfc3VwcGxlbWVudGFsX2xpc3QYHiADKAsyMS5BbHZpUmVs",
            "LkFnZW50LkNvbmYuQWdlbnRCb290c3RyYXBJbnN0cnVtZW50YXRpb24SFQoN",
            "aW5qZWN0X2ZpZWxkcxgfIAEoCBITCgt2YWxpZGF0ZV9pbBggIAEoCBIcChRz",
            "eXN0ZW1faG9va3NfZW5hYmxlZBghIAEoCBIeChFldmVudF9tYXNrX2ZpbHRl",
            "chgiIAEoBEgBiAEBEloKFGV2ZW50X21hc2tfb3ZlcnJpZGVzGCMgASgLMjwu",
            "QWx2aVJlbC5BZ2VudC5Db25mLlByb2ZpbGVyQ29uZmlndXJhdGlvbi5FdmVu",
            "dE1hc2tPdmVycmlkZXMaSAoSRXZlbnRNYXNrT3ZlcnJpZGVzEjIKCGlubGlu",
            "aW5nGAEgASgOMiAuQWx2aVJlbC5BZ2VudC5Db25mLklubGluaW5nTW9kZUIN",
            "CgtfZXZlbnRfbWFza0IUChJfZXZlbnRfbWFza19maWx0ZXIivwQKF0NvbnRy",
            "b2xsZXJDb25maWd1cmF0aW9uEhkKEWFwcGxpY2F0aW9uX25hbWVzGAEgAygJ",
            "EgwKBGhvc3QYAiABKAkSDAoEcG9ydBgDIAEoBRIPCgd1c2Vfc3NsGAQgASgI",
            "EhAKCHVzZXJuYW1lGAUgASgJEhAKCHBhc3N3b3JkGAYgASgJEhEKCXVzZV9w",
            "cm94eRgHIAEoCBISCgpwcm94eV9ob3N0GAggASgJEhIKCnByb3h5X3BvcnQY",
            "CSABKAUSIAoYdXNlX3Byb3h5X2F1dGhlbnRpY2F0aW9uGAogASgIEhcKD3By",
            "b3h5X3VzZXJfbmFtZRgLIAEoCRIWCg5wcm94eV9wYXNzd29yZBgMIAEoCRIU",
            "Cgxwcm94eV9kb21haW4YDSABKAkSGwoTZGVmYXVsdF9hcHBsaWNhdGlvbhgO",
            "IAEoCRIcChR1c2VfaGlnaGF2YWlsYWJpbGl0eRgPIAEoCBIUCgxlbmFibGVf",
            "dGxzMTIYECABKAgSIAoYZW5hYmxlX2NvbmZpZ19kZXBsb3ltZW50GBEgASgI",
            "Eh4KFmZvcmNlX2h0dHBfd2ViX3JlcXVlc3QYEiABKAgSGwoTdXNlX3NzbF9t",
            "dXR1YWxfYXV0aBgTIAEoCBIjChtzc2xfbXV0dWFsX2F1dGhfY2VydGlmaWNh",
            "dGUYFCABKAkSHAoUc3NsX2NlcnRpZmljYXRlX2ZpbGUYFSABKAkSIQoZc3Ns",
            "X2NlcnRpZmljYXRlX2RpcmVjdG9yeRgWIAEoCSJMChhQZXJmQ291bnRlckNv",
            "bmZpZ3VyYXRpb24SEAoIY2F0ZWdvcnkYASABKAkSDAoEbmFtZRgCIAEoCRIQ",
            "CghpbnN0YW5jZRgDIAEoCSLnBQoZTWFjaGluZUFnZW50Q29uZmlndXJhdGlv",
            "bhJNChhjb250cm9sbGVyX2NvbmZpZ3VyYXRpb24YASABKAsyKy5BbHZpUmVs",
            "LkFnZW50LkNvbmYuQ29udHJvbGxlckNvbmZpZ3VyYXRpb24SEQoJdGllcl9u",
            "YW1lGAIgASgJEhEKCW5vZGVfbmFtZRgDIAEoCRI/ChNpbnN0cnVtZW50b3Jf",
            "c3RhdHVzGAQgAygLMiIuQWx2aVJlbC5BZ2VudC5Db25mLlN0cmluZ0Jvb2xQ",
            "YWlyEiMKG3BlcmZfY291bnRlcnNfY2FjaGVfdGltZW91dBgFIAEoBRIlCh1w",
            "ZXJmX2NvdW50ZXJzX3VwZGF0ZV9pbnRlcnZhbBgGIAEoBRJDCg1wZXJmX2Nv",
            "dW50ZXJzGAcgAygLMiwuQWx2aVJlbC5BZ2VudC5Db25mLlBlcmZDb3VudGVy",
            "Q29uZmlndXJhdGlvbhIdChVibGFja2xpc3RfYWZ0ZXJfbG9hZHMYCCABKAUS",
            "KAogaGlzdG9yaWNhbF9ub2RlX3VwZGF0ZXJfaW50ZXJ2YWwYCSABKAUSUAoW",
            "c25hcHNob3RfY29uZmlndXJhdGlvbhgKIAEoCzIwLkFsdmlSZWwuQWdlbnQu",
            "Q29uZi5NYWNoaW5lU25hcHNob3RDb25maWd1cmF0aW9uElwKIGNscmNyYXNo",
            "X3JlcG9ydGluZ19jb25maWd1cmF0aW9uGAsgASgLMjIuQWx2aVJlbC5BZ2Vu",
            "dC5Db25mLkNsckNyYXNoUmVwb3J0aW5nQ29uZmlndXJhdGlvbhJWCh1wcm9j",
            "ZXNzX21vbml0b3JfY29uZmlndXJhdGlvbhgMIAEoCzIvLkFsdmlSZWwuQWdl",
            "bnQuQ29uZi5Qcm9jZXNzTW9uaXRvckNvbmZpZ3VyYXRpb24SEwoLbWF4X21l",
            "dHJpY3MYDSABKAUSHQoVcGVyZl9jb3VudGVyc19lbmFibGVkGA4gASgIIoAB",
            "CgNJcGMSIAoYcmVzcG9uc2VfdGltZW91dF9kZWZhdWx0GAEgASgFEi0KJXJl",
            "c3BvbnNlX3RpbWVvdXRfcGVyZm9ybWFuY2VfY291bnRlcnMYAiABKAUSKAog",
            "cmVzcG9uc2VfdGltZW91dF9pbnN0YW5jZV9jb3VudHMYAyABKAUi6gEKFEN1",
            "c3RvbVRyYW5zZm9ybWF0aW9uEhMKC29yaWdpbmFsX2lkGAEgASgDEk8KBHR5",
            "cGUYAiABKA4yQS5BbHZpUmVsLkFnZW50LkNvbmYuQ3VzdG9tVHJhbnNmb3Jt",
            "YXRpb24uQ3VzdG9tVHJhbnNmb3JtYXRpb25UeXBlImwKGEN1c3RvbVRyYW5z",
            "Zm9ybWF0aW9uVHlwZRIVChFDVVNUT01fRVhJVF9QT0lOVBAAEhEKDUNVU1RP",
            "TV9MT0dHRVIQARIOCgpJTkZPX1BPSU5UEAISFgoSUE9DT19EQVRBX0dBVEhF",
            "UkVSEAMijwYKFUFwcEFnZW50Q29uZmlndXJhdGlvbhJNChhjb250cm9sbGVy",
            "X2NvbmZpZ3VyYXRpb24YASABKAsyKy5BbHZpUmVsLkFnZW50LkNvbmYuQ29u",
            "dHJvbGxlckNvbmZpZ3VyYXRpb24SDwoHZW5hYmxlZBgCIAEoCBIRCgl0aWVy",
            "X25hbWUYAyABKAkSEQoJbm9kZV9uYW1lGAQgASgJEhMKC2V1bV9lbmFibGVk",
            "GAUgASgIEhwKFG1hcmtfbm9kZV9oaXN0b3JpY2FsGAYgASgIEh4KFmNvbnRy",
            "b2xsZXJfYXBwbGljYXRpb24YByABKAkSFQoNYXBwX2FnZW50X3htbBgIIAEo",
            "CRIWCg5hY3Rpdml0aWVzX3htbBgJIAEoCRIkCgNpcGMYCiABKAsyFy5BbHZp",
            "UmVsLkFnZW50LkNvbmYuSXBjEiEKGWlpc0FwcGxpY2F0aW9uTmFtZUVuYWJs",
            "ZWQYCyABKAgSFQoNY29tcHV0ZXJfbmFtZRgMIAEoCRIcChRzZWN1cmVfZ2V0",
            "dGVyX2NoYWlucxgNIAEoCBIfChdmdWxsX25vX2RlcGVuZGVuY3lfbW9kZRgO",
            "IAEoCBIYChBsb2dfcHVsbF90aW1lb3V0GA8gASgFEhkKEWFnZW50X3B1c2hf",
            "Y29uZmlnGBAgASgIEmQKFmN1c3RvbV90cmFuc2Zvcm1hdGlvbnMYESADKAsy",
            "RC5BbHZpUmVsLkFnZW50LkNvbmYuQXBwQWdlbnRDb25maWd1cmF0aW9uLkN1",
            "c3RvbVRyYW5zZm9ybWF0aW9uc0VudHJ5Ei4KJmN1c3RvbV90cmFuc2Zvcm1h",
            "dGlvbnNfdXBkYXRlX2ludGVydmFsGBMgASgNEhwKFGNvbmZpZ19vdmVycmlk",
            "ZV9wYXRoGBQgASgJGmYKGkN1c3RvbVRyYW5zZm9ybWF0aW9uc0VudHJ5EgsK",
            "A2tleRgBIAEoBRI3CgV2YWx1ZRgCIAEoCzIoLkFsdmlSZWwuQWdlbnQuQ29u",
            "Zi5DdXN0b21UcmFuc2Zvcm1hdGlvbjoCOAEi7QEKHE1hY2hpbmVTbmFwc2hv",
            "dENvbmZpZ3VyYXRpb24SDwoHZW5hYmxlZBgBIAEoCBITCgt0aW1lX3dpbmRv",
            "dxgCIAEoBRIaChJzYW1wbGVzX3Blcl93aW5kb3cYAyABKAUSHQoVdmlvbGF0",
            "aW9uc19wZXJfd2luZG93GAQgASgFEhcKD21heF9wZXJjZW50X2NwdRgFIAEo",
            "BRIaChJtYXhfcGVyY2VudF9tZW1vcnkYBiABKAUSGgoSbWF4X3F1ZXVlX2l0",
            "ZW1fYWdlGAcgASgFEhsKE3BlcmlvZGljX2NvbGxlY3Rpb24YCCABKAUiMQoe",
            "Q2xyQ3Jhc2hSZXBvcnRpbmdDb25maWd1cmF0aW9uEg8KB2VuYWJsZWQYASAB",
            "KAgiPwobUHJvY2Vzc01vbml0b3JDb25maWd1cmF0aW9uEiAKGHJlcG9ydF9h",
            "bGxfaWlzX3Byb2Nlc3NlcxgBIAEoCCIvChFDb25maWdMYXN0VXBkYXRlZBIa",
            "ChJjb25maWdfbGFzdHVwZGF0ZWQYFyABKAMiPwoPTGF1bmNoQ29uZGl0aW9u",
            "EhMKC3Byb2Nlc3NOYW1lGAEgASgJEhcKD2xhdW5jaENvbmRpdGlvbhgCIAEo",
            "CSKXAQodQWdlbnRCb290c3RyYXBJbnN0cnVtZW50YXRpb24SGwoTZnVsbE1l",
            "dGhvZFNpZ25hdHVyZRgBIAEoCRIPCgdlbmFibGVkGAIgASgIEkgKEnRyYW5z",
            "Zm9ybWF0aW9uVHlwZRgDIAEoDjIsLkFsdmlSZWwuQWdlbnQuQ29uZi5NZXRo",
            "b2RUcmFuc2Zvcm1hdGlvblR5cGUiXQocSW5zdHJ1bWVudGF0aW9uQ29uZmln",
            "dXJhdGlvbhI9ChBpbnN0cnVtZW50YXRpb25zGAEgAygLMiMuQWx2aVJlbC5B",
            "Z2VudC5Db25mLkluc3RydW1lbnRhdGlvbiLUAQoXTG9nQ2FwdHVyZUNvbmZp",
            "Z3VyYXRpb24SEgoKbG9nUGF0dGVybhgBIAEoCRIyCghsb2dMZXZlbBgCIAEo",
            "DjIgLkFsdmlSZWwuQWdlbnQuQ29uZi5Mb2dMZXZlbFR5cGUSGgoSbG9nRHVy",
            "YXRpb25NaW51dGVzGAMgASgFEhAKCGZldGNoQWxsGAQgASgIEhIKCnRhcmdl",
            "dEdVSUQYBSABKAkSEgoKbWF4TG9nU2l6ZRgGIAEoBRIbChNsb2dGaWxlTmF0",
            "aXZlSGFuZGxlGAcgASgDKj4KDURvdE5ldFZlcnNpb24SDwoLRE9UX05FVF9B",
            "TlkQABINCglET1RfTkVUXzIQARINCglET1RfTkVUXzQQAipyCg9TdHJpbmdN",
            "YXRjaFR5cGUSDwoLU1RBUlRTX1dJVEgQABINCglFTkRTX1dJVEgQARIMCghD",
            "T05UQUlOUxACEgoKBkVRVUFMUxADEgkKBVJFR0VYEAQSCwoHSU5fTElTVBAF",
            "Eg0KCU5PVF9FTVBUWRAGKkIKE0luc3RydW1lbnRhdGlvbk1vZGUSCwoHRGVm",
            "YXVsdBAAEh4KGkFzc2VtYmx5TG9hZEppdENvbXBpbGF0aW9uEAEq2QEKDkNs",
            "YXNzTWF0Y2hUeXBlEgwKCElTX0NMQVNTEAASEAoMSVNfU1VCX0NMQVNTEAES",
            "EAoMSVNfTkFNRVNQQUNFEAISGAoUSU1QTEVNRU5UU19JTlRFUkZBQ0UQAxIj",
            "Ch9JTVBMRU1FTlRTX0lOVEVSRkFDRV9TRUFSQ0hfQUxMEAQSJAogSU1QTEVN",
            "RU5UU19JTlRFUkZBQ0VfU0VBUkNIX0JBU0UQBRIXChNJTkhFUklUU19TRUFS",
            "Q0hfQUxMEAYSFwoTQ0xBU1NfSEFTX0FUVFJJQlVURRAHKkcKD01ldGhvZE1h",
            "dGNoVHlwZRIICgROQU1FEAASDQoJU0lHTkFUVVJFEAESDAoIRlVMTE5BTUUQ",
            "AhINCglBVFRSSUJVVEUQAyqDAQoOUGFyYW1ldGVyQXJyYXkSBgoCSWQQABII",
            "CgRUaGlzEAESFAoQVHJhbnNmb3JtYXRpb25JZBACEhQKEEludGVyY2VwdG9y",
            "U3RhdGUQAxINCglFeGNlcHRpb24QBBIPCgtSZXR1cm5WYWx1ZRAFEhMKD1Bh",
            "cmFtU3RhcnRJbmRleBAGYgZwcm90bzM="
            )
          );
      // The outer GeneratedClrTypeInfo lists the top-level enums, passes null for extensions, and
      // then gives one entry per message, all in descriptor order. In each message entry the
      // arguments are, in order: the CLR type, the parser, the property names, the oneof names,
      // the nested enums, the extensions and the nested messages. The property names bind by
      // position, so for StringMatch "Text", "List", "MatchType" and "Inverse" map to its first
      // through fourth fields. ProfilerConfiguration also names the oneofs EventMask and
      // EventMaskFilter and nests EventMaskOverrides. The single null among
      // AppAgentConfiguration's nested types leaves that nested message with no CLR class.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::AlviRel.Agent.Conf.ConfigurationEnumsProtocolBuffersReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::AlviRel.Agent.Conf.DotNetVersion), typeof(global::AlviRel.Agent.Conf.StringMatchType), typeof(global::AlviRel.Agent.Conf.InstrumentationMode), typeof(global::AlviRel.Agent.Conf.ClassMatchType), typeof(global::AlviRel.Agent.Conf.MethodMatchType), typeof(global::AlviRel.Agent.Conf.ParameterArray), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.StringBoolPair), global::AlviRel.Agent.Conf.StringBoolPair.Parser, new[]{ "Key", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.StringMatch), global::AlviRel.Agent.Conf.StringMatch.Parser, new[]{ "Text", "List", "MatchType", "Inverse" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.FilterConfiguration), global::AlviRel.Agent.Conf.FilterConfiguration.Parser, new[]{ "Match", "OnType", "IncludeFunctionIfRuleApplies", "Explicit" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ELTRule), global::AlviRel.Agent.Conf.ELTRule.Parser, new[]{ "MatchType", "MatchOp", "RuleType", "Text" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ELTConfiguration), global::AlviRel.Agent.Conf.ELTConfiguration.Parser, new[]{ "UseInstrumentorTriggers", "LogPath", "Delay", "Duration", "Rules" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.MethodTransformation), global::AlviRel.Agent.Conf.MethodTransformation.Parser, new[]{ "Type", "Interceptors", "ContextIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.Instrumentation), global::AlviRel.Agent.Conf.Instrumentation.Parser, new[]{ "Name", "Enabled", "ClassIgnores", "ClassMatches", "Args", "AllowMultiple", "Mode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.InstrumentationCollection), global::AlviRel.Agent.Conf.InstrumentationCollection.Parser, new[]{ "Instrumentations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ClassMatch), global::AlviRel.Agent.Conf.ClassMatch.Parser, new[]{ "NameMatch", "TypeMatch", "MethodMatches", "AssemblyVersion", "RuleName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.MethodMatch), global::AlviRel.Agent.Conf.MethodMatch.Parser, new[]{ "NameMatch", "TypeMatch", "Transformation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.CoordinatorConfiguration), global::AlviRel.Agent.Conf.CoordinatorConfiguration.Parser, new[]{ "Profiler", "AppAgent" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ProfilerConfiguration), global::AlviRel.Agent.Conf.ProfilerConfiguration.Parser, new[]{ "CallGraphHooks", "CallGraphWatchDog", "TreatVerificationExceptionMethods", "Enabled", "InstrumentDefaultdomain", "CallGraphOverrideDss", "CallGraphOverrideHooks", "AssemblyWhiteList", "AssemblyBlackList", "NgenOption", "NgenAssemblies", "EltConfiguration", "SuccessfulExitCode", "CallGraphHooksFastRelease", "EventMask", "Instrumentations", "LogLevelsEnabled", "RejitEnabled", "RejitInterval", "RejitPullConfig", "RejitConfigUpdateRetry", "AddAssemblyReference", "VerifyStackwalk", "PocoInstrumentationsLimit", "FullNoDependencyMode", "CallGraphModuleBlacklist", "SeedDss", "InstrumentationLaunchconditionEnabled", "InstrumentationLaunchconditionWhitelist", "AgentBootstrapSupplementalList", "InjectFields", "ValidateIl", "SystemHooksEnabled", "EventMaskFilter", "EventMaskOverrides" }, new[]{ "EventMask", "EventMaskFilter" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ProfilerConfiguration.Types.EventMaskOverrides), global::AlviRel.Agent.Conf.ProfilerConfiguration.Types.EventMaskOverrides.Parser, new[]{ "Inlining" }, null, null, null, null)}),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ControllerConfiguration), global::AlviRel.Agent.Conf.ControllerConfiguration.Parser, new[]{ "ApplicationNames", "Host", "Port", "UseSsl", "Username", "Password", "UseProxy", "ProxyHost", "ProxyPort", "UseProxyAuthentication", "ProxyUserName", "ProxyPassword", "ProxyDomain", "DefaultApplication", "UseHighavailability", "EnableTls12", "EnableConfigDeployment", "ForceHttpWebRequest", "UseSslMutualAuth", "SslMutualAuthCertificate", "SslCertificateFile", "SslCertificateDirectory" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.PerfCounterConfiguration), global::AlviRel.Agent.Conf.PerfCounterConfiguration.Parser, new[]{ "Category", "Name", "Instance" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.MachineAgentConfiguration), global::AlviRel.Agent.Conf.MachineAgentConfiguration.Parser, new[]{ "ControllerConfiguration", "TierName", "NodeName", "InstrumentorStatus", "PerfCountersCacheTimeout", "PerfCountersUpdateInterval", "PerfCounters", "BlacklistAfterLoads", "HistoricalNodeUpdaterInterval", "SnapshotConfiguration", "ClrcrashReportingConfiguration", "ProcessMonitorConfiguration", "MaxMetrics", "PerfCountersEnabled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.Ipc), global::AlviRel.Agent.Conf.Ipc.Parser, new[]{ "ResponseTimeoutDefault", "ResponseTimeoutPerformanceCounters", "ResponseTimeoutInstanceCounts" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.CustomTransformation), global::AlviRel.Agent.Conf.CustomTransformation.Parser, new[]{ "OriginalId", "Type" }, null, new[]{ typeof(global::AlviRel.Agent.Conf.CustomTransformation.Types.CustomTransformationType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.AppAgentConfiguration), global::AlviRel.Agent.Conf.AppAgentConfiguration.Parser, new[]{ "ControllerConfiguration", "Enabled", "TierName", "NodeName", "EumEnabled", "MarkNodeHistorical", "ControllerApplication", "AppAgentXml", "ActivitiesXml", "Ipc", "IisApplicationNameEnabled", "ComputerName", "SecureGetterChains", "FullNoDependencyMode", "LogPullTimeout", "AgentPushConfig", "CustomTransformations", "CustomTransformationsUpdateInterval", "ConfigOverridePath" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.MachineSnapshotConfiguration), global::AlviRel.Agent.Conf.MachineSnapshotConfiguration.Parser, new[]{ "Enabled", "TimeWindow", "SamplesPerWindow", "ViolationsPerWindow", "MaxPercentCpu", "MaxPercentMemory", "MaxQueueItemAge", "PeriodicCollection" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ClrCrashReportingConfiguration), global::AlviRel.Agent.Conf.ClrCrashReportingConfiguration.Parser, new[]{ "Enabled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ProcessMonitorConfiguration), global::AlviRel.Agent.Conf.ProcessMonitorConfiguration.Parser, new[]{ "ReportAllIisProcesses" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.ConfigLastUpdated), global::AlviRel.Agent.Conf.ConfigLastUpdated.Parser, new[]{ "ConfigLastupdated" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.LaunchCondition), global::AlviRel.Agent.Conf.LaunchCondition.Parser, new[]{ "ProcessName", "LaunchCondition_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.AgentBootstrapInstrumentation), global::AlviRel.Agent.Conf.AgentBootstrapInstrumentation.Parser, new[]{ "FullMethodSignature", "Enabled", "TransformationType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.InstrumentationConfiguration), global::AlviRel.Agent.Conf.InstrumentationConfiguration.Parser, new[]{ "Instrumentations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::AlviRel.Agent.Conf.LogCaptureConfiguration), global::AlviRel.Agent.Conf.LogCaptureConfiguration.Parser, new[]{ "LogPattern", "LogLevel", "LogDurationMinutes", "FetchAll", "TargetGUID", "MaxLogSize", "LogFileNativeHandle" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion
