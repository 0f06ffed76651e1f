using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Global.Model.Protobuf {
  /// <summary>Holder for reflection information.</summary>
  public static class DnsReflection {
    #region Descriptor
    /// <summary>File descriptor.</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once, before the first read of Descriptor. If the text below is not valid Base64 or
    /// does not parse as a descriptor, the exception surfaces as TypeInitializationException, and
    /// every later use of this class fails too.
    /// </summary>
    static DnsReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
      string.Concat(
        "ChJQcm90b2J1Zi9Eb20ucHJvdG8aEVByb3RvYnVmL0Ruc1gucHJvdG8i6wIK",
        "D0Ruc1NlcnZlckV4dGVuc2lvbhIKCgJJZBgBIAEoCRITCgtOYW1lU291cmNl",
        "VXJsGAIgASgJEhMKC0RvaFNlcnZlckF1ChgDIAEoCRITCgtEb3RTZXJ2ZXJB",
        "dRgEIAEoCRIYChBEb2hTZXJ2ZXJTdGFtcEF1GAUgASgJEhgKEERvdFNlcnZl",
        "clN0YW1wQXUYBiABKAkSFgoORG9oU2VydmVyQ2VydEF1GAcgASgJEhYKDkRv",
        "dFNlcnZlckNlcnRBdRgIIAEoCRIaChJGYWxsYmFja0RvaFNlcnZlckF1GAkg",
        "ASgJEhoKEkZhbGxiYWNrRG90U2VydmVyQXUYCiABKAkSHgoWRmFsbGJhY2tE",
        "b2hTZXJ2ZXJTdGFtcEF1GAsgASgJEh4KFkZhbGxiYWNrRG90U2VydmVyU3Rh",
        "bXBBdRgMIAEoCRIhChlGYWxsYmFja0RvaFNlcnZlckNlcnRTdGFtcEF1GA0g",
        "ASgJEiEKGUZhbGxiYWNrRG90U2VydmVyQ2VydFN0YW1wQXUYDiABKAlCOaoC",
        "NkFkZ3VhcmQuR2xvYmFsLk1vZGVsLlByb3RvYnVmLlNoYXJlZCwgVmVyc2lv",
        "bj04LjBiBnByb3RvMw=="));
      // The nested list must follow the message order in the descriptor. DnsServerExt is the only
      // entry, so it binds to message 0.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[0],
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Global.Model.Protobuf.DnsServerExt), global::Sollenix.Global.Model.Protobuf.DnsServerExt.Parser, new[]{ "Uid", "Name", "DohServerAu" }, null, null, null)
          }));
    }
    #endregion

  }
}
