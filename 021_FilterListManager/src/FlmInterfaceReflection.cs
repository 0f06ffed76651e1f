#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace FilterListManager {

  /// <summary>Holder for reflection information generated from flm_interface.proto</summary>
  public static class FlmInterfaceReflection {
    #region Descriptor
    /// <summary>
    /// Stays null until the static constructor assigns it. Nothing else in the class writes to it,
    /// so after initialization every caller sees the same descriptor instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Reading this property first forces the static constructor to run, so callers get a fully
    /// built descriptor rather than null. If initialization throws, for example on a bad Base64
    /// string or an unresolvable dependency, each later access raises TypeInitializationException
    /// instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// Runs once per application domain, before the first access to any static member of this
    /// class. The order inside matters: the bytes must be decoded first, then passed to
    /// FromGeneratedCode together with the dependency descriptors and the type table, and only then
    /// stored in the field.
    /// </summary>
    static FlmInterfaceReflection() {
      // The chunks are joined in order and decoded from Base64 into a serialized
      // FileDescriptorProto. Convert.FromBase64String throws FormatException if the joined text is
      // not valid Base64, so editing or reordering a chunk breaks type initialization. Any change
      // to the messages means replacing the whole encoded block, not patching part of it.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNmbG1faW50ZXJmYWNlLnByb3RvEhNmaWx0ZXJfbGlzdF9tYW5hZ2VyGhNj",
            "b25maWd1cmF0aW9uLnByb3RvGhFvdXRlcl9lcnJvci5wcm90bxoNZmlsdGVy",
            "cy5wcm90bxoRbWlzY19tb2RlbHMucHJvdG8ikgEKHkluc3RhbGxDdXN0b21G",
            "aWx0ZXJMaXN0UmVxdWVzdBIUCgxkb3dubG9hZF91cmwYASABKAkSEgoKaXNf",
            "dHJ1c3RlZBgCIAEoCBISCgV0aXRsZRgDIAEoCUgAiAEBEhgKC2Rlc2NyaXB0",
            "aW9uGAQgASgJSAGIAQFCCAoGX3RpdGxlQg4KDF9kZXNjcmlwdGlvbiL5AQok",
            "SW5zdGFsbEN1c3RvbUZpbHRlckZyb21TdHJpbmdSZXF1ZXN0EhQKDGRvd25s",
            "b2FkX3VybBgBIAEoCRIaChJsYXN0X2Rvd25sb2FkX3RpbWUYAiABKAMSEgoK",
            "aXNfZW5hYmxlZBgDIAEoCBISCgppc190cnVzdGVkGAQgASgIEhMKC2ZpbHRl",
            "cl9ib2R5GAUgASgJEhkKDGN1c3RvbV90aXRsZRgGIAEoCUgAiAEBEh8KEmN1",
            "c3RvbV9kZXNjcmlwdGlvbhgHIAEoCUgBiAEBQg8KDV9jdXN0b21fdGl0bGVC",
            "FQoTX2N1c3RvbV9kZXNjcmlwdGlvbiI7ChhFbmFibGVGaWx0ZXJMaXN0c1Jl",
            "cXVlc3QSCwoDaWRzGAEgAygFEhIKCmlzX2VuYWJsZWQYAiABKAgiPgoZSW5z",
            "dGFsbEZpbHRlckxpc3RzUmVxdWVzdBILCgNpZHMYASADKAUSFAoMaXNfaW5z",
            "dGFsbGVkGAIgASgIIi0KHkRlbGV0ZUN1c3RvbUZpbHRlckxpc3RzUmVxdWVz",
            "dBILCgNpZHMYASADKAUiKgocR2V0RnVsbEZpbHRlckxpc3RCeUlkUmVxdWVz",
            "dBIKCgJpZBgBIAEoBSIwCiJHZXRTdG9yZWRGaWx0ZXJNZXRhZGF0YUJ5SWRS",
            "ZXF1ZXN0EgoKAmlkGAEgASgFIlMKHFNhdmVDdXN0b21GaWx0ZXJSdWxlc1Jl",
            "cXVlc3QSMwoFcnVsZXMYASABKAsyJC5maWx0ZXJfbGlzdF9tYW5hZ2VyLkZp",
            "bHRlckxpc3RSdWxlcyJFChhTYXZlRGlzYWJsZWRSdWxlc1JlcXVlc3QSEQoJ",
            "ZmlsdGVyX2lkGAEgASgFEhYKDmRpc2FibGVkX3J1bGVzGAIgAygJIm8KFFVw",
            "ZGF0ZUZpbHRlcnNSZXF1ZXN0EiEKGWlnbm9yZV9maWx0ZXJzX2V4cGlyYXRp",
            "b24YASABKAgSFQoNbG9vc2VfdGltZW91dBgCIAEoBRIdChVpZ25vcmVfZmls",
            "dGVyc19zdGF0dXMYAyABKAgigQEKGVVwZGF0ZUZpbHRlcnNCeUlkc1JlcXVl",
            "c3QSCwoDaWRzGAEgAygFEiEKGWlnbm9yZV9maWx0ZXJzX2V4cGlyYXRpb24Y",
            "AiABKAgSFQoNbG9vc2VfdGltZW91dBgDIAEoBRIdChVpZ25vcmVfZmlsdGVy",
            "c19zdGF0dXMYBCABKAgiRAoeRm9yY2VVcGRhdGVGaWx0ZXJzQnlJZHNSZXF1",
            "ZXN0EgsKA2lkcxgBIAMoBRIVCg1sb29zZV90aW1lb3V0GAIgASgFIi0KHkZl",
            "dGNoRmlsdGVyTGlzdE1ldGFkYXRhUmVxdWVzdBILCgN1cmwYASABKAkiNQom",
            "RmV0Y2hGaWx0ZXJMaXN0TWV0YWRhdGFXaXRoQm9keVJlcXVlc3QSCwoDdXJs",
            "GAEgASgJIi0KGEdldEFjdGl2ZVJ1bGVzUmF3UmVxdWVzdBIRCglmaWx0ZXJf",
            "YnkYASADKAUiLwoTQ2hhbmdlTG9jYWxlUmVxdWVzdBIYChBzdWdnZXN0ZWRf",
            "bG9jYWxlGAEgASgJIlkKIVVwZGF0ZUN1c3RvbUZpbHRlck1ldGFkYXRhUmVx",
            "dWVzdBIRCglmaWx0ZXJfaWQYASABKAUSDQoFdGl0bGUYAiABKAkSEgoKaXNf",
            "dHJ1c3RlZBgDIAEoCCItCh5HZXRGaWx0ZXJSdWxlc0FzU3RyaW5nc1JlcXVl",
            "c3QSCwoDaWRzGAEgAygFIkIKGlNhdmVSdWxlc1RvRmlsZUJsb2JSZXF1ZXN0",
            "EhEKCWZpbHRlcl9pZBgBIAEoBRIRCglmaWxlX3BhdGgYAiABKAkiJgoXR2V0",
            "RGlzYWJsZWRSdWxlc1JlcXVlc3QSCwoDaWRzGAEgAygFImgKE1NldFByb3h5",
            "TW9kZVJlcXVlc3QSNgoEbW9kZRgBIAEoDjIoLmZpbHRlcl9saXN0X21hbmFn",
            "ZXIuUmF3UmVxdWVzdFByb3h5TW9kZRIZChFjdXN0b21fcHJveHlfYWRkchgC",
            "IAEoCSIjChRHZXRSdWxlc0NvdW50UmVxdWVzdBILCgNpZHMYASADKAUiNQoc",
            "U2lnbkFsbERhdGFXaXRoTmV3S2V5UmVxdWVzdBIVCg1pbnRlZ3JpdHlfa2V5",
            "GAEgASgJIg4KDEVtcHR5UmVxdWVzdCKcAQofSW5zdGFsbEN1c3RvbUZpbHRl",
            "ckxpc3RSZXNwb25zZRI4CgtmaWx0ZXJfbGlzdBgBIAEoCzIjLmZpbHRlcl9s",
            "aXN0X21hbmFnZXIuRnVsbEZpbHRlckxpc3QSNQoFZXJyb3IYAiABKAsyIS5m",
            "aWx0ZXJfbGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEBQggKBl9lcnJv",
            "ciJrChlFbmFibGVGaWx0ZXJMaXN0c1Jlc3BvbnNlEg0KBWNvdW50GAEgASgD",
            "EjUKBWVycm9yGAIgASgLMiEuZmlsdGVyX2xpc3RfbWFuYWdlci5BR091dGVy",
            "RXJyb3JIAIgBAUIICgZfZXJyb3IibAoaSW5zdGFsbEZpbHRlckxpc3RzUmVz",
            "cG9uc2USDQoFY291bnQYASABKAMSNQoFZXJyb3IYAiABKAsyIS5maWx0ZXJf",
            "bGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEBQggKBl9lcnJvciJxCh9E",
            "ZWxldGVDdXN0b21GaWx0ZXJMaXN0c1Jlc3BvbnNlEg0KBWNvdW50GAEgASgD",
            "EjUKBWVycm9yGAIgASgLMiEuZmlsdGVyX2xpc3RfbWFuYWdlci5BR091dGVy",
            "RXJyb3JIAIgBAUIICgZfZXJyb3IipAEKIEdldFN0b3JlZEZpbHRlcnNNZXRh",
            "ZGF0YVJlc3BvbnNlEj8KDGZpbHRlcl9saXN0cxgBIAMoCzIpLmZpbHRlcl9s",
            "aXN0X21hbmFnZXIuU3RvcmVkRmlsdGVyTWV0YWRhdGESNQoFZXJyb3IYAiAB",
            "KAsyIS5maWx0ZXJfbGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEBQggK",
            "Bl9lcnJvciK7AQojR2V0U3RvcmVkRmlsdGVyTWV0YWRhdGFCeUlkUmVzcG9u",
            "c2USQwoLZmlsdGVyX2xpc3QYASABKAsyKS5maWx0ZXJfbGlzdF9tYW5hZ2Vy",
            "LlN0b3JlZEZpbHRlck1ldGFkYXRhSACIAQESNQoFZXJyb3IYAiABKAsyIS5m",
            "aWx0ZXJfbGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgBiAEBQg4KDF9maWx0",
            "ZXJfbGlzdEIICgZfZXJyb3IirwEKHUdldEZ1bGxGaWx0ZXJMaXN0QnlJZFJl",
            "c3BvbnNlEj0KC2ZpbHRlcl9saXN0GAEgASgLMiMuZmlsdGVyX2xpc3RfbWFu",
            "YWdlci5GdWxsRmlsdGVyTGlzdEgAiAEBEjUKBWVycm9yGAIgASgLMiEuZmls",
            "dGVyX2xpc3RfbWFuYWdlci5BR091dGVyRXJyb3JIAYgBAUIOCgxfZmlsdGVy",
            "X2xpc3RCCAoGX2Vycm9yIpsBChVVcGRhdGVGaWx0ZXJzUmVzcG9uc2USNgoG",
            "cmVzdWx0GAEgASgLMiEuZmlsdGVyX2xpc3RfbWFuYWdlci5VcGRhdGVSZXN1",
            "bHRIAIgBARI1CgVlcnJvchgCIAEoCzIhLmZpbHRlcl9saXN0X21hbmFnZXIu",
            "QUdPdXRlckVycm9ySAGIAQFCCQoHX3Jlc3VsdEIICgZfZXJyb3IioAEKGlVw",
            "ZGF0ZUZpbHRlcnNCeUlkc1Jlc3BvbnNlEjYKBnJlc3VsdBgBIAEoCzIhLmZp",
            "bHRlcl9saXN0X21hbmFnZXIuVXBkYXRlUmVzdWx0SACIAQESNQoFZXJyb3IY",
            "AiABKAsyIS5maWx0ZXJfbGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgBiAEB",
            "QgkKB19yZXN1bHRCCAoGX2Vycm9yIqUBCh9Gb3JjZVVwZGF0ZUZpbHRlcnNC",
            "eUlkc1Jlc3BvbnNlEjYKBnJlc3VsdBgBIAEoCzIhLmZpbHRlcl9saXN0X21h",
            "bmFnZXIuVXBkYXRlUmVzdWx0SACIAQESNQoFZXJyb3IYAiABKAsyIS5maWx0",
            "ZXJfbGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgBiAEBQgkKB19yZXN1bHRC",
            "CAoGX2Vycm9yIp0BCh9GZXRjaEZpbHRlckxpc3RNZXRhZGF0YVJlc3BvbnNl",
            "EjkKCG1ldGFkYXRhGAEgASgLMicuZmlsdGVyX2xpc3RfbWFuYWdlci5GaWx0",
            "ZXJMaXN0TWV0YWRhdGESNQoFZXJyb3IYAiABKAsyIS5maWx0ZXJfbGlzdF9t",
            "YW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEBQggKBl9lcnJvciKtAQonRmV0Y2hG",
            "aWx0ZXJMaXN0TWV0YWRhdGFXaXRoQm9keVJlc3BvbnNlEkEKCG1ldGFkYXRh",
            "GAEgASgLMi8uZmlsdGVyX2xpc3RfbWFuYWdlci5GaWx0ZXJMaXN0TWV0YWRh",
            "dGFXaXRoQm9keRI1CgVlcnJvchgCIAEoCzIhLmZpbHRlcl9saXN0X21hbmFn",
            "ZXIuQUdPdXRlckVycm9ySACIAQFCCAoGX2Vycm9yIoMBChJHZXRBbGxUYWdz",
            "UmVzcG9uc2USLAoEdGFncxgBIAMoCzIeLmZpbHRlcl9saXN0X21hbmFnZXIu",
            "RmlsdGVyVGFnEjUKBWVycm9yGAIgASgLMiEuZmlsdGVyX2xpc3RfbWFuYWdl",
            "ci5BR091dGVyRXJyb3JIAIgBAUIICgZfZXJyb3IiiQEKFEdldEFsbEdyb3Vw",
            "c1Jlc3BvbnNlEjAKBmdyb3VwcxgBIAMoCzIgLmZpbHRlcl9saXN0X21hbmFn",
            "ZXIuRmlsdGVyR3JvdXASNQoFZXJyb3IYAiABKAsyIS5maWx0ZXJfbGlzdF9t",
            "YW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEBQggKBl9lcnJvciJoChRDaGFuZ2VM",
            "b2NhbGVSZXNwb25zZRIPCgdzdWNjZXNzGAEgASgIEjUKBWVycm9yGAIgASgL",
            "MiEuZmlsdGVyX2xpc3RfbWFuYWdlci5BR091dGVyRXJyb3JIAIgBAUIICgZf",
            "ZXJyb3IidgoiVXBkYXRlQ3VzdG9tRmlsdGVyTWV0YWRhdGFSZXNwb25zZRIP",
            "CgdzdWNjZXNzGAEgASgIEjUKBWVycm9yGAIgASgLMiEuZmlsdGVyX2xpc3Rf",
            "bWFuYWdlci5BR091dGVyRXJyb3JIAIgBAUIICgZfZXJyb3IiaAoXR2V0RGF0",
            "YWJhc2VQYXRoUmVzcG9uc2USDAoEcGF0aBgBIAEoCRI1CgVlcnJvchgCIAEo",
            "CzIhLmZpbHRlcl9saXN0X21hbmFnZXIuQUdPdXRlckVycm9ySACIAQFCCAoG",
            "X2Vycm9yIn8KGkdldERhdGFiYXNlVmVyc2lvblJlc3BvbnNlEhQKB3ZlcnNp",
            "b24YASABKAVIAIgBARI1CgVlcnJvchgCIAEoCzIhLmZpbHRlcl9saXN0X21h",
            "bmFnZXIuQUdPdXRlckVycm9ySAGIAQFCCgoIX3ZlcnNpb25CCAoGX2Vycm9y",
            "IqIBCiVJbnN0YWxsQ3VzdG9tRmlsdGVyRnJvbVN0cmluZ1Jlc3BvbnNlEjgK",
            "C2ZpbHRlcl9saXN0GAEgASgLMiMuZmlsdGVyX2xpc3RfbWFuYWdlci5GdWxs",
            "RmlsdGVyTGlzdBI1CgVlcnJvchgCIAEoCzIhLmZpbHRlcl9saXN0X21hbmFn",
            "ZXIuQUdPdXRlckVycm9ySACIAQFCCAoGX2Vycm9yIo4BChZHZXRBY3RpdmVS",
            "dWxlc1Jlc3BvbnNlEjMKBXJ1bGVzGAEgAygLMiQuZmlsdGVyX2xpc3RfbWFu",
            "YWdlci5BY3RpdmVSdWxlc0luZm8SNQoFZXJyb3IYAiABKAsyIS5maWx0ZXJf",
            "bGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEBQggKBl9lcnJvciKUAQoZ",
            "R2V0QWN0aXZlUnVsZXNSYXdSZXNwb25zZRI2CgVydWxlcxgBIAMoCzInLmZp",
            "bHRlcl9saXN0X21hbmFnZXIuQWN0aXZlUnVsZXNJbmZvUmF3EjUKBWVycm9y",
            "GAIgASgLMiEuZmlsdGVyX2xpc3RfbWFuYWdlci5BR091dGVyRXJyb3JIAIgB",
            "AUIICgZfZXJyb3IinwEKH0dldEZpbHRlclJ1bGVzQXNTdHJpbmdzUmVzcG9u",
            "c2USOwoKcnVsZXNfbGlzdBgBIAMoCzInLmZpbHRlcl9saXN0X21hbmFnZXIu",
            "RmlsdGVyTGlzdFJ1bGVzUmF3EjUKBWVycm9yGAIgASgLMiEuZmlsdGVyX2xp",
            "c3RfbWFuYWdlci5BR091dGVyRXJyb3JIAIgBAUIICgZfZXJyb3IilQEKGEdl",
            "dERpc2FibGVkUnVsZXNSZXNwb25zZRI4CglydWxlc19yYXcYASADKAsyJS5m",
            "aWx0ZXJfbGlzdF9tYW5hZ2VyLkRpc2FibGVkUnVsZXNSYXcSNQoFZXJyb3IY",
            "AiABKAsyIS5maWx0ZXJfbGlzdF9tYW5hZ2VyLkFHT3V0ZXJFcnJvckgAiAEB",
            "QggKBl9lcnJvciKgAQoVR2V0UnVsZXNDb3VudFJlc3BvbnNlEkYKFXJ1bGVz",
            "X2NvdW50X2J5X2ZpbHRlchgBIAMoCzInLmZpbHRlcl9saXN0X21hbmFnZXIu",
            "UnVsZXNDb3VudEJ5RmlsdGVyEjUKBWVycm9yGAIgASgLMiEuZmlsdGVyX2xp",
            "c3RfbWFuYWdlci5BR091dGVyRXJyb3JIAIgBAUIICgZfZXJyb3IikAEKFFB1",
            "bGxNZXRhZGF0YVJlc3BvbnNlEjcKBnJlc3VsdBgBIAEoCzInLmZpbHRlcl9s",
            "aXN0X21hbmFnZXIuUHVsbE1ldGFkYXRhUmVzdWx0EjUKBWVycm9yGAIgASgL",
            "MiEuZmlsdGVyX2xpc3RfbWFuYWdlci5BR091dGVyRXJyb3JIAIgBAUIICgZf",
            "ZXJyb3IiUAoNRW1wdHlSZXNwb25zZRI1CgVlcnJvchgBIAEoCzIhLmZpbHRl",
            "cl9saXN0X21hbmFnZXIuQUdPdXRlckVycm9ySACIAQFCCAoGX2Vycm9yImkK",
            "GUdlbmVyYXRlUmFuZG9tS2V5UmVzcG9uc2USCwoDa2V5GAEgASgJEjUKBWVy",
            "cm9yGAIgASgLMiEuZmlsdGVyX2xpc3RfbWFuYWdlci5BR091dGVyRXJyb3JI",
            "AIgBAUIICgZfZXJyb3JCLwoYY29tLmFkZ3VhcmQuZmxtLnByb3RvYnVmQhFG",
            "bG1JbnRlcmZhY2VQcm90b1ABYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::FilterListManager.ConfigurationReflection.Descriptor, global::FilterListManager.OuterErrorReflection.Descriptor, global::FilterListManager.FiltersReflection.Descriptor, global::FilterListManager.MiscModelsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.InstallCustomFilterListRequest), global::FilterListManager.InstallCustomFilterListRequest.Parser, new[]{ "DownloadUrl", "IsTrusted", "Title", "Description" }, new[]{ "Title", "Description" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.InstallCustomFilterFromStringRequest), global::FilterListManager.InstallCustomFilterFromStringRequest.Parser, new[]{ "DownloadUrl", "LastDownloadTime", "IsEnabled", "IsTrusted", "FilterBody", "CustomTitle", "CustomDescription" }, new[]{ "CustomTitle", "CustomDescription" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.EnableFilterListsRequest), global::FilterListManager.EnableFilterListsRequest.Parser, new[]{ "Ids", "IsEnabled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.InstallFilterListsRequest), global::FilterListManager.InstallFilterListsRequest.Parser, new[]{ "Ids", "IsInstalled" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.DeleteCustomFilterListsRequest), global::FilterListManager.DeleteCustomFilterListsRequest.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetFullFilterListByIdRequest), global::FilterListManager.GetFullFilterListByIdRequest.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetStoredFilterMetadataByIdRequest), global::FilterListManager.GetStoredFilterMetadataByIdRequest.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.SaveCustomFilterRulesRequest), global::FilterListManager.SaveCustomFilterRulesRequest.Parser, new[]{ "Rules" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.SaveDisabledRulesRequest), global::FilterListManager.SaveDisabledRulesRequest.Parser, new[]{ "FilterId", "DisabledRules" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.UpdateFiltersRequest), global::FilterListManager.UpdateFiltersRequest.Parser, new[]{ "IgnoreFiltersExpiration", "LooseTimeout", "IgnoreFiltersStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.UpdateFiltersByIdsRequest), global::FilterListManager.UpdateFiltersByIdsRequest.Parser, new[]{ "Ids", "IgnoreFiltersExpiration", "LooseTimeout", "IgnoreFiltersStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.ForceUpdateFiltersByIdsRequest), global::FilterListManager.ForceUpdateFiltersByIdsRequest.Parser, new[]{ "Ids", "LooseTimeout" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.FetchFilterListMetadataRequest), global::FilterListManager.FetchFilterListMetadataRequest.Parser, new[]{ "Url" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.FetchFilterListMetadataWithBodyRequest), global::FilterListManager.FetchFilterListMetadataWithBodyRequest.Parser, new[]{ "Url" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetActiveRulesRawRequest), global::FilterListManager.GetActiveRulesRawRequest.Parser, new[]{ "FilterBy" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.ChangeLocaleRequest), global::FilterListManager.ChangeLocaleRequest.Parser, new[]{ "SuggestedLocale" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.UpdateCustomFilterMetadataRequest), global::FilterListManager.UpdateCustomFilterMetadataRequest.Parser, new[]{ "FilterId", "Title", "IsTrusted" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetFilterRulesAsStringsRequest), global::FilterListManager.GetFilterRulesAsStringsRequest.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.SaveRulesToFileBlobRequest), global::FilterListManager.SaveRulesToFileBlobRequest.Parser, new[]{ "FilterId", "FilePath" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetDisabledRulesRequest), global::FilterListManager.GetDisabledRulesRequest.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.SetProxyModeRequest), global::FilterListManager.SetProxyModeRequest.Parser, new[]{ "Mode", "CustomProxyAddr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetRulesCountRequest), global::FilterListManager.GetRulesCountRequest.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.SignAllDataWithNewKeyRequest), global::FilterListManager.SignAllDataWithNewKeyRequest.Parser, new[]{ "IntegrityKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.EmptyRequest), global::FilterListManager.EmptyRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.InstallCustomFilterListResponse), global::FilterListManager.InstallCustomFilterListResponse.Parser, new[]{ "FilterList", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.EnableFilterListsResponse), global::FilterListManager.EnableFilterListsResponse.Parser, new[]{ "Count", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.InstallFilterListsResponse), global::FilterListManager.InstallFilterListsResponse.Parser, new[]{ "Count", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.DeleteCustomFilterListsResponse), global::FilterListManager.DeleteCustomFilterListsResponse.Parser, new[]{ "Count", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetStoredFiltersMetadataResponse), global::FilterListManager.GetStoredFiltersMetadataResponse.Parser, new[]{ "FilterLists", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetStoredFilterMetadataByIdResponse), global::FilterListManager.GetStoredFilterMetadataByIdResponse.Parser, new[]{ "FilterList", "Error" }, new[]{ "FilterList", "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetFullFilterListByIdResponse), global::FilterListManager.GetFullFilterListByIdResponse.Parser, new[]{ "FilterList", "Error" }, new[]{ "FilterList", "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.UpdateFiltersResponse), global::FilterListManager.UpdateFiltersResponse.Parser, new[]{ "Result", "Error" }, new[]{ "Result", "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.UpdateFiltersByIdsResponse), global::FilterListManager.UpdateFiltersByIdsResponse.Parser, new[]{ "Result", "Error" }, new[]{ "Result", "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.ForceUpdateFiltersByIdsResponse), global::FilterListManager.ForceUpdateFiltersByIdsResponse.Parser, new[]{ "Result", "Error" }, new[]{ "Result", "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.FetchFilterListMetadataResponse), global::FilterListManager.FetchFilterListMetadataResponse.Parser, new[]{ "Metadata", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.FetchFilterListMetadataWithBodyResponse), global::FilterListManager.FetchFilterListMetadataWithBodyResponse.Parser, new[]{ "Metadata", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetAllTagsResponse), global::FilterListManager.GetAllTagsResponse.Parser, new[]{ "Tags", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetAllGroupsResponse), global::FilterListManager.GetAllGroupsResponse.Parser, new[]{ "Groups", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.ChangeLocaleResponse), global::FilterListManager.ChangeLocaleResponse.Parser, new[]{ "Success", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.UpdateCustomFilterMetadataResponse), global::FilterListManager.UpdateCustomFilterMetadataResponse.Parser, new[]{ "Success", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetDatabasePathResponse), global::FilterListManager.GetDatabasePathResponse.Parser, new[]{ "Path", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetDatabaseVersionResponse), global::FilterListManager.GetDatabaseVersionResponse.Parser, new[]{ "Version", "Error" }, new[]{ "Version", "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.InstallCustomFilterFromStringResponse), global::FilterListManager.InstallCustomFilterFromStringResponse.Parser, new[]{ "FilterList", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetActiveRulesResponse), global::FilterListManager.GetActiveRulesResponse.Parser, new[]{ "Rules", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetActiveRulesRawResponse), global::FilterListManager.GetActiveRulesRawResponse.Parser, new[]{ "Rules", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetFilterRulesAsStringsResponse), global::FilterListManager.GetFilterRulesAsStringsResponse.Parser, new[]{ "RulesList", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetDisabledRulesResponse), global::FilterListManager.GetDisabledRulesResponse.Parser, new[]{ "RulesRaw", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GetRulesCountResponse), global::FilterListManager.GetRulesCountResponse.Parser, new[]{ "RulesCountByFilter", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.PullMetadataResponse), global::FilterListManager.PullMetadataResponse.Parser, new[]{ "Result", "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.EmptyResponse), global::FilterListManager.EmptyResponse.Parser, new[]{ "Error" }, new[]{ "Error" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::FilterListManager.GenerateRandomKeyResponse), global::FilterListManager.GenerateRandomKeyResponse.Parser, new[]{ "Key", "Error" }, new[]{ "Error" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
